using UnityEngine;

/// <summary>
/// What a level holds beside the map (../shared/scene-content.md, "A level" and
/// "HD/Combat/CombatModePrefab"): the combat mode prefab, a squad's combat squad, one map spell,
/// the rects prefabs, the level's audio and the pause menu. Blank art; a few short clips.
/// </summary>
public static class LevelContent
{
	// Layout of the rects prefabs, in the reference screen's pixels (1024 x 768, as the tests' screen).
	static readonly Rect _pauseButton = new Rect(0, 0, 80, 80), _pauseMenu = new Rect(312, 84, 400, 600), _confirmation = new Rect(312, 234, 400, 300);
	static readonly Vector2 _pauseMenuButton = new Vector2(300, 50), _confirmationButton = new Vector2(150, 50), _padding = new Vector2(10, 10);
	public static readonly Vector2 specialAbilityIcon = new Vector2(60, 60);
	public static readonly Rect infoScreenExit = new Rect(944, 0, 80, 80);

	/// <summary>The clip a knight squad's selection plays.</summary>
	public const string selectClip = "knight_select";

	/// <summary>The level's one map spell: the caster takes over an enemy squad within 3 cells.</summary>
	public static MapSpellMindControl mindControl;

	// The resources a level loads: combat mode, story manager, detailed info screen, rects
	// prefabs, textures and clips.
	public static void RegisterResources()
	{
		mindControl = EngineHost.NewPrefab("MindControl").AddComponent<MapSpellMindControl>();
		mindControl.coreName = "SPELL.MIND_CONTROL";
		mindControl.descriptionStringID = "SPELL.MIND_CONTROL.DESCRIPTION";
		mindControl.spriteNameEnabled = "SPELL_CHILL";
		mindControl.isSpecialAbility = true;
		mindControl._turnsDuration = 1;
		mindControl._rechargeDuration = 3;

		GameObject story = EngineHost.NewPrefab("StoryManager");
		story.AddComponent<StoryManager>();
		EngineHost.RegisterResource("HD/User Interface/StoryManager", story);
		GameObject rects = EngineHost.NewPrefab("PauseMenuRects");
		PauseMenuRects pause = rects.AddComponent<PauseMenuRects>();
		pause._pauseButtonScreenRect = _pauseButton;
		pause._screenRect = _pauseMenu;
		pause._buttonSize = _pauseMenuButton;
		EngineHost.RegisterResource("HD/User Interface/PauseMenuRects", rects);
		rects = EngineHost.NewPrefab("ConfirmationBoxRects");
		ConfirmationBoxRects confirmation = rects.AddComponent<ConfirmationBoxRects>();
		confirmation._screenRect = confirmation._screenRectBig = _confirmation;
		confirmation._buttonSize = _confirmationButton;
		confirmation._padding = _padding;
		EngineHost.RegisterResource("HD/User Interface/ConfirmationBoxRects", rects);
		EngineHost.RegisterResource("HD/User Interface/OpenFeint", new Texture2D(64, 64));
		EngineHost.RegisterResource("Audio/" + selectClip, new AudioClip(selectClip, 0.5f));
		EngineHost.RegisterResource("HD/Combat/CombatModePrefab", CombatModePrefab());
		EngineHost.RegisterResource("HD/User Interface/Detailed Info Screen", DetailedInfoScreenPrefab());
	}

	// The detailed info screen with its spellbook page.
	static GameObject DetailedInfoScreenPrefab()
	{
		GameObject root = EngineHost.NewPrefab("Detailed Info Screen");
		DetailedInfoScreen screen = root.AddComponent<DetailedInfoScreen>();
		Material material = new Material("Sprite");
		material.mainTexture = new Texture2D(2048, 2048);
		root.AddComponent<SpriteManager>().material = material;
		screen._mainSpriteManager = root.AddComponent<SpriteManagerProxy>();
		screen._nameElement = Child(root, "Name").AddComponent<GUIText>();
		screen._exitButtonScreenRect = infoScreenExit;
		screen._spellDetailPrefab = EngineHost.NewPrefab("Spellbook Page");
		screen._spellDetailPrefab.AddComponent<DetailedInfoSpellbook>()._spells = new Spell[] { mindControl };
		return root;
	}

	// The combat mode: its sprite manager beside the combat manager, the theater with its camera,
	// squad and camera marks and terrain sets, the HUD, the spell cast panel and a console.
	static GameObject CombatModePrefab()
	{
		GameObject root = EngineHost.NewPrefab("CombatModePrefab");
		GameObject sprites = Child(root, "Combat Sprites");
		Material material = new Material("Sprite");
		material.mainTexture = new Texture2D(2048, 2048);
		sprites.AddComponent<SpriteManager>().material = material;
		SpriteManagerProxy proxy = sprites.AddComponent<SpriteManagerProxy>();

		GameObject stage = Child(root, "Theater");
		CombatTheater theater = stage.AddComponent<CombatTheater>();
		theater.leftSquadPosition = Mark(stage, "Left Squad", -5f);
		theater.rightSquadPosition = Mark(stage, "Right Squad", 5f);
		theater.leftCameraPosition = Mark(stage, "Left Camera", -2f);
		theater.rightCameraPosition = Mark(stage, "Right Camera", 2f);
		GameObject eye = Child(stage, "Combat Camera");
		eye.AddComponent<Camera>();
		theater.theaterCamera = eye.AddComponent<CombatCamera>();
		theater.terrainSpecificObjects = new CombatTheater.TerrainSpecificObjects[]
		{
			Terrain(stage, Constants.TERRAIN_TYPES.PLAINS), Terrain(stage, Constants.TERRAIN_TYPES.UNKNOWN),
		};

		GameObject go = Child(root, "Combat Manager");
		CombatManager manager = go.AddComponent<CombatManager>();
		manager.theater = theater;
		manager.console = go.AddComponent<OnScreenConsole>();
		CombatHUD hud = go.AddComponent<CombatHUD>();
		hud._spriteManager = proxy;
		hud._popupInfoBoxPrefab = EngineHost.NewPrefab("Info Box");
		hud._popupInfoBoxPrefab.AddComponent<InfoBriefingBox>();
		hud._leftInformationBG = new StretchBGSprite { spriteName = "TEXT_BOX" };
		hud._rightInformationBG = new StretchBGSprite { spriteName = "TEXT_BOX" };
		hud._normalFrameSpriteName = "PORTRAIT_RING_UNIT";
		hud._heroFrameSpriteName = "PORTRAIT_RING_HERO";
		hud._portraitBGSpriteName = "PORTRAIT_BACKGROUND";
		manager.combatHUD = hud;
		SpellCastUI cast = go.AddComponent<SpellCastUI>();
		cast._spriteManager = proxy;
		cast._background = new StretchBGSprite { spriteName = "TEXT_BOX" };
		cast._passButtonSprite = new StretchBGSprite { spriteName = "BUTTON_CONTEXT_NORMAL" };
		manager.spellcastUI = cast;
		return root;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = EngineHost.NewPrefab(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static Transform Mark(GameObject parent, string name, float x)
	{
		Transform mark = Child(parent, name).transform;
		mark.localPosition = new Vector3(x, 0f, 0f);
		return mark;
	}

	static CombatTheater.TerrainSpecificObjects Terrain(GameObject stage, Constants.TERRAIN_TYPES type)
	{
		CombatTheater.TerrainSpecificObjects set = new CombatTheater.TerrainSpecificObjects();
		set.terrainType = type;
		set.gameObjects = new GameObject[] { Child(stage, type + " Ground") };
		return set;
	}

	// A combat squad of two melee fighters; each fighter's animation has the clips combat plays.
	public static GameObject CombatSquadPrefab(string name)
	{
		GameObject fighter = EngineHost.NewPrefab(name + " Fighter");
		fighter.AddComponent<MeleeCombatantActor>();
		Animation anim = fighter.AddComponent<Animation>();
		foreach (string clip in new string[] { "Idle", "Run", "Attack", "Recoil", "Death" }) anim.AddClip(new AnimationClip(clip, 0.3f), clip);
		GameObject squad = EngineHost.NewPrefab(name + " Combat Squad");
		CombatSquad combat = squad.AddComponent<CombatSquad>();
		combat.combatantPlaceholders = new CombatantPlaceholder[2];
		for (int i = 0; i < 2; ++i)
		{
			combat.combatantPlaceholders[i] = Child(squad, "Placeholder" + i).AddComponent<CombatantPlaceholder>();
			combat.combatantPlaceholders[i].transform.localPosition = new Vector3(0f, 0f, i);
			combat.combatantPlaceholders[i].combatantPrefab = fighter;
		}
		return squad;
	}

	// The squad's own properties prefab (combat copies the object they sit on).
	public static SquadProperties SquadPropertiesPrefab(string name)
	{
		return EngineHost.NewPrefab(name + " Properties").AddComponent<SquadProperties>();
	}

	// The level's audio: its map audio mode and the knights' package, as the scene's serializer
	// makes them (unset file names empty); inactive until the level is activated.
	public static GameObject AudioPrefab()
	{
		GameObject audio = EngineHost.NewPrefab("Audio");
		audio.active = false;
		MapAudioMode mode = audio.AddComponent<MapAudioMode>();
		mode.mapMovementPlainsFile = mode.mapMovementForestFile = mode.mapMovementSwampFile = mode.mapMovementRoughFile = new string[] { "step.wav" };
		SquadAudioPackage knights = audio.AddComponent<SquadAudioPackage>();
		knights.squad = Constants.UNIT_TYPES.KNIGHTS;
		knights.selectedFile = selectClip + ".wav";
		return audio;
	}

	// The pause menu and the confirmation box of the map mode.
	public static void AddMenus(GameObject pauseMenu, GameObject confirmationBox, SpriteManagerProxy sprites, InputManager input)
	{
		MapModePauseMenu menu = pauseMenu.AddComponent<MapModePauseMenu>();
		menu._spriteManager = sprites;
		menu._inputManager = input;
		menu._pauseButtonSpriteName = "BUTTON_PAUSE";
		menu._pauseMenuBackgroundSpriteName = "TEXT_BOX";
		menu._pauseMenuButtonSpriteName = menu._pauseMenuButtonSpriteNameDisabled = "BUTTON_CONTEXT_NORMAL";
		ConfirmationBox box = confirmationBox.AddComponent<ConfirmationBox>();
		box._spriteManager = sprites;
		box._backgroundSpriteName = "TEXT_BOX";
		box._buttonSpriteName = "BUTTON_CONTEXT_NORMAL";
	}

	// Where the pause menu puts its row: Main Menu 0, Set Checkpoint 1, Load Checkpoint 2, ... (a
	// clock row first; then the rows, the OpenFeint button and Resume, centred in the menu's rect).
	// A multiplayer map's menu has three items: Main Menu 0, Forfeit 1, Spellbook 2.
	public static Vector2 PauseMenuRow(int row, int items = 5)
	{
		int rows = items + 2;
		float spacing = 10f, inset = (_pauseMenu.width - _pauseMenuButton.x) / 2;
		float height = rows * _pauseMenuButton.y + (rows - 1) * spacing + inset + 32;
		float top = _pauseMenu.y + (_pauseMenu.height - height) / 2 + 32;
		return Tap(new Rect(_pauseMenu.x + inset, top + row * (_pauseMenuButton.y + spacing), _pauseMenuButton.x, _pauseMenuButton.y));
	}

	// The confirmation box's OK button: the last of its two button places along the bottom.
	public static Vector2 ConfirmationOK()
	{
		float width = (_confirmation.width - _padding.x * 3) / 2;
		float y = _confirmation.yMax - _confirmationButton.y - _padding.y - 40f;
		return Tap(new Rect(_confirmation.x + _padding.x * 2 + width, y, width, _confirmationButton.y));
	}

	// A GUI rect's centre as a tap position (y from the bottom).
	public static Vector2 Tap(Rect guiRect)
	{
		return new Vector2(guiRect.center.x, Screen.height - guiRect.center.y);
	}
}
