/*
 * Builds a fixed lookup from sprite names to rectangular regions of one packed atlas texture, so
 * other code can fetch a sprite's area by its string key. The constructor does all the work: it
 * adds 224 entries to the inherited hashtable, and nothing here computes, reads or changes them
 * later. Each Rect holds x, y, width and height as whole numbers. Neighbouring sprites sit one
 * unit apart, so a sprite's x is usually the previous sprite's x plus its width plus one. The
 * entries fall into two packed regions, one with x below 1025 and one starting at x 1025.
 */
using UnityEngine;

/// <summary>
/// Adds no fields or methods of its own; it only fills the hashtable that GeneratedSpriteAtlas
/// supplies, and lookups go through that base type.
/// </summary>
public class iPhoneUIAtlasGenRects : GeneratedSpriteAtlas
{
	/// <summary>
	/// The base constructor and field initializers run before this body, so hashtable must already
	/// exist by then or the first Add fails. Lookups are by key, so the order of these calls does
	/// not matter; it follows the packed layout, grouped by sprite size.
	/// </summary>
	public iPhoneUIAtlasGenRects()
	{
		// Packing starts at (1, 1), which leaves a one-unit border like the gap between sprites.
		// The next sprite's x is 1 + 306 + 1 = 308.
		hashtable.Add("BANNER", new Rect (1f, 1f, 306f, 54f));
		hashtable.Add("WALL_TOP", new Rect (308f, 1f, 160f, 40f));
		// Both rings are 78 by 78, which is 12 wider and taller than the 66 by 66 PORTRAIT_
		// entries further down.
		hashtable.Add("PORTRAIT_RING_HERO", new Rect (469f, 1f, 78f, 78f));
		hashtable.Add("PORTRAIT_RING_UNIT", new Rect (548f, 1f, 78f, 78f));
		// Has the same 60 by 74 size as every SPELL_ entry, so it matches any spell card's area
		// exactly.
		hashtable.Add("CARD_COOLDOWN_OVERLAY", new Rect (627f, 1f, 60f, 74f));
		hashtable.Add("SPELL_AUGMENTATION", new Rect (688f, 1f, 60f, 74f));
		hashtable.Add("SPELL_BACKSTAB", new Rect (749f, 1f, 60f, 74f));
		hashtable.Add("SPELL_BLESSED_BLESSING", new Rect (810f, 1f, 60f, 74f));
		hashtable.Add("SPELL_CHAOS", new Rect (871f, 1f, 60f, 74f));
		// Ends at 932 + 60 = 992, the last spell that fits in the top row. The next spell moves to
		// x 308, y 42, which is just below WALL_TOP (1 + 40 + 1 = 42).
		hashtable.Add("SPELL_CHILL", new Rect (932f, 1f, 60f, 74f));
		hashtable.Add("SPELL_CRIPPLING_RAY", new Rect (308f, 42f, 60f, 74f));
		hashtable.Add("SPELL_DRAGON_FEAR", new Rect (369f, 42f, 60f, 74f));
		// y 56 is the BANNER's bottom edge plus the gap: 1 + 54 + 1.
		hashtable.Add("SPELL_ENCHANTMENT", new Rect (1f, 56f, 60f, 74f));
		hashtable.Add("SPELL_FIERY_BREATH", new Rect (62f, 56f, 60f, 74f));
		hashtable.Add("SPELL_FRENZY", new Rect (123f, 56f, 60f, 74f));
		hashtable.Add("SPELL_ICE_STORM", new Rect (184f, 56f, 60f, 74f));
		hashtable.Add("SPELL_LIFE_TAP", new Rect (245f, 56f, 60f, 74f));
		// Starts a second row of cards under the first row at x 627. y 76 = 1 + 74 + 1.
		hashtable.Add("SPELL_LIGHTNING", new Rect (627f, 76f, 60f, 74f));
		hashtable.Add("SPELL_MAGICAL_BOOST", new Rect (688f, 76f, 60f, 74f));
		hashtable.Add("SPELL_MAGICAL_WARD", new Rect (749f, 76f, 60f, 74f));
		hashtable.Add("SPELL_MOTIVATIONAL_SPEECH", new Rect (810f, 76f, 60f, 74f));
		hashtable.Add("SPELL_PETRIFYING_GAZE", new Rect (871f, 76f, 60f, 74f));
		hashtable.Add("SPELL_PHYSICAL_BOOST", new Rect (932f, 76f, 60f, 74f));
		// Spans x 430 to 490, which overlaps PORTRAIT_RING_HERO (469 to 547). That ring's bottom
		// edge is 1 + 78 = 79, so this card starts at y 80.
		hashtable.Add("SPELL_SHIELD", new Rect (430f, 80f, 60f, 74f));
		hashtable.Add("SPELL_SNEAKINESS", new Rect (491f, 80f, 60f, 74f));
		hashtable.Add("SPELL_SUPPORT_CATAPULT", new Rect (552f, 80f, 60f, 74f));
		hashtable.Add("SPELL_SUPPORT_TOWER", new Rect (306f, 117f, 60f, 74f));
		hashtable.Add("SPELL_TRAMPLE", new Rect (367f, 117f, 60f, 74f));
		hashtable.Add("SPELL_WEAKEN", new Rect (1f, 131f, 60f, 74f));
		hashtable.Add("SPELL_WRITHING_TENTACLES", new Rect (62f, 131f, 60f, 74f));
		// Every PORTRAIT_ entry from here on is 66 by 66, as is PORTRAIT_BACKGROUND in the second
		// region. A different portrait can therefore take the same screen area without resizing.
		hashtable.Add("PORTRAIT_ALCHEMIST", new Rect (123f, 131f, 66f, 66f));
		hashtable.Add("PORTRAIT_BOG_BEAST", new Rect (190f, 131f, 66f, 66f));
		hashtable.Add("PORTRAIT_CHAOS_SPAWN", new Rect (613f, 151f, 66f, 66f));
		hashtable.Add("PORTRAIT_DRAGON1", new Rect (680f, 151f, 66f, 66f));
		hashtable.Add("PORTRAIT_DRAGON2", new Rect (747f, 151f, 66f, 66f));
		hashtable.Add("PORTRAIT_GORGON_ELDER", new Rect (814f, 151f, 66f, 66f));
		hashtable.Add("PORTRAIT_HUNTER", new Rect (881f, 151f, 66f, 66f));
		hashtable.Add("PORTRAIT_LICH", new Rect (948f, 151f, 66f, 66f));
		hashtable.Add("PORTRAIT_LOLA", new Rect (428f, 155f, 66f, 66f));
		hashtable.Add("PORTRAIT_MAGE", new Rect (495f, 155f, 66f, 66f));
		hashtable.Add("PORTRAIT_MINOTAUR", new Rect (257f, 192f, 66f, 66f));
		hashtable.Add("PORTRAIT_MINOWIFE", new Rect (324f, 192f, 66f, 66f));
		hashtable.Add("PORTRAIT_PALADIN", new Rect (123f, 198f, 66f, 66f));
		hashtable.Add("PORTRAIT_ROGUE", new Rect (190f, 198f, 66f, 66f));
		hashtable.Add("PORTRAIT_VILLAGERS", new Rect (1f, 206f, 66f, 66f));
		hashtable.Add("PORTRAIT_WISE_OLD_MAN", new Rect (562f, 218f, 66f, 66f));
		hashtable.Add("PORTRAIT_WRAITH_LORD", new Rect (629f, 218f, 66f, 66f));
		// The idol and seal images share a 56 by 70 size.
		hashtable.Add("IDOL_ATTACK", new Rect (696f, 218f, 56f, 70f));
		hashtable.Add("IDOL_DEFENSE", new Rect (753f, 218f, 56f, 70f));
		hashtable.Add("IDOL_MOVEMENT", new Rect (810f, 218f, 56f, 70f));
		hashtable.Add("SEAL_DECAY", new Rect (867f, 218f, 56f, 70f));
		hashtable.Add("SEAL_HIGHBORN", new Rect (924f, 218f, 56f, 70f));
		// At 89 units this is the tallest sprite in the left region. It sits at x 68, just right
		// of PORTRAIT_VILLAGERS, which ends at 1 + 66 = 67.
		hashtable.Add("EFFECT_HOLY_LIGHT", new Rect (68f, 206f, 40f, 89f));
		// All three context-button states are 79 by 40, so switching state keeps the button's
		// size.
		hashtable.Add("BUTTON_CONTEXT_DEEMPHASIZED", new Rect (391f, 222f, 79f, 40f));
		hashtable.Add("BUTTON_CONTEXT_HIGHLIGHT", new Rect (471f, 222f, 79f, 40f));
		hashtable.Add("BUTTON_CONTEXT_NORMAL", new Rect (257f, 259f, 79f, 40f));
		hashtable.Add("EFFECT_RADIANT_GLOW", new Rect (562f, 155f, 50f, 50f));
		hashtable.Add("EFFECT_RING", new Rect (337f, 259f, 50f, 50f));
		hashtable.Add("BUTTON_PAUSE", new Rect (257f, 131f, 42f, 42f));
		hashtable.Add("X_CLOSE_BUTTON", new Rect (388f, 263f, 42f, 39f));
		hashtable.Add("BUTTON_HELP", new Rect (430f, 42f, 34f, 34f));
		hashtable.Add("BUTTON_UNIT_NEXT", new Rect (993f, 1f, 26f, 26f));
		hashtable.Add("BUTTON_UNIT_PREVIOUS", new Rect (993f, 28f, 26f, 26f));
		// All ten digits are 17 by 21, but they are scattered through leftover gaps. NUMBER_0 to
		// NUMBER_3 are stacked 22 apart (55, 77, 99, 121), while others sit side by side 18 apart.
		// Each digit must be fetched by its own key rather than by an offset from NUMBER_0.
		hashtable.Add("NUMBER_0", new Rect (993f, 55f, 17f, 21f));
		hashtable.Add("NUMBER_1", new Rect (993f, 77f, 17f, 21f));
		hashtable.Add("NUMBER_2", new Rect (993f, 99f, 17f, 21f));
		hashtable.Add("NUMBER_3", new Rect (993f, 121f, 17f, 21f));
		hashtable.Add("NUMBER_4", new Rect (391f, 192f, 17f, 21f));
		hashtable.Add("NUMBER_5", new Rect (409f, 192f, 17f, 21f));
		hashtable.Add("NUMBER_6", new Rect (981f, 218f, 17f, 21f));
		hashtable.Add("NUMBER_7", new Rect (999f, 218f, 17f, 21f));
		hashtable.Add("NUMBER_8", new Rect (981f, 240f, 17f, 21f));
		hashtable.Add("NUMBER_9", new Rect (999f, 240f, 17f, 21f));
		// Opens the second region at x 1025. At 480 by 320 it is the largest entry, and its right
		// edge 1025 + 480 = 1505 puts DIALOG_BACKGROUND at 1506.
		hashtable.Add("IDS_BACKGROUND", new Rect (1025f, 1f, 480f, 320f));
		hashtable.Add("DIALOG_BACKGROUND", new Rect (1506f, 1f, 332f, 202f));
		hashtable.Add("IDS_STATS_RIBBON", new Rect (1506f, 204f, 250f, 52f));
		// Right edge is 1839 + 204 = 2043, close to the widest extent of the atlas. The furthest
		// right any entry reaches is 2045, through TOKEN_ARCHER_SELECTED and TOKEN_BOAT.
		hashtable.Add("DIALOG_NAMEPLATE", new Rect (1839f, 1f, 204f, 43f));
		hashtable.Add("IDS_SPELL_SELECTION", new Rect (1839f, 45f, 180f, 44f));
		hashtable.Add("IDS_SCROLL_DOWN", new Rect (1839f, 90f, 198f, 33f));
		hashtable.Add("IDS_SCROLL_UP", new Rect (1839f, 124f, 198f, 29f));
		// The tower states are 60 by 84, taller than the 60 by 60 size of the other POI_ entries.
		hashtable.Add("POI_TOWER_BLUE", new Rect (1839f, 154f, 60f, 84f));
		hashtable.Add("POI_TOWER_NORMAL", new Rect (1900f, 154f, 60f, 84f));
		hashtable.Add("POI_TOWER_RED", new Rect (1961f, 154f, 60f, 84f));
		hashtable.Add("POI_TOWER_SELECTED", new Rect (1757f, 204f, 60f, 84f));
		// Every TOKEN_ entry with a NORMAL or SELECTED suffix is 56 by 80, so the two states of a
		// token cover identical areas.
		hashtable.Add("TOKEN_ALCHEMIST_NORMAL", new Rect (1818f, 239f, 56f, 80f));
		hashtable.Add("TOKEN_ALCHEMIST_SELECTED", new Rect (1875f, 239f, 56f, 80f));
		hashtable.Add("TOKEN_ARCHER_NORMAL", new Rect (1932f, 239f, 56f, 80f));
		hashtable.Add("TOKEN_ARCHER_SELECTED", new Rect (1989f, 239f, 56f, 80f));
		hashtable.Add("TOKEN_BOG_BEAST_NORMAL", new Rect (1506f, 257f, 56f, 80f));
		hashtable.Add("TOKEN_BOG_BEAST_SELECTED", new Rect (1563f, 257f, 56f, 80f));
		hashtable.Add("TOKEN_CATAPULT_NORMAL", new Rect (1620f, 257f, 56f, 80f));
		hashtable.Add("TOKEN_CATAPULT_SELECTED", new Rect (1677f, 257f, 56f, 80f));
		// Spans x 1734 to 1790, which overlaps POI_TOWER_SELECTED (1757 to 1817). That tower's
		// bottom edge is 204 + 84 = 288, so this token starts at y 289 instead of 257 like its row
		// neighbours.
		hashtable.Add("TOKEN_CHAOS_SPAWN_NORMAL", new Rect (1734f, 289f, 56f, 80f));
		hashtable.Add("TOKEN_CHAOS_SPAWN_SELECTED", new Rect (1791f, 320f, 56f, 80f));
		hashtable.Add("TOKEN_CRYSTAL_RED", new Rect (1848f, 320f, 56f, 80f));
		hashtable.Add("TOKEN_CRYSTAL_SELECTED", new Rect (1905f, 320f, 56f, 80f));
		hashtable.Add("TOKEN_DRAGON_NORMAL", new Rect (1962f, 320f, 56f, 80f));
		// The row wraps back to x 1025 at y 322, directly under IDS_BACKGROUND, whose bottom edge
		// plus the gap is 1 + 320 + 1.
		hashtable.Add("TOKEN_DRAGON_SELECTED", new Rect (1025f, 322f, 56f, 80f));
		hashtable.Add("TOKEN_DRAKE_NORMAL", new Rect (1082f, 322f, 56f, 80f));
		hashtable.Add("TOKEN_DRAKE_SELECTED", new Rect (1139f, 322f, 56f, 80f));
		hashtable.Add("TOKEN_DWARF_NORMAL", new Rect (1196f, 322f, 56f, 80f));
		hashtable.Add("TOKEN_DWARF_SELECTED", new Rect (1253f, 322f, 56f, 80f));
		hashtable.Add("TOKEN_FLYER_NORMAL", new Rect (1310f, 322f, 56f, 80f));
		hashtable.Add("TOKEN_FLYER_SELECTED", new Rect (1367f, 322f, 56f, 80f));
		hashtable.Add("TOKEN_GORGON_ELDER_NORMAL", new Rect (1424f, 322f, 56f, 80f));
		hashtable.Add("TOKEN_GORGON_ELDER_SELECTED", new Rect (1481f, 338f, 56f, 80f));
		hashtable.Add("TOKEN_GORGON_NORMAL", new Rect (1538f, 338f, 56f, 80f));
		hashtable.Add("TOKEN_GORGON_SELECTED", new Rect (1595f, 338f, 56f, 80f));
		hashtable.Add("TOKEN_HORROR_NORMAL", new Rect (1652f, 338f, 56f, 80f));
		hashtable.Add("TOKEN_HORROR_SELECTED", new Rect (1709f, 370f, 56f, 80f));
		hashtable.Add("TOKEN_HUNTER_NORMAL", new Rect (1766f, 401f, 56f, 80f));
		hashtable.Add("TOKEN_HUNTER_SELECTED", new Rect (1823f, 401f, 56f, 80f));
		hashtable.Add("TOKEN_IMP_NORMAL", new Rect (1880f, 401f, 56f, 80f));
		hashtable.Add("TOKEN_IMP_SELECTED", new Rect (1937f, 401f, 56f, 80f));
		hashtable.Add("TOKEN_KNIGHT_NORMAL", new Rect (1025f, 403f, 56f, 80f));
		hashtable.Add("TOKEN_KNIGHT_SELECTED", new Rect (1082f, 403f, 56f, 80f));
		hashtable.Add("TOKEN_LITCH_NORMAL", new Rect (1139f, 403f, 56f, 80f));
		hashtable.Add("TOKEN_LITCH_SELECTED", new Rect (1196f, 403f, 56f, 80f));
		hashtable.Add("TOKEN_LOLA_NORMAL", new Rect (1253f, 403f, 56f, 80f));
		hashtable.Add("TOKEN_LOLA_SELECTED", new Rect (1310f, 403f, 56f, 80f));
		hashtable.Add("TOKEN_MAGE_NORMAL", new Rect (1367f, 403f, 56f, 80f));
		hashtable.Add("TOKEN_MAGE_SELECTED", new Rect (1424f, 403f, 56f, 80f));
		hashtable.Add("TOKEN_MILITIA_NORMAL", new Rect (1481f, 419f, 56f, 80f));
		hashtable.Add("TOKEN_MILITIA_SELECTED", new Rect (1538f, 419f, 56f, 80f));
		hashtable.Add("TOKEN_MINOTAUR_NORMAL", new Rect (1595f, 419f, 56f, 80f));
		hashtable.Add("TOKEN_MINOTAUR_SELECTED", new Rect (1652f, 419f, 56f, 80f));
		hashtable.Add("TOKEN_MINOWIFE_NORMAL", new Rect (1709f, 451f, 56f, 80f));
		hashtable.Add("TOKEN_MINOWIFE_SELECTED", new Rect (1766f, 482f, 56f, 80f));
		hashtable.Add("TOKEN_MONK_NORMAL", new Rect (1823f, 482f, 56f, 80f));
		hashtable.Add("TOKEN_MONK_SELECTED", new Rect (1880f, 482f, 56f, 80f));
		hashtable.Add("TOKEN_PALADIN_NORMAL", new Rect (1937f, 482f, 56f, 80f));
		hashtable.Add("TOKEN_PALADIN_SELECTED", new Rect (1025f, 484f, 56f, 80f));
		hashtable.Add("TOKEN_ROGUE_NORMAL", new Rect (1082f, 484f, 56f, 80f));
		hashtable.Add("TOKEN_ROGUE_SELECTED", new Rect (1139f, 484f, 56f, 80f));
		hashtable.Add("TOKEN_SKELETON_MAGE_NORMAL", new Rect (1196f, 484f, 56f, 80f));
		hashtable.Add("TOKEN_SKELETON_MAGE_SELECTED", new Rect (1253f, 484f, 56f, 80f));
		hashtable.Add("TOKEN_SKELETON_NORMAL", new Rect (1310f, 484f, 56f, 80f));
		hashtable.Add("TOKEN_SKELETON_SELECTED", new Rect (1367f, 484f, 56f, 80f));
		hashtable.Add("TOKEN_SORCERER_NORMAL", new Rect (1424f, 484f, 56f, 80f));
		hashtable.Add("TOKEN_SORCERER_SELECTED", new Rect (1481f, 500f, 56f, 80f));
		hashtable.Add("TOKEN_TESLA_NORMAL", new Rect (1538f, 500f, 56f, 80f));
		hashtable.Add("TOKEN_TESLA_SELECTED", new Rect (1595f, 500f, 56f, 80f));
		hashtable.Add("TOKEN_WAR_MACHINE_NORMAL", new Rect (1652f, 500f, 56f, 80f));
		hashtable.Add("TOKEN_WAR_MACHINE_SELECTED", new Rect (1709f, 532f, 56f, 80f));
		hashtable.Add("TOKEN_WIZARD_NORMAL", new Rect (1766f, 563f, 56f, 80f));
		hashtable.Add("TOKEN_WIZARD_SELECTED", new Rect (1823f, 563f, 56f, 80f));
		hashtable.Add("TOKEN_WORM_NORMAL", new Rect (1880f, 563f, 56f, 80f));
		hashtable.Add("TOKEN_WORM_SELECTED", new Rect (1937f, 563f, 56f, 80f));
		hashtable.Add("TOKEN_WRAITH_LORD_NORMAL", new Rect (1025f, 565f, 56f, 80f));
		hashtable.Add("TOKEN_WRAITH_LORD_SELECTED", new Rect (1082f, 565f, 56f, 80f));
		hashtable.Add("TOKEN_WRAITH_NORMAL", new Rect (1139f, 565f, 56f, 80f));
		hashtable.Add("TOKEN_WRAITH_SELECTED", new Rect (1196f, 565f, 56f, 80f));
		// Shares the 66 by 66 portrait size, although it is packed in the second region.
		hashtable.Add("PORTRAIT_BACKGROUND", new Rect (1253f, 565f, 66f, 66f));
		// At 51 by 72 this token does not match the 56 by 80 token size and has no NORMAL or
		// SELECTED variant.
		hashtable.Add("TOKEN_BOAT", new Rect (1994f, 401f, 51f, 72f));
		// These POI_ entries are 60 by 60. BLOCKER, CRYSTAL, PORT, PORTAL, RUIN1 and RUIN2 have
		// only NORMAL and SELECTED. CASTLEDECAY, CASTLEHIGHBORN, FACTORY, KEEP, MONASTERY,
		// MONOLITH, NEST and TOWN also have BLUE and RED.
		hashtable.Add("POI_BLOCKER_NORMAL", new Rect (1320f, 565f, 60f, 60f));
		hashtable.Add("POI_BLOCKER_SELECTED", new Rect (1381f, 565f, 60f, 60f));
		hashtable.Add("POI_CASTLEDECAY_BLUE", new Rect (1442f, 581f, 60f, 60f));
		hashtable.Add("POI_CASTLEDECAY_NORMAL", new Rect (1503f, 581f, 60f, 60f));
		hashtable.Add("POI_CASTLEDECAY_RED", new Rect (1564f, 581f, 60f, 60f));
		hashtable.Add("POI_CASTLEDECAY_SELECTED", new Rect (1625f, 581f, 60f, 60f));
		hashtable.Add("POI_CASTLEHIGHBORN_BLUE", new Rect (1686f, 613f, 60f, 60f));
		hashtable.Add("POI_CASTLEHIGHBORN_NORMAL", new Rect (1320f, 626f, 60f, 60f));
		hashtable.Add("POI_CASTLEHIGHBORN_RED", new Rect (1381f, 626f, 60f, 60f));
		hashtable.Add("POI_CASTLEHIGHBORN_SELECTED", new Rect (1253f, 632f, 60f, 60f));
		hashtable.Add("POI_CRYSTAL_NORMAL", new Rect (1442f, 642f, 60f, 60f));
		hashtable.Add("POI_CRYSTAL_SELECTED", new Rect (1503f, 642f, 60f, 60f));
		hashtable.Add("POI_FACTORY_BLUE", new Rect (1564f, 642f, 60f, 60f));
		hashtable.Add("POI_FACTORY_NORMAL", new Rect (1625f, 642f, 60f, 60f));
		hashtable.Add("POI_FACTORY_RED", new Rect (1747f, 644f, 60f, 60f));
		hashtable.Add("POI_FACTORY_SELECTED", new Rect (1808f, 644f, 60f, 60f));
		hashtable.Add("POI_KEEP_BLUE", new Rect (1869f, 644f, 60f, 60f));
		hashtable.Add("POI_KEEP_NORMAL", new Rect (1930f, 644f, 60f, 60f));
		hashtable.Add("POI_KEEP_RED", new Rect (1025f, 646f, 60f, 60f));
		hashtable.Add("POI_KEEP_SELECTED", new Rect (1086f, 646f, 60f, 60f));
		hashtable.Add("POI_MONASTERY_BLUE", new Rect (1147f, 646f, 60f, 60f));
		hashtable.Add("POI_MONASTERY_NORMAL", new Rect (1686f, 674f, 60f, 60f));
		hashtable.Add("POI_MONASTERY_RED", new Rect (1314f, 687f, 60f, 60f));
		hashtable.Add("POI_MONASTERY_SELECTED", new Rect (1375f, 687f, 60f, 60f));
		hashtable.Add("POI_MONOLITH_BLUE", new Rect (1208f, 693f, 60f, 60f));
		hashtable.Add("POI_MONOLITH_NORMAL", new Rect (1436f, 703f, 60f, 60f));
		hashtable.Add("POI_MONOLITH_RED", new Rect (1497f, 703f, 60f, 60f));
		hashtable.Add("POI_MONOLITH_SELECTED", new Rect (1558f, 703f, 60f, 60f));
		hashtable.Add("POI_NEST_BLUE", new Rect (1619f, 703f, 60f, 60f));
		hashtable.Add("POI_NEST_NORMAL", new Rect (1747f, 705f, 60f, 60f));
		hashtable.Add("POI_NEST_RED", new Rect (1808f, 705f, 60f, 60f));
		hashtable.Add("POI_NEST_SELECTED", new Rect (1869f, 705f, 60f, 60f));
		hashtable.Add("POI_PORT_NORMAL", new Rect (1930f, 705f, 60f, 60f));
		hashtable.Add("POI_PORT_SELECTED", new Rect (1025f, 707f, 60f, 60f));
		hashtable.Add("POI_PORTAL_NORMAL", new Rect (1086f, 707f, 60f, 60f));
		hashtable.Add("POI_PORTAL_SELECTED", new Rect (1147f, 707f, 60f, 60f));
		hashtable.Add("POI_RUIN1_NORMAL", new Rect (1680f, 735f, 60f, 60f));
		hashtable.Add("POI_RUIN1_SELECTED", new Rect (1269f, 748f, 60f, 60f));
		hashtable.Add("POI_RUIN2_NORMAL", new Rect (1330f, 748f, 60f, 60f));
		hashtable.Add("POI_RUIN2_SELECTED", new Rect (1208f, 754f, 60f, 60f));
		hashtable.Add("POI_TOWN_BLUE", new Rect (1391f, 764f, 60f, 60f));
		hashtable.Add("POI_TOWN_NORMAL", new Rect (1452f, 764f, 60f, 60f));
		hashtable.Add("POI_TOWN_RED", new Rect (1513f, 764f, 60f, 60f));
		hashtable.Add("POI_TOWN_SELECTED", new Rect (1574f, 764f, 60f, 60f));
		// The 36 by 63 icons and ribbons are mostly stacked in a column at x 1994, 64 apart (474,
		// 538, 602). Two sit at x 1991 and one at x 1635.
		hashtable.Add("IDS_ICON_SPELLS_SELECTED", new Rect (1994f, 474f, 36f, 63f));
		hashtable.Add("IDS_ICON_SPELLS_UNSELECTED", new Rect (1994f, 538f, 36f, 63f));
		hashtable.Add("IDS_ICON_UNIT_SELECTED", new Rect (1994f, 602f, 36f, 63f));
		hashtable.Add("IDS_ICON_UNIT_UNSELECTED", new Rect (1991f, 666f, 36f, 63f));
		hashtable.Add("IDS_RIBBON_SELECTED", new Rect (1991f, 730f, 36f, 63f));
		hashtable.Add("IDS_RIBBON_UNSELECTED", new Rect (1635f, 764f, 36f, 63f));
		// A thin 203 by 11 strip that starts at the same x as FRAME_GRAY just below it. 766 + 11 +
		// 1 = 778 gives FRAME_GRAY's y.
		hashtable.Add("IDS_DIVIDER", new Rect (1741f, 766f, 203f, 11f));
		hashtable.Add("TEXT_BOX", new Rect (1208f, 646f, 40f, 46f));
		// Starts the 40 by 40 group of bases, frames, squares and target circles. Because they
		// share one size, they can replace each other in a grid cell.
		hashtable.Add("BASE_HERO_BLUE_NORMAL", new Rect (1269f, 693f, 40f, 40f));
		hashtable.Add("BASE_HERO_RED_NORMAL", new Rect (1945f, 766f, 40f, 40f));
		hashtable.Add("BASE_UNIT_BLUE_NORMAL", new Rect (1025f, 768f, 40f, 40f));
		hashtable.Add("BASE_UNIT_RED_NORMAL", new Rect (1066f, 768f, 40f, 40f));
		hashtable.Add("FRAME_CLEAR", new Rect (1107f, 768f, 40f, 40f));
		hashtable.Add("FRAME_FOREST", new Rect (1148f, 768f, 40f, 40f));
		hashtable.Add("FRAME_GRAY", new Rect (1741f, 778f, 40f, 40f));
		hashtable.Add("FRAME_ROUGH", new Rect (1782f, 778f, 40f, 40f));
		hashtable.Add("FRAME_SWAMP", new Rect (1823f, 778f, 40f, 40f));
		hashtable.Add("SQUARE_CLEAR", new Rect (1864f, 778f, 40f, 40f));
		hashtable.Add("SQUARE_FOREST", new Rect (1986f, 794f, 40f, 40f));
		hashtable.Add("SQUARE_ROUGH", new Rect (1672f, 796f, 40f, 40f));
		hashtable.Add("SQUARE_SWAMP", new Rect (1905f, 807f, 40f, 40f));
		// The target circles start at y 809, so their bottom edge at 849 is the lowest point any
		// entry reaches.
		hashtable.Add("TARGET_CIRCLE_FRIENDLY", new Rect (1025f, 809f, 40f, 40f));
		hashtable.Add("TARGET_CIRCLE_OPPONENT", new Rect (1066f, 809f, 40f, 40f));
		hashtable.Add("TARGET_CIRCLE_SUPPORT", new Rect (1107f, 809f, 40f, 40f));
		// At 41 by 39 the checkmark is one unit off the 40 by 40 size of its neighbours.
		hashtable.Add("CHECKMARK", new Rect (1148f, 809f, 41f, 39f));
		// The last entry; once it is added, the table is complete. It sits at x 1269 under
		// POI_RUIN1_SELECTED, whose bottom edge is 748 + 60 = 808, giving y 809.
		hashtable.Add("TOKEN_SHADOW", new Rect (1269f, 809f, 47f, 21f));
	}	
}
