using UnityEngine;

public class Constants
{
	/// <summary>
	/// Bump whenever the saved game layout changes, so files written by an older layout can be told
	/// apart.
	/// </summary>
	public const int SAVE_FILE_VERSION = 5;
	public static int AMAZON_INCLUDED_CHAPTER = 2;	// The included chapter number for Amazon being that the store will only allow 100 megs of assets with the app download.
	public static bool LITE_VERSION = false;
	public static bool APPSCRIBE = false;
	public static bool AMAZON = true;
	public static string VERSION_STRING = "1.3.6";
	public static bool ENABLE_CONSOLE_PROFILER = false;
	public static bool ENABLE_DEBUG_MENU = false;
	public static bool DEMO_BUILD = false;
	public static bool DEBUG_UNLOCK_ALL_CHAPTERS = false;
	public static bool SKIP_DIALOG = false;	// skip story-sequencing dialog for dev testing only
	public static bool DEV_BUILD = false;
    public static bool DEBUG_SPAM = false;
	public const string BUTTON_PRESS_SOUND = "BUTTON_PRESS", INVITE_SENT_SOUND = "INVITE_SENT";	// UIAudioPackage clip names

    public class DevPlayer
    {
        public readonly string OF_USERNAME;
        public readonly string OF_USERID;


        public DevPlayer(string n, string i)
        {
            OF_USERID = i;
            OF_USERNAME = n;
        }
    }

    public static DevPlayer DEVPLAYER_CCQ = new DevPlayer("Sample User E", "638192433");
    public static DevPlayer DEVPLAYER_JT1 = new DevPlayer("QA Player A", "269316194");
    public static DevPlayer DEVPLAYER_JT2 = new DevPlayer("QA Player B", "269319154");
    public static DevPlayer DEVPLAYER_TLR = new DevPlayer("Sample User C", "275472464");
    public static DevPlayer DEVPLAYER_KIP = new DevPlayer("Sample User D", "808305832");

	public static DevPlayer DEVPLAYER = DEVPLAYER_KIP;

    public static Platform.PLATFORM platform = Platform.PLATFORM.ANDROID;
	
	public enum FACTIONS
	{
		HIGHBORN,
		DECAY,
		NONE
	}
	
	/// <summary>
	/// Indexed by FACTIONS, so the order must match that enum: HIGHBORN, DECAY, then NONE.
	/// </summary>
	public static readonly Color[] FACTION_COLORS = { new Color(0.4f, 0.4f, 1.0f), new Color(0.8f, 0.2f, 0.2f), Color.white };
	
	
	public enum TERRAIN_TYPES
	{
		UNKNOWN = 0,
		PLAINS,
		FOREST,
		MOUNTAIN,
		SWAMP,
		WATER,		
		IMPASSIBLE,
	}
	
	/// <summary>
	/// Indexed by TERRAIN_TYPES, from UNKNOWN at 0 through IMPASSIBLE at 6, so each entry must stay
	/// in enum order.
	/// </summary>
	public static readonly Color[] TERRAIN_COLORS = { Color.white, new Color(0.0f,0.992f,0.0f,1.0f), new Color(0.0f,0.625f,0.0f,1.0f),  new Color(0.68f, 0.68f, 0.68f, 1.0f),  new Color(0.625f,0.0f,0.625f,1.0f),  new Color(0.023f,0.559f,0.695f,1.0f),  new Color(0.25f, 0.25f, 0.25f, 1.0f) };
	
	// terrain applies to all maps.  Don't use this as a modifier or change the actual enumerated values, as other types refer to this.
	// if you want a terrain like this that doesn't apply to all maps, make a separate enum and try to inherit from this if you can,
	// but don't put it in here.  Keep this list as general and universal as you possibly can.
	
	public class MapMode
	{
		public const int MIND_CONTROL_HEALTH_ADDITION_WHEN_LOST = 0;
		
		public enum DRAW_ORDER
		{
			TERRAIN_HIGHLIGHT,
			POI,
			POI_OVERLAY,
			SQUAD_SHADOW,
			SQUAD_PEDESTAL,
			SQUAD,
			INVISIBILITY_HIGHLIGHT,
			SQUAD_HIGHLIGHT,
			ENTITY_HIGHLIGHT,
			
			/// <summary>
			/// Values from here on are spacing steps rather than layers; a layer is presumably
			/// offset by row times CELL_ROW_MULTIPLIER, so the plain layers above must stay below
			/// 10.
			/// </summary>
			CELL_ROW_MULTIPLIER = 10,
			BOAT = 200,
			HITPOINTS = 310,
			HEALTH_NUMBER = 3110
		}

        /// <summary>
        /// Indexed by TERRAIN_TYPES, for example MOUNTAIN is index 3 at cost 3. WATER and
        /// IMPASSIBLE use a cost so large that no path will ever afford it.
        /// </summary>
        public static readonly int[] MOVEMENT_COSTS = { 1, 1, 2, 3, 2, 1000000000, 1000000000 }; // for Terrain.cs


		
		public enum MOVEMENT_TYPE
		{
			GROUND,
			FLYING,
		}
		
		public static Rect[] PEDESTAL_SPRITES
		{
			get
			{
				// The order must match PEDESTAL_TYPE, because that enum indexes this array. A new
				// array is built on every read.
				return new Rect[] { UIAtlasGenRects.Rectangle("BASE_UNIT_BLUE_NORMAL"), UIAtlasGenRects.Rectangle("BASE_HERO_BLUE_NORMAL"), UIAtlasGenRects.Rectangle("BASE_UNIT_RED_NORMAL"), UIAtlasGenRects.Rectangle("BASE_HERO_RED_NORMAL") };
			}
		}
		
		public enum PEDESTAL_TYPE
		{
			BLUE_NORMAL,
			BLUE_HERO,
			RED_NORMAL,
			RED_HERO,
		}
		
		public enum POI_TYPE
		{
			OBELISK,
			TOWN,
			MONASTERY,
			TOWER,
			KEEP,
			CASTLE,
			RUIN,
			MONOLITH,
			BLOCKER,
			NONE,
			PORT,
			EVIL_CASTLE,
			TELEPORTER,
			INACTIVE_CRYSTAL,
            NEST,
            FACTORY,
			INACTIVE_LEVER,
            BLOCKER2,
            LEVER,
		};
		
		public const float FRIENDLY_HIDDEN_ALPHA = 0.7f;
		
		
		public const float SPRITE_PLANE = 5.0f;
		public const float SPLINE_PLANE = 0.25f;
		
		public static Rect SQUAD_SHADOW_RECT
		{
			get
			{
				return UIAtlasGenRects.Rectangle("TOKEN_SHADOW");
			}
		}
		
		public static Rect USEDTURN_SPRITE_RECT
		{
			get
			{
				return UIAtlasGenRects.Rectangle("CHECKMARK");
			}
		}
	}
					
	public class CombatMode
	{
		public enum ATTACK_METHOD
		{
			RANGED,
			MELEE,
		};
		
		public enum DAMAGE_TYPE
		{
			PHYSICAL,
			MAGICAL,
		};

		/// <summary>
		/// Upper limit on the units each side can bring into one combat.
		/// </summary>
		public const int MAX_COMBATANTS_PER_SIDE = 10;
	}
	
	public enum UNIT_TYPES
	{
		PALADIN,
		ROGUE,
		MAGE,
		LICH,
		CHAOS_SPAWN,
		HUNTER,
		GORGON_ELDER,
		MINOTAUR_CHAMPION,
		WRAITH_LORD,
		BOG_BEAST,
		ALCHEMIST,
		DRAGON,
		MILITIA,
		MAD_MAGE,
		MONK,
		KNIGHTS,
		DWARVES,
		ARCHERS,
		SORCERESSES,
		CATAPULTS,
		TESLAS,
		WAR_MACHINE,
		FLYERS,
		GUARDIAN_KNIGHTS,
		SKELETON_GUARDIANS,
		SKELETONS,
		SKELETAL_MAGES,
		FLESH_HORRORS,
		WILD_WORMS,
		WRAITHS,
		IMPS,
		GORGONS,
		MINOTAURS,
		ELITE_GUARDIAN_KNIGHTS,
		NONE,
		LYCAN,
		WEREWOLF,
		MINOWIFE,
		DRAGON_DRAKE,
		ACTIVE_CRYSTAL,
		ACTIVE_LEVER,
		SIEGE_TOWER,
		DIRE_WOLF,
		WORGON,
		FOOZLE,
		JESSICA,
		FIRE_HORROR,
	}
	
	public enum UNIT_CLASSES
	{
		BIOLOGICAL,
		MECHANICAL,
	}
	
	public enum LAYERS
	{
		/// <summary>
		/// These must equal the layer numbers set up in the Unity project.
		/// </summary>
		UI = 8,
		FULLSCREEN_UI = 9,
		LINE_RENDERER = 10,
	}
}
