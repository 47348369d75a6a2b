/// <summary>
/// Stores where each named image sits in one shared sheet. The only constructor adds 235 string
/// keys to the hashtable inherited from GeneratedSpriteAtlas, and maps each key to a
/// UnityEngine.Rect of x, y, width and height. The rectangles fall into two blocks: a left block
/// whose right edges reach at most x 1020, and a right block that starts at x 1025 with
/// IDS_BACKGROUND. Neighbouring rectangles mostly leave exactly one unit free between them, so each
/// new position is the previous x + width + 1 or y + height + 1. The class has no other members, so
/// the table is complete once construction returns.
/// </summary>
public class iPhoneUIAtlasGen2Rects
	: GeneratedSpriteAtlas
{
	/// <summary>
	/// C# runs the base constructor before this body, so anything GeneratedSpriteAtlas sets up for
	/// hashtable is already in place here. If hashtable is a System.Collections.Hashtable or a
	/// Dictionary, Add throws on a repeated key, so a new entry needs a name not used below. The
	/// insertion order does not follow the layout: EFFECT_RADIANT_GLOW and BUTTON_HELP are added
	/// after later rows and fill gaps left earlier.
	/// </summary>
	public iPhoneUIAtlasGen2Rects()
	{
		  // BANNER's right edge is 1 + 306 = 307, so WALL_TOP starts at 308 and leaves one unit
		  // free. The same rule sets PORTRAIT_RING_HERO at 308 + 160 + 1 = 469.
		  hashtable.Add("BANNER", new UnityEngine.Rect(1,1,306,54)); 
		  hashtable.Add("WALL_TOP", new UnityEngine.Rect(308,1,160,40)); 
		  // The two 78 by 78 rings step by 79 in x. The second ends at 548 + 78 = 626, so the
		  // card-sized images begin at 627.
		  hashtable.Add("PORTRAIT_RING_HERO", new UnityEngine.Rect(469,1,78,78)); 
		  hashtable.Add("PORTRAIT_RING_UNIT", new UnityEngine.Rect(548,1,78,78)); 
		  // The 60 by 74 cards step by 61 in x (627, 688, 749, 810, 871, 932). The last ends at
		  // 992, which is why the unit buttons and digits sit at x 993.
		  hashtable.Add("CARD_COOLDOWN_OVERLAY", new UnityEngine.Rect(627,1,60,74)); 
		  hashtable.Add("SPELL_AUGMENTATION", new UnityEngine.Rect(688,1,60,74)); 
		  hashtable.Add("SPELL_BACKSTAB", new UnityEngine.Rect(749,1,60,74)); 
		  hashtable.Add("SPELL_BLESSED_BLESSING", new UnityEngine.Rect(810,1,60,74)); 
		  hashtable.Add("SPELL_CHAOS", new UnityEngine.Rect(871,1,60,74)); 
		  hashtable.Add("SPELL_CHILL", new UnityEngine.Rect(932,1,60,74)); 
		  // y 42 is WALL_TOP's bottom edge (1 + 40 = 41) plus one, and x 308 is WALL_TOP's own x,
		  // so this two-card row sits directly under it.
		  hashtable.Add("SPELL_CRIPPLING_RAY", new UnityEngine.Rect(308,42,60,74)); 
		  hashtable.Add("SPELL_DRAGON_FEAR", new UnityEngine.Rect(369,42,60,74)); 
		  // y 56 is BANNER's bottom edge (1 + 54 = 55) plus one. Five cards from x 1 end at 245 +
		  // 60 = 305.
		  hashtable.Add("SPELL_ENCHANTMENT", new UnityEngine.Rect(1,56,60,74)); 
		  hashtable.Add("SPELL_FIERY_BREATH", new UnityEngine.Rect(62,56,60,74)); 
		  hashtable.Add("SPELL_FRENZY", new UnityEngine.Rect(123,56,60,74)); 
		  hashtable.Add("SPELL_IB_MAP", new UnityEngine.Rect(184,56,60,74)); 
		  hashtable.Add("SPELL_ICE_STORM", new UnityEngine.Rect(245,56,60,74)); 
		  // x 627 and y 76 put this row under the cooldown overlay, whose bottom edge is 1 + 74 =
		  // 75.
		  hashtable.Add("SPELL_ICKY_MAP", new UnityEngine.Rect(627,76,60,74)); 
		  hashtable.Add("SPELL_LIFE_TAP", new UnityEngine.Rect(688,76,60,74)); 
		  hashtable.Add("SPELL_LIGHTNING", new UnityEngine.Rect(749,76,60,74)); 
		  hashtable.Add("SPELL_MAGICAL_BOOST", new UnityEngine.Rect(810,76,60,74)); 
		  hashtable.Add("SPELL_MAGICAL_WARD", new UnityEngine.Rect(871,76,60,74)); 
		  hashtable.Add("SPELL_MIND_CONTROL", new UnityEngine.Rect(932,76,60,74)); 
		  // y 80 is one below the portrait rings' bottom edge (1 + 78 = 79). x 430 lines up with
		  // BUTTON_HELP, which ends at y 76 above it.
		  hashtable.Add("SPELL_MOTIVATIONAL_SPEECH", new UnityEngine.Rect(430,80,60,74)); 
		  hashtable.Add("SPELL_PETRIFYING_GAZE", new UnityEngine.Rect(491,80,60,74)); 
		  hashtable.Add("SPELL_PHYSICAL_BOOST", new UnityEngine.Rect(552,80,60,74)); 
		  // x 306 follows the y-56 row's right edge of 305. y 117 follows CRIPPLING_RAY's bottom
		  // edge (42 + 74 = 116).
		  hashtable.Add("SPELL_SHIELD", new UnityEngine.Rect(306,117,60,74)); 
		  hashtable.Add("SPELL_SNEAKINESS", new UnityEngine.Rect(367,117,60,74)); 
		  // y 131 is the y-56 row's bottom edge (56 + 74 = 130) plus one. This row repeats that
		  // row's x values 1 to 245.
		  hashtable.Add("SPELL_SUMMON_WOLVES", new UnityEngine.Rect(1,131,60,74)); 
		  hashtable.Add("SPELL_SUPPORT_CATAPULT", new UnityEngine.Rect(62,131,60,74)); 
		  hashtable.Add("SPELL_SUPPORT_TOWER", new UnityEngine.Rect(123,131,60,74)); 
		  hashtable.Add("SPELL_TRAMPLE", new UnityEngine.Rect(184,131,60,74)); 
		  hashtable.Add("SPELL_VICTORY_BALLOONS", new UnityEngine.Rect(245,131,60,74)); 
		  // y 151 is one below the ICKY_MAP row (76 + 74 = 150). x 613 is one right of
		  // EFFECT_RADIANT_GLOW (562 + 50 = 612).
		  hashtable.Add("SPELL_WEAKEN", new UnityEngine.Rect(613,151,60,74)); 
		  hashtable.Add("SPELL_WRITHING_TENTACLES", new UnityEngine.Rect(674,151,60,74)); 
		  // Portraits are 66 by 66 and step by 67 in x. 735 follows WRITHING_TENTACLES' right
		  // edge, 674 + 60 = 734.
		  hashtable.Add("PORTRAIT_ALCHEMIST", new UnityEngine.Rect(735,151,66,66)); 
		  hashtable.Add("PORTRAIT_BOG_BEAST", new UnityEngine.Rect(802,151,66,66)); 
		  hashtable.Add("PORTRAIT_CHAOS_SPAWN", new UnityEngine.Rect(869,151,66,66)); 
		  hashtable.Add("PORTRAIT_DRAGON1", new UnityEngine.Rect(936,151,66,66)); 
		  // x 428 follows SNEAKINESS (367 + 60 = 427), and y 155 follows the MOTIVATIONAL_SPEECH
		  // row (80 + 74 = 154).
		  hashtable.Add("PORTRAIT_DRAGON2", new UnityEngine.Rect(428,155,66,66)); 
		  hashtable.Add("PORTRAIT_FOOZLE", new UnityEngine.Rect(495,155,66,66)); 
		  // y 192 is SHIELD's bottom edge (117 + 74 = 191) plus one. The digits 7 to 9 share this
		  // row at x 373, 391 and 409.
		  hashtable.Add("PORTRAIT_GORGON_ELDER", new UnityEngine.Rect(306,192,66,66)); 
		  // y 206 is one below the SUMMON_WOLVES row (131 + 74 = 205).
		  hashtable.Add("PORTRAIT_HUNTER", new UnityEngine.Rect(1,206,66,66)); 
		  hashtable.Add("PORTRAIT_JESSICA", new UnityEngine.Rect(68,206,66,66)); 
		  hashtable.Add("PORTRAIT_LICH", new UnityEngine.Rect(135,206,66,66)); 
		  hashtable.Add("PORTRAIT_LOLA", new UnityEngine.Rect(202,206,66,66)); 
		  // y 218 is one below the portrait row at y 151 (151 + 66 = 217), and again starts at x
		  // 735.
		  hashtable.Add("PORTRAIT_MADOS", new UnityEngine.Rect(735,218,66,66)); 
		  hashtable.Add("PORTRAIT_MAGE", new UnityEngine.Rect(802,218,66,66)); 
		  hashtable.Add("PORTRAIT_MINOTAUR", new UnityEngine.Rect(869,218,66,66)); 
		  hashtable.Add("PORTRAIT_MINOWIFE", new UnityEngine.Rect(936,218,66,66)); 
		  // x 373 follows GORGON_ELDER (306 + 66 = 372), and y 222 follows DRAGON2 (155 + 66 =
		  // 221).
		  hashtable.Add("PORTRAIT_PALADIN", new UnityEngine.Rect(373,222,66,66)); 
		  hashtable.Add("PORTRAIT_ROGUE", new UnityEngine.Rect(440,222,66,66)); 
		  hashtable.Add("PORTRAIT_VILLAGERS", new UnityEngine.Rect(507,222,66,66)); 
		  hashtable.Add("PORTRAIT_WISE_OLD_MAN", new UnityEngine.Rect(574,226,66,66)); 
		  hashtable.Add("PORTRAIT_WRAITH_LORD", new UnityEngine.Rect(641,226,66,66)); 
		  // x 269 is LOLA's right edge (202 + 66 = 268) plus one, and y 259 is GORGON_ELDER's
		  // bottom edge (192 + 66 = 258) plus one. IDOL_DEFENSE at (1, 273) sits one below HUNTER
		  // (206 + 66 = 272).
		  hashtable.Add("IDOL_ATTACK", new UnityEngine.Rect(269,259,56,70)); 
		  hashtable.Add("IDOL_DEFENSE", new UnityEngine.Rect(1,273,56,70)); 
		  hashtable.Add("IDOL_MOVEMENT", new UnityEngine.Rect(58,273,56,70)); 
		  hashtable.Add("SEAL_DECAY", new UnityEngine.Rect(115,273,56,70)); 
		  hashtable.Add("SEAL_HIGHBORN", new UnityEngine.Rect(172,273,56,70)); 
		  // At 89 units this is the tallest image in the left block. Its x of 326 follows
		  // IDOL_ATTACK (269 + 56 = 325).
		  hashtable.Add("EFFECT_HOLY_LIGHT", new UnityEngine.Rect(326,259,40,89)); 
		  // The three 79 by 40 buttons step by 80. x 708 follows WRAITH_LORD (641 + 66 = 707), and
		  // y 285 follows MADOS (218 + 66 = 284).
		  hashtable.Add("BUTTON_CONTEXT_DEEMPHASIZED", new UnityEngine.Rect(708,285,79,40)); 
		  hashtable.Add("BUTTON_CONTEXT_HIGHLIGHT", new UnityEngine.Rect(788,285,79,40)); 
		  hashtable.Add("BUTTON_CONTEXT_NORMAL", new UnityEngine.Rect(868,285,79,40)); 
		  // This entry fills the slot between PORTRAIT_FOOZLE's right edge (495 + 66 = 561) and
		  // SPELL_WEAKEN at 613, even though it is added after rows further down.
		  hashtable.Add("EFFECT_RADIANT_GLOW", new UnityEngine.Rect(562,155,50,50)); 
		  hashtable.Add("EFFECT_RING", new UnityEngine.Rect(948,285,50,50)); 
		  // x 367 follows EFFECT_HOLY_LIGHT (326 + 40 = 366), and y 289 follows the PALADIN row
		  // (222 + 66 = 288).
		  hashtable.Add("BUTTON_PAUSE", new UnityEngine.Rect(367,289,42,42)); 
		  hashtable.Add("X_CLOSE_BUTTON", new UnityEngine.Rect(410,289,42,39)); 
		  // This fills the gap at x 430 right of DRAGON_FEAR (369 + 60 = 429). Its bottom edge at
		  // 42 + 34 = 76 stays above MOTIVATIONAL_SPEECH at y 80.
		  hashtable.Add("BUTTON_HELP", new UnityEngine.Rect(430,42,34,34)); 
		  // The two 26-unit buttons stack in the column at x 993. PREVIOUS starts at 1 + 26 + 1 =
		  // 28.
		  hashtable.Add("BUTTON_UNIT_NEXT", new UnityEngine.Rect(993,1,26,26)); 
		  hashtable.Add("BUTTON_UNIT_PREVIOUS", new UnityEngine.Rect(993,28,26,26)); 
		  // The 17 by 21 digits stack by 22 from y 55, one below the previous button (28 + 26 =
		  // 54). Digit 4 moves to x 1003 because the portrait row at y 151 reaches 936 + 66 =
		  // 1002. Digits 7 to 9 jump to a gap in the left block at y 192.
		  hashtable.Add("NUMBER_0", new UnityEngine.Rect(993,55,17,21)); 
		  hashtable.Add("NUMBER_1", new UnityEngine.Rect(993,77,17,21)); 
		  hashtable.Add("NUMBER_2", new UnityEngine.Rect(993,99,17,21)); 
		  hashtable.Add("NUMBER_3", new UnityEngine.Rect(993,121,17,21)); 
		  hashtable.Add("NUMBER_4", new UnityEngine.Rect(1003,143,17,21)); 
		  hashtable.Add("NUMBER_5", new UnityEngine.Rect(1003,165,17,21)); 
		  hashtable.Add("NUMBER_6", new UnityEngine.Rect(1003,187,17,21)); 
		  hashtable.Add("NUMBER_7", new UnityEngine.Rect(373,192,17,21)); 
		  hashtable.Add("NUMBER_8", new UnityEngine.Rect(391,192,17,21)); 
		  hashtable.Add("NUMBER_9", new UnityEngine.Rect(409,192,17,21)); 
		  // At 480 by 320 this is the largest image. It opens the right block at x 1025, and its
		  // bottom edge of 321 sets the token rows at y 322 below.
		  hashtable.Add("IDS_BACKGROUND", new UnityEngine.Rect(1025,1,480,320)); 
		  // x 1506 follows IDS_BACKGROUND's right edge, 1025 + 480 = 1505.
		  hashtable.Add("DIALOG_BACKGROUND", new UnityEngine.Rect(1506,1,332,202)); 
		  hashtable.Add("IDS_STATS_RIBBON", new UnityEngine.Rect(1506,204,250,52)); 
		  // The column at x 1839 (1506 + 332 + 1) stacks NAMEPLATE, SPELL_SELECTION and both
		  // scroll bars at y 1, 45, 90 and 124. Each start is the previous y + height + 1.
		  hashtable.Add("DIALOG_NAMEPLATE", new UnityEngine.Rect(1839,1,204,43)); 
		  hashtable.Add("IDS_SPELL_SELECTION", new UnityEngine.Rect(1839,45,180,44)); 
		  hashtable.Add("IDS_SCROLL_DOWN", new UnityEngine.Rect(1839,90,198,33)); 
		  hashtable.Add("IDS_SCROLL_UP", new UnityEngine.Rect(1839,124,198,29)); 
		  // The 60 by 84 towers start at y 154, one below IDS_SCROLL_UP (124 + 29 = 153). SELECTED
		  // moves to x 1757, right of IDS_STATS_RIBBON (1506 + 250 = 1756).
		  hashtable.Add("POI_TOWER_BLUE", new UnityEngine.Rect(1839,154,60,84)); 
		  hashtable.Add("POI_TOWER_NORMAL", new UnityEngine.Rect(1900,154,60,84)); 
		  hashtable.Add("POI_TOWER_RED", new UnityEngine.Rect(1961,154,60,84)); 
		  hashtable.Add("POI_TOWER_SELECTED", new UnityEngine.Rect(1757,204,60,84)); 
		  // Tokens are 56 by 80 and step by 57 in x. y 239 follows the tower row (154 + 84 = 238),
		  // and x 1818 follows POI_TOWER_SELECTED (1757 + 60 = 1817).
		  hashtable.Add("TOKEN_ALCHEMIST_NORMAL", new UnityEngine.Rect(1818,239,56,80)); 
		  hashtable.Add("TOKEN_ALCHEMIST_SELECTED", new UnityEngine.Rect(1875,239,56,80)); 
		  hashtable.Add("TOKEN_ARCHER_NORMAL", new UnityEngine.Rect(1932,239,56,80)); 
		  hashtable.Add("TOKEN_ARCHER_SELECTED", new UnityEngine.Rect(1989,239,56,80)); 
		  // y 257 is one below IDS_STATS_RIBBON (204 + 52 = 256).
		  hashtable.Add("TOKEN_BOG_BEAST_NORMAL", new UnityEngine.Rect(1506,257,56,80)); 
		  hashtable.Add("TOKEN_BOG_BEAST_SELECTED", new UnityEngine.Rect(1563,257,56,80)); 
		  hashtable.Add("TOKEN_CATAPULT_NORMAL", new UnityEngine.Rect(1620,257,56,80)); 
		  hashtable.Add("TOKEN_CATAPULT_SELECTED", new UnityEngine.Rect(1677,257,56,80)); 
		  // The token rows descend in stair steps as the space beside them frees up. (1734, 289)
		  // follows the previous token (1677 + 56 = 1733) and POI_TOWER_SELECTED's bottom edge
		  // (204 + 84 = 288).
		  hashtable.Add("TOKEN_CHAOS_SPAWN_NORMAL", new UnityEngine.Rect(1734,289,56,80)); 
		  hashtable.Add("TOKEN_CHAOS_SPAWN_SELECTED", new UnityEngine.Rect(1791,320,56,80)); 
		  hashtable.Add("TOKEN_DIRE_WOLF_NORMAL", new UnityEngine.Rect(1848,320,56,80)); 
		  hashtable.Add("TOKEN_DIRE_WOLF_SELECTED", new UnityEngine.Rect(1905,320,56,80)); 
		  hashtable.Add("TOKEN_DRAGON_NORMAL", new UnityEngine.Rect(1962,320,56,80)); 
		  // The row returns to x 1025 at y 322, one below IDS_BACKGROUND's bottom edge of 321.
		  hashtable.Add("TOKEN_DRAGON_SELECTED", new UnityEngine.Rect(1025,322,56,80)); 
		  hashtable.Add("TOKEN_DRAKE_NORMAL", new UnityEngine.Rect(1082,322,56,80)); 
		  hashtable.Add("TOKEN_DRAKE_SELECTED", new UnityEngine.Rect(1139,322,56,80)); 
		  hashtable.Add("TOKEN_DWARF_NORMAL", new UnityEngine.Rect(1196,322,56,80)); 
		  hashtable.Add("TOKEN_DWARF_SELECTED", new UnityEngine.Rect(1253,322,56,80)); 
		  hashtable.Add("TOKEN_FIRE_HORROR_NORMAL", new UnityEngine.Rect(1310,322,56,80)); 
		  hashtable.Add("TOKEN_FLYER_NORMAL", new UnityEngine.Rect(1367,322,56,80)); 
		  hashtable.Add("TOKEN_FLYER_SELECTED", new UnityEngine.Rect(1424,322,56,80)); 
		  hashtable.Add("TOKEN_FOOZLE_NORMAL", new UnityEngine.Rect(1481,338,56,80)); 
		  hashtable.Add("TOKEN_FOOZLE_SELECTED", new UnityEngine.Rect(1538,338,56,80)); 
		  hashtable.Add("TOKEN_GORGON_ELDER_NORMAL", new UnityEngine.Rect(1595,338,56,80)); 
		  hashtable.Add("TOKEN_GORGON_ELDER_SELECTED", new UnityEngine.Rect(1652,338,56,80)); 
		  hashtable.Add("TOKEN_GORGON_NORMAL", new UnityEngine.Rect(1709,370,56,80)); 
		  hashtable.Add("TOKEN_GORGON_SELECTED", new UnityEngine.Rect(1766,401,56,80)); 
		  hashtable.Add("TOKEN_HORROR_NORMAL", new UnityEngine.Rect(1823,401,56,80)); 
		  hashtable.Add("TOKEN_HORROR_SELECTED", new UnityEngine.Rect(1880,401,56,80)); 
		  hashtable.Add("TOKEN_HUNTER_NORMAL", new UnityEngine.Rect(1937,401,56,80)); 
		  // Each full-width token row at x 1025 sits 81 below the last (322, 403, 484, 565): one
		  // token height of 80 plus one.
		  hashtable.Add("TOKEN_HUNTER_SELECTED", new UnityEngine.Rect(1025,403,56,80)); 
		  hashtable.Add("TOKEN_IMP_NORMAL", new UnityEngine.Rect(1082,403,56,80)); 
		  hashtable.Add("TOKEN_IMP_SELECTED", new UnityEngine.Rect(1139,403,56,80)); 
		  hashtable.Add("TOKEN_JESSICA_NORMAL", new UnityEngine.Rect(1196,403,56,80)); 
		  hashtable.Add("TOKEN_JESSICA_SELECTED", new UnityEngine.Rect(1253,403,56,80)); 
		  hashtable.Add("TOKEN_KNIGHT_NORMAL", new UnityEngine.Rect(1310,403,56,80)); 
		  hashtable.Add("TOKEN_KNIGHT_SELECTED", new UnityEngine.Rect(1367,403,56,80)); 
		  hashtable.Add("TOKEN_LITCH_NORMAL", new UnityEngine.Rect(1424,403,56,80)); 
		  hashtable.Add("TOKEN_LITCH_SELECTED", new UnityEngine.Rect(1481,419,56,80)); 
		  hashtable.Add("TOKEN_MAGE_NORMAL", new UnityEngine.Rect(1538,419,56,80)); 
		  hashtable.Add("TOKEN_MAGE_SELECTED", new UnityEngine.Rect(1595,419,56,80)); 
		  hashtable.Add("TOKEN_MILITIA_NORMAL", new UnityEngine.Rect(1652,419,56,80)); 
		  hashtable.Add("TOKEN_MILITIA_SELECTED", new UnityEngine.Rect(1709,451,56,80)); 
		  hashtable.Add("TOKEN_MINOTAUR_NORMAL", new UnityEngine.Rect(1766,482,56,80)); 
		  hashtable.Add("TOKEN_MINOTAUR_SELECTED", new UnityEngine.Rect(1823,482,56,80)); 
		  hashtable.Add("TOKEN_MONK_NORMAL", new UnityEngine.Rect(1880,482,56,80)); 
		  hashtable.Add("TOKEN_MONK_SELECTED", new UnityEngine.Rect(1937,482,56,80)); 
		  hashtable.Add("TOKEN_PALADIN_NORMAL", new UnityEngine.Rect(1025,484,56,80)); 
		  hashtable.Add("TOKEN_PALADIN_SELECTED", new UnityEngine.Rect(1082,484,56,80)); 
		  hashtable.Add("TOKEN_ROGUE_NORMAL", new UnityEngine.Rect(1139,484,56,80)); 
		  hashtable.Add("TOKEN_ROGUE_SELECTED", new UnityEngine.Rect(1196,484,56,80)); 
		  hashtable.Add("TOKEN_SIEGE_TOWER_NORMAL", new UnityEngine.Rect(1253,484,56,80)); 
		  hashtable.Add("TOKEN_SIEGE_TOWER_SELECTED", new UnityEngine.Rect(1310,484,56,80)); 
		  hashtable.Add("TOKEN_SKELETON_MAGE_NORMAL", new UnityEngine.Rect(1367,484,56,80)); 
		  hashtable.Add("TOKEN_SKELETON_MAGE_SELECTED", new UnityEngine.Rect(1424,484,56,80)); 
		  hashtable.Add("TOKEN_SKELETON_NORMAL", new UnityEngine.Rect(1481,500,56,80)); 
		  hashtable.Add("TOKEN_SKELETON_SELECTED", new UnityEngine.Rect(1538,500,56,80)); 
		  hashtable.Add("TOKEN_TESLA_NORMAL", new UnityEngine.Rect(1595,500,56,80)); 
		  hashtable.Add("TOKEN_TESLA_SELECTED", new UnityEngine.Rect(1652,500,56,80)); 
		  hashtable.Add("TOKEN_WAR_MACHINE_NORMAL", new UnityEngine.Rect(1709,532,56,80)); 
		  hashtable.Add("TOKEN_WAR_MACHINE_SELECTED", new UnityEngine.Rect(1766,563,56,80)); 
		  hashtable.Add("TOKEN_WIZARD_NORMAL", new UnityEngine.Rect(1823,563,56,80)); 
		  hashtable.Add("TOKEN_WIZARD_SELECTED", new UnityEngine.Rect(1880,563,56,80)); 
		  hashtable.Add("TOKEN_WORGON_NORMAL", new UnityEngine.Rect(1937,563,56,80)); 
		  hashtable.Add("TOKEN_WORGON_SELECTED", new UnityEngine.Rect(1025,565,56,80)); 
		  hashtable.Add("TOKEN_WORM_NORMAL", new UnityEngine.Rect(1082,565,56,80)); 
		  hashtable.Add("TOKEN_WORM_SELECTED", new UnityEngine.Rect(1139,565,56,80)); 
		  // Same 66 by 66 size as the portraits in the left block. It starts at x 1196 in the
		  // y-565 row.
		  hashtable.Add("PORTRAIT_BACKGROUND", new UnityEngine.Rect(1196,565,66,66)); 
		  // x 1994 is one right of TOKEN_HUNTER_NORMAL (1937 + 56 = 1993).
		  hashtable.Add("TOKEN_BOAT", new UnityEngine.Rect(1994,401,51,72)); 
		  // The 60 by 60 map images step by 61 from x 1263, which is one right of
		  // PORTRAIT_BACKGROUND (1196 + 66 = 1262).
		  hashtable.Add("POI_BLOCKER_NORMAL", new UnityEngine.Rect(1263,565,60,60)); 
		  hashtable.Add("POI_BLOCKER_SELECTED", new UnityEngine.Rect(1324,565,60,60)); 
		  hashtable.Add("POI_BLOCKER2_NORMAL", new UnityEngine.Rect(1385,565,60,60)); 
		  hashtable.Add("POI_BLOCKER2_SELECTED", new UnityEngine.Rect(1446,581,60,60)); 
		  hashtable.Add("POI_CASTLEDECAY_BLUE", new UnityEngine.Rect(1507,581,60,60)); 
		  hashtable.Add("POI_CASTLEDECAY_NORMAL", new UnityEngine.Rect(1568,581,60,60)); 
		  hashtable.Add("POI_CASTLEDECAY_RED", new UnityEngine.Rect(1629,581,60,60)); 
		  hashtable.Add("POI_CASTLEDECAY_SELECTED", new UnityEngine.Rect(1690,613,60,60)); 
		  // y 626 is one below the first blocker row (565 + 60 = 625).
		  hashtable.Add("POI_CASTLEHIGHBORN_BLUE", new UnityEngine.Rect(1263,626,60,60)); 
		  hashtable.Add("POI_CASTLEHIGHBORN_NORMAL", new UnityEngine.Rect(1324,626,60,60)); 
		  hashtable.Add("POI_CASTLEHIGHBORN_RED", new UnityEngine.Rect(1385,626,60,60)); 
		  hashtable.Add("POI_CASTLEHIGHBORN_SELECTED", new UnityEngine.Rect(1196,632,60,60)); 
		  hashtable.Add("POI_FACTORY_BLUE", new UnityEngine.Rect(1446,642,60,60)); 
		  hashtable.Add("POI_FACTORY_NORMAL", new UnityEngine.Rect(1507,642,60,60)); 
		  hashtable.Add("POI_FACTORY_RED", new UnityEngine.Rect(1568,642,60,60)); 
		  hashtable.Add("POI_FACTORY_SELECTED", new UnityEngine.Rect(1629,642,60,60)); 
		  hashtable.Add("POI_KEEP_BLUE", new UnityEngine.Rect(1751,644,60,60)); 
		  hashtable.Add("POI_KEEP_NORMAL", new UnityEngine.Rect(1812,644,60,60)); 
		  hashtable.Add("POI_KEEP_RED", new UnityEngine.Rect(1873,644,60,60)); 
		  hashtable.Add("POI_KEEP_SELECTED", new UnityEngine.Rect(1934,644,60,60)); 
		  hashtable.Add("POI_MONASTERY_BLUE", new UnityEngine.Rect(1025,646,60,60)); 
		  hashtable.Add("POI_MONASTERY_NORMAL", new UnityEngine.Rect(1086,646,60,60)); 
		  hashtable.Add("POI_MONASTERY_RED", new UnityEngine.Rect(1690,674,60,60)); 
		  hashtable.Add("POI_MONASTERY_SELECTED", new UnityEngine.Rect(1257,687,60,60)); 
		  hashtable.Add("POI_MONOLITH_BLUE", new UnityEngine.Rect(1318,687,60,60)); 
		  hashtable.Add("POI_MONOLITH_NORMAL", new UnityEngine.Rect(1379,687,60,60)); 
		  hashtable.Add("POI_MONOLITH_RED", new UnityEngine.Rect(1147,693,60,60)); 
		  hashtable.Add("POI_MONOLITH_SELECTED", new UnityEngine.Rect(1440,703,60,60)); 
		  hashtable.Add("POI_NEST_BLUE", new UnityEngine.Rect(1501,703,60,60)); 
		  hashtable.Add("POI_NEST_NORMAL", new UnityEngine.Rect(1562,703,60,60)); 
		  hashtable.Add("POI_NEST_RED", new UnityEngine.Rect(1623,703,60,60)); 
		  hashtable.Add("POI_NEST_SELECTED", new UnityEngine.Rect(1751,705,60,60)); 
		  hashtable.Add("POI_PORT_NORMAL", new UnityEngine.Rect(1812,705,60,60)); 
		  hashtable.Add("POI_PORT_SELECTED", new UnityEngine.Rect(1873,705,60,60)); 
		  hashtable.Add("POI_PORTAL_NORMAL", new UnityEngine.Rect(1934,705,60,60)); 
		  hashtable.Add("POI_PORTAL_SELECTED", new UnityEngine.Rect(1025,707,60,60)); 
		  hashtable.Add("POI_RUIN1_NORMAL", new UnityEngine.Rect(1086,707,60,60)); 
		  hashtable.Add("POI_RUIN1_SELECTED", new UnityEngine.Rect(1684,735,60,60)); 
		  hashtable.Add("POI_RUIN2_NORMAL", new UnityEngine.Rect(1208,748,60,60)); 
		  hashtable.Add("POI_RUIN2_SELECTED", new UnityEngine.Rect(1269,748,60,60)); 
		  hashtable.Add("POI_TOWN_BLUE", new UnityEngine.Rect(1330,748,60,60)); 
		  hashtable.Add("POI_TOWN_NORMAL", new UnityEngine.Rect(1147,754,60,60)); 
		  hashtable.Add("POI_TOWN_RED", new UnityEngine.Rect(1391,764,60,60)); 
		  hashtable.Add("POI_TOWN_SELECTED", new UnityEngine.Rect(1452,764,60,60)); 
		  // The 54 by 54 levers step by 55 in x.
		  hashtable.Add("LEVER_LEFT_NORMAL", new UnityEngine.Rect(1513,764,54,54)); 
		  hashtable.Add("LEVER_LEFT_SELECTED", new UnityEngine.Rect(1568,764,54,54)); 
		  hashtable.Add("LEVER_RIGHT_NORMAL", new UnityEngine.Rect(1623,764,54,54)); 
		  hashtable.Add("LEVER_RIGHT_SELECTED", new UnityEngine.Rect(1745,766,54,54)); 
		  // The 36 by 63 icons stack by 64 from y 474, one below TOKEN_BOAT (401 + 72 = 473).
		  hashtable.Add("IDS_ICON_SPELLS_SELECTED", new UnityEngine.Rect(1994,474,36,63)); 
		  hashtable.Add("IDS_ICON_SPELLS_UNSELECTED", new UnityEngine.Rect(1994,538,36,63)); 
		  hashtable.Add("IDS_ICON_UNIT_SELECTED", new UnityEngine.Rect(1995,602,36,63)); 
		  hashtable.Add("IDS_ICON_UNIT_UNSELECTED", new UnityEngine.Rect(1995,666,36,63)); 
		  hashtable.Add("IDS_RIBBON_SELECTED", new UnityEngine.Rect(1995,730,36,63)); 
		  hashtable.Add("IDS_RIBBON_UNSELECTED", new UnityEngine.Rect(1800,766,36,63)); 
		  // At 203 by 11 this is the thinnest strip. Its bottom edge at 805 puts the FRAME row at
		  // y 806.
		  hashtable.Add("IDS_DIVIDER", new UnityEngine.Rect(1837,794,203,11)); 
		  // x 1147 is one right of POI_MONASTERY_NORMAL (1086 + 60 = 1146).
		  hashtable.Add("TEXT_BOX", new UnityEngine.Rect(1147,646,40,46)); 
		  hashtable.Add("BASE_HERO_BLUE_NORMAL", new UnityEngine.Rect(1208,693,40,40)); 
		  hashtable.Add("BASE_HERO_RED_NORMAL", new UnityEngine.Rect(1025,768,40,40)); 
		  hashtable.Add("BASE_UNIT_BLUE_NORMAL", new UnityEngine.Rect(1066,768,40,40)); 
		  hashtable.Add("BASE_UNIT_RED_NORMAL", new UnityEngine.Rect(1678,796,40,40)); 
		  // The 40 by 40 frames step by 41 from x 1837. The last ends at 2001 + 40 = 2041.
		  hashtable.Add("FRAME_CLEAR", new UnityEngine.Rect(1837,806,40,40)); 
		  hashtable.Add("FRAME_FOREST", new UnityEngine.Rect(1878,806,40,40)); 
		  hashtable.Add("FRAME_GRAY", new UnityEngine.Rect(1919,806,40,40)); 
		  hashtable.Add("FRAME_ROUGH", new UnityEngine.Rect(1960,806,40,40)); 
		  hashtable.Add("FRAME_SWAMP", new UnityEngine.Rect(2001,806,40,40)); 
		  hashtable.Add("SQUARE_CLEAR", new UnityEngine.Rect(1025,809,40,40)); 
		  hashtable.Add("SQUARE_FOREST", new UnityEngine.Rect(1066,809,40,40)); 
		  hashtable.Add("SQUARE_ROUGH", new UnityEngine.Rect(1208,809,40,40)); 
		  hashtable.Add("SQUARE_SWAMP", new UnityEngine.Rect(1249,809,40,40)); 
		  // The three target circles share the 40 by 40 size of the squares and frames.
		  hashtable.Add("TARGET_CIRCLE_FRIENDLY", new UnityEngine.Rect(1290,809,40,40)); 
		  hashtable.Add("TARGET_CIRCLE_OPPONENT", new UnityEngine.Rect(1331,809,40,40)); 
		  hashtable.Add("TARGET_CIRCLE_SUPPORT", new UnityEngine.Rect(1107,815,40,40)); 
		  // The 41 width, unlike its 40-wide neighbours, still fits because it starts at 1148, one
		  // right of TARGET_CIRCLE_SUPPORT (1107 + 40 = 1147).
		  hashtable.Add("CHECKMARK", new UnityEngine.Rect(1148,815,41,39)); 
		  // x 1837 follows IDS_RIBBON_UNSELECTED (1800 + 36 = 1836). Its bottom edge at 766 + 21 =
		  // 787 stays above IDS_DIVIDER at y 794.
		  hashtable.Add("TOKEN_SHADOW", new UnityEngine.Rect(1837,766,47,21)); 
	}
}
