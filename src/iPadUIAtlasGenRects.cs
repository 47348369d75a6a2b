/*
 * Builds, when an instance is created, a fixed table of named regions within one sprite sheet.
 * Each region goes into the inherited hashtable under an upper-case name as a Unity Rect given as
 * x, y, width and height. Nothing here looks up or draws a sprite: the class only fills the table
 * that GeneratedSpriteAtlas holds, so any name used to read from it depends on these exact
 * strings. The rectangles are packed edge to edge, so many positions are derived from a
 * neighbour's position plus its size, and resizing one entry means checking the entries packed
 * against it.
 */
using UnityEngine;

/// <summary>
/// Declares no members of its own; everything it contributes is the content its constructor adds to
/// the base class's hashtable.
/// </summary>
public class iPadUIAtlasGenRects : GeneratedSpriteAtlas
{
	/// <summary>
	/// The order of the Add calls has no effect on layout, because each Rect carries its own
	/// absolute coordinates. Entries are not sorted by position: POI_TOWER_SELECTED, added near the
	/// end, sits at y 216.
	/// </summary>
	public iPadUIAtlasGenRects()
	{
		// BANNER covers x 0 to 559 and y 0 to 129. Its right edge, 0 + 559, is where the context
		// buttons begin, and its bottom edge, 0 + 129, is the top of the first portrait row.
		hashtable.Add("BANNER", new Rect(0, 0, 559, 129));
		hashtable.Add("BUTTON_CONTEXT_DEEMPHASIZED", new Rect(559, 0, 180, 90));
		hashtable.Add("BUTTON_CONTEXT_HIGHLIGHT", new Rect(739, 0, 180, 90));
		// Sits directly under BUTTON_CONTEXT_DEEMPHASIZED, at the same x of 559 and a y of 90
		// equal to that button's height, so the pair fills y 0 to 180 in that column.
		hashtable.Add("BUTTON_CONTEXT_NORMAL", new Rect(559, 90, 180, 90));
		// The two rings follow the same rule under BUTTON_CONTEXT_HIGHLIGHT: y 90, with the second
		// ring starting at 739 + 117 = 856.
		hashtable.Add("PORTRAIT_RING_HERO", new Rect(739, 90, 117, 117));
		hashtable.Add("PORTRAIT_RING_UNIT", new Rect(856, 90, 117, 117));
		// Portraits are 108 by 108 and step 108 in x (0, 108, 216, 324, 432), starting at y 129
		// just below the banner.
		hashtable.Add("PORTRAIT_ALCHEMIST", new Rect(0, 129, 108, 108));
		hashtable.Add("PORTRAIT_BOG_BEAST", new Rect(108, 129, 108, 108));
		hashtable.Add("PORTRAIT_CHAOS_SPAWN", new Rect(216, 129, 108, 108));
		hashtable.Add("PORTRAIT_DRAGON1", new Rect(324, 129, 108, 108));
		hashtable.Add("PORTRAIT_DRAGON2", new Rect(432, 129, 108, 108));
		// Drops to y 180 instead of 129 because a 108-wide box at x 540 would reach 648 and
		// overlap BUTTON_CONTEXT_NORMAL, which covers x 559 to 739 down to y 180.
		hashtable.Add("PORTRAIT_GORGON_ELDER", new Rect(540, 180, 108, 108));
		// Starts at y 207 because HUNTER's span of x 648 to 756 overlaps PORTRAIT_RING_HERO at x
		// 739, and that ring reaches down to 90 + 117 = 207.
		hashtable.Add("PORTRAIT_HUNTER", new Rect(648, 207, 108, 108));
		hashtable.Add("PORTRAIT_LICH", new Rect(756, 207, 108, 108));
		hashtable.Add("PORTRAIT_LOLA", new Rect(864, 207, 108, 108));
		// The second portrait row starts at y 237, which is 129 + 108, directly under the first
		// row.
		hashtable.Add("PORTRAIT_MAGE", new Rect(0, 237, 108, 108));
		hashtable.Add("PORTRAIT_MINOTAUR", new Rect(108, 237, 108, 108));
		hashtable.Add("PORTRAIT_MINOWIFE", new Rect(216, 237, 108, 108));
		hashtable.Add("PORTRAIT_PALADIN", new Rect(324, 237, 108, 108));
		hashtable.Add("PORTRAIT_ROGUE", new Rect(432, 237, 108, 108));
		hashtable.Add("PORTRAIT_VILLAGERS", new Rect(540, 288, 108, 108));
		hashtable.Add("PORTRAIT_WISE_OLD_MAN", new Rect(648, 315, 108, 108));
		hashtable.Add("PORTRAIT_WRAITH_LORD", new Rect(756, 315, 108, 108));
		// Has the same 90 by 111 size as the SPELL_ entries that follow.
		hashtable.Add("CARD_COOLDOWN_OVERLAY", new Rect(864, 315, 90, 111));
		// Spell rows step 90 in x, and this row starts at y 345, which is 237 + 108, under the
		// second portrait row.
		hashtable.Add("SPELL_AUGMENTATION", new Rect(0, 345, 90, 111));
		hashtable.Add("SPELL_BACKSTAB", new Rect(90, 345, 90, 111));
		hashtable.Add("SPELL_BLESSED_BLESSING", new Rect(180, 345, 90, 111));
		hashtable.Add("SPELL_CHAOS", new Rect(270, 345, 90, 111));
		hashtable.Add("SPELL_CHILL", new Rect(360, 345, 90, 111));
		hashtable.Add("SPELL_CRIPPLING_RAY", new Rect(450, 345, 90, 111));
		// Moves down to 396 for the same reason as GORGON_ELDER: PORTRAIT_VILLAGERS at x 540 ends
		// at 288 + 108 = 396.
		hashtable.Add("SPELL_DRAGON_FEAR", new Rect(540, 396, 90, 111));
		hashtable.Add("SPELL_ENCHANTMENT", new Rect(630, 423, 90, 111));
		hashtable.Add("SPELL_FIERY_BREATH", new Rect(720, 423, 90, 111));
		// Uses y 426 rather than 423 because FRENZY's span of x 810 to 900 overlaps
		// CARD_COOLDOWN_OVERLAY at x 864, which ends at 315 + 111 = 426.
		hashtable.Add("SPELL_FRENZY", new Rect(810, 426, 90, 111));
		hashtable.Add("SPELL_ICE_STORM", new Rect(900, 426, 90, 111));
		hashtable.Add("SPELL_LIFE_TAP", new Rect(0, 456, 90, 111));
		hashtable.Add("SPELL_LIGHTNING", new Rect(90, 456, 90, 111));
		hashtable.Add("SPELL_MAGICAL_BOOST", new Rect(180, 456, 90, 111));
		hashtable.Add("SPELL_MAGICAL_WARD", new Rect(270, 456, 90, 111));
		hashtable.Add("SPELL_MOTIVATIONAL_SPEECH", new Rect(360, 456, 90, 111));
		hashtable.Add("SPELL_PETRIFYING_GAZE", new Rect(450, 456, 90, 111));
		hashtable.Add("SPELL_PHYSICAL_BOOST", new Rect(540, 507, 90, 111));
		hashtable.Add("SPELL_SHIELD", new Rect(630, 534, 90, 111));
		hashtable.Add("SPELL_SNEAKINESS", new Rect(720, 534, 90, 111));
		hashtable.Add("SPELL_SUPPORT_CATAPULT", new Rect(810, 537, 90, 111));
		hashtable.Add("SPELL_SUPPORT_TOWER", new Rect(900, 537, 90, 111));
		hashtable.Add("SPELL_TRAMPLE", new Rect(0, 567, 90, 111));
		hashtable.Add("SPELL_WEAKEN", new Rect(90, 567, 90, 111));
		hashtable.Add("SPELL_WRITHING_TENTACLES", new Rect(180, 567, 90, 111));
		// Idols are 84 by 105 and continue the y 567 row from x 270, right where
		// WRITHING_TENTACLES ends (180 + 90).
		hashtable.Add("IDOL_ATTACK", new Rect(270, 567, 84, 105));
		hashtable.Add("IDOL_DEFENSE", new Rect(354, 567, 84, 105));
		hashtable.Add("IDOL_MOVEMENT", new Rect(438, 567, 84, 105));
		hashtable.Add("SEAL_DECAY", new Rect(522, 618, 84, 105));
		hashtable.Add("SEAL_HIGHBORN", new Rect(606, 645, 84, 105));
		hashtable.Add("TOKEN_BOAT", new Rect(690, 645, 79, 111));
		hashtable.Add("EFFECT_HOLY_LIGHT", new Rect(769, 648, 60, 134));
		// Fills the top-right gap that starts where BUTTON_CONTEXT_HIGHLIGHT ends, at 739 + 180 =
		// 919.
		hashtable.Add("BUTTON_PAUSE", new Rect(919, 0, 84, 84));
		hashtable.Add("EFFECT_RADIANT_GLOW", new Rect(829, 648, 75, 75));
		hashtable.Add("EFFECT_RING", new Rect(904, 648, 75, 75));
		// x 973 is the right edge of PORTRAIT_RING_UNIT (856 + 117), and y 84 is the bottom of
		// BUTTON_PAUSE (0 + 84).
		hashtable.Add("DEBUFF_FRAME", new Rect(973, 84, 49, 59));
		hashtable.Add("BUTTON_HELP", new Rect(973, 143, 44, 44));
		hashtable.Add("BUTTON_UNIT_NEXT", new Rect(973, 187, 41, 41));
		hashtable.Add("BUTTON_UNIT_PREVIOUS", new Rect(972, 228, 41, 41));
		hashtable.Add("X_CLOSE_BUTTON", new Rect(972, 269, 41, 41));
		// Digit glyphs are all 26 by 33. The first six sit in pairs, and from NUMBER_6 on they
		// stack in one column at x 990, stepping 33 in y (409, 442, 475 and so on up to 574).
		hashtable.Add("NUMBER_0", new Rect(972, 310, 26, 33));
		hashtable.Add("NUMBER_1", new Rect(998, 310, 26, 33));
		hashtable.Add("NUMBER_2", new Rect(954, 343, 26, 33));
		hashtable.Add("NUMBER_3", new Rect(980, 343, 26, 33));
		hashtable.Add("NUMBER_4", new Rect(954, 376, 26, 33));
		hashtable.Add("NUMBER_5", new Rect(980, 376, 26, 33));
		hashtable.Add("NUMBER_6", new Rect(990, 409, 26, 33));
		hashtable.Add("NUMBER_7", new Rect(990, 442, 26, 33));
		hashtable.Add("NUMBER_8", new Rect(990, 475, 26, 33));
		hashtable.Add("NUMBER_9", new Rect(990, 508, 26, 33));
		hashtable.Add("NUMBER_MINUS", new Rect(990, 541, 26, 33));
		hashtable.Add("NUMBER_PLUS", new Rect(990, 574, 26, 33));
		// From here on, x starts at 1024 or more, so these entries form a separate region packed
		// tightly at mixed sizes. For example, TOKEN_CRYSTAL_SELECTED starts at 1024 + 84 = 1108.
		hashtable.Add("TOKEN_CRYSTAL_RED", new Rect(1024, 0, 84, 125));
		hashtable.Add("TOKEN_CRYSTAL_SELECTED", new Rect(1108, 0, 84, 125));
		hashtable.Add("TOKEN_GORGON_SELECTED", new Rect(1192, 0, 84, 122));
		hashtable.Add("TOKEN_FLYER_SELECTED", new Rect(1276, 0, 81, 118));
		hashtable.Add("TOKEN_DRAGON_SELECTED", new Rect(1357, 0, 84, 113));
		hashtable.Add("TOKEN_CHAOS_SPAWN_SELECTED", new Rect(1441, 0, 84, 112));
		hashtable.Add("TOKEN_PALADIN_NORMAL", new Rect(1525, 0, 84, 112));
		hashtable.Add("TOKEN_WORM_NORMAL", new Rect(1609, 0, 84, 112));
		hashtable.Add("TOKEN_LOLA_SELECTED", new Rect(1693, 0, 78, 120));
		hashtable.Add("TOKEN_WORM_SELECTED", new Rect(1771, 0, 80, 117));
		hashtable.Add("TOKEN_GORGON_ELDER_SELECTED", new Rect(1851, 0, 78, 118));
		hashtable.Add("TOKEN_CATAPULT_NORMAL", new Rect(1929, 0, 84, 108));
		// Stacked under TOKEN_CATAPULT_NORMAL at the same x, with y 108 equal to that entry's
		// height.
		hashtable.Add("TOKEN_WRAITH_LORD_NORMAL", new Rect(1929, 108, 84, 108));
		hashtable.Add("TOKEN_CATAPULT_SELECTED", new Rect(1441, 112, 78, 116));
		hashtable.Add("TOKEN_WRAITH_LORD_SELECTED", new Rect(1519, 112, 76, 119));
		hashtable.Add("TOKEN_GORGON_NORMAL", new Rect(1595, 112, 84, 107));
		hashtable.Add("POI_TOWER_BLUE", new Rect(1357, 113, 73, 122));
		hashtable.Add("POI_TOWER_NORMAL", new Rect(1771, 117, 73, 122));
		hashtable.Add("POI_TOWER_RED", new Rect(1276, 118, 73, 122));
		hashtable.Add("TOKEN_LITCH_SELECTED", new Rect(1844, 118, 73, 122));
		hashtable.Add("TOKEN_HUNTER_SELECTED", new Rect(1679, 120, 76, 116));
		hashtable.Add("TOKEN_KNIGHT_SELECTED", new Rect(1192, 122, 81, 108));
		hashtable.Add("TOKEN_FLYER_NORMAL", new Rect(1024, 125, 84, 104));
		hashtable.Add("TOKEN_MINOTAUR_SELECTED", new Rect(1108, 125, 73, 119));
		hashtable.Add("TOKEN_TESLA_NORMAL", new Rect(1917, 216, 73, 119));
		hashtable.Add("TOKEN_BOG_BEAST_SELECTED", new Rect(1595, 219, 80, 108));
		hashtable.Add("TOKEN_WIZARD_SELECTED", new Rect(1430, 228, 77, 111));
		hashtable.Add("TOKEN_CHAOS_SPAWN_NORMAL", new Rect(1024, 229, 84, 101));
		hashtable.Add("TOKEN_WRAITH_NORMAL", new Rect(1181, 230, 84, 101));
		hashtable.Add("TOKEN_MILITIA_SELECTED", new Rect(1507, 231, 77, 109));
		hashtable.Add("TOKEN_WAR_MACHINE_SELECTED", new Rect(1349, 235, 71, 118));
		hashtable.Add("TOKEN_KNIGHT_NORMAL", new Rect(1675, 236, 80, 103));
		hashtable.Add("TOKEN_DRAGON_NORMAL", new Rect(1755, 239, 84, 98));
		hashtable.Add("TOKEN_DWARF_SELECTED", new Rect(1265, 240, 79, 104));
		hashtable.Add("TOKEN_LITCH_NORMAL", new Rect(1839, 240, 72, 114));
		// Placed at y 327 because TOKEN_BOG_BEAST_SELECTED above it, at x 1595, ends at 219 + 108
		// = 327.
		hashtable.Add("TOKEN_DWARF_NORMAL", new Rect(1584, 327, 84, 97));
		hashtable.Add("TOKEN_PALADIN_SELECTED", new Rect(1108, 244, 66, 123));
		hashtable.Add("POI_CRYSTAL_NORMAL", new Rect(1174, 331, 90, 90));
		hashtable.Add("POI_CRYSTAL_SELECTED", new Rect(1911, 335, 90, 90));
		hashtable.Add("TOKEN_WAR_MACHINE_NORMAL", new Rect(1024, 330, 70, 115));
		hashtable.Add("TOKEN_HUNTER_NORMAL", new Rect(1755, 337, 73, 110));
		hashtable.Add("TOKEN_SKELETON_MAGE_SELECTED", new Rect(1420, 339, 69, 116));
		hashtable.Add("TOKEN_TESLA_SELECTED", new Rect(1668, 339, 65, 123));
		hashtable.Add("TOKEN_GORGON_ELDER_NORMAL", new Rect(1489, 340, 75, 106));
		hashtable.Add("TOKEN_ROGUE_SELECTED", new Rect(1264, 344, 68, 115));
		hashtable.Add("TOKEN_WIZARD_NORMAL", new Rect(1332, 353, 73, 107));
		hashtable.Add("TOKEN_SKELETON_MAGE_NORMAL", new Rect(1828, 354, 68, 114));
		hashtable.Add("TOKEN_MINOTAUR_NORMAL", new Rect(1094, 367, 71, 109));
		hashtable.Add("TOKEN_MONK_SELECTED", new Rect(1165, 421, 66, 117));
		hashtable.Add("TOKEN_MONK_NORMAL", new Rect(1564, 424, 69, 111));
		hashtable.Add("TOKEN_BOG_BEAST_NORMAL", new Rect(1896, 425, 75, 101));
		hashtable.Add("TOKEN_MAGE_SELECTED", new Rect(1971, 425, 61, 124));
		hashtable.Add("TOKEN_MINOWIFE_SELECTED", new Rect(1024, 445, 66, 114));
		hashtable.Add("TOKEN_LOLA_NORMAL", new Rect(1733, 447, 79, 94));
		hashtable.Add("TOKEN_MILITIA_NORMAL", new Rect(1489, 446, 75, 99));
		hashtable.Add("POI_CASTLEHIGHBORN_BLUE", new Rect(1231, 459, 87, 85));
		hashtable.Add("POI_CASTLEHIGHBORN_NORMAL", new Rect(1318, 460, 87, 85));
		hashtable.Add("POI_CASTLEHIGHBORN_RED", new Rect(1633, 462, 87, 85));
		hashtable.Add("POI_NEST_RED", new Rect(1812, 526, 90, 82));
		hashtable.Add("TOKEN_ALCHEMIST_SELECTED", new Rect(1405, 455, 63, 117));
		hashtable.Add("TOKEN_WRAITH_SELECTED", new Rect(1090, 476, 67, 110));
		hashtable.Add("POI_FACTORY_BLUE", new Rect(1720, 541, 85, 85));
		hashtable.Add("POI_FACTORY_NORMAL", new Rect(1157, 544, 85, 85));
		hashtable.Add("POI_FACTORY_RED", new Rect(1242, 545, 85, 85));
		hashtable.Add("POI_PORT_NORMAL", new Rect(1468, 545, 83, 87));
		hashtable.Add("POI_CASTLEDECAY_BLUE", new Rect(1551, 547, 84, 85));
		hashtable.Add("POI_CASTLEDECAY_NORMAL", new Rect(1635, 547, 84, 85));
		hashtable.Add("POI_CASTLEDECAY_RED", new Rect(1902, 549, 84, 85));
		hashtable.Add("POI_TOWN_BLUE", new Rect(1327, 572, 83, 85));
		hashtable.Add("POI_TOWN_RED", new Rect(1024, 586, 83, 85));
		hashtable.Add("POI_TOWN_NORMAL", new Rect(1805, 608, 82, 86));
		hashtable.Add("TOKEN_DRAKE_SELECTED", new Rect(1986, 549, 61, 115));
		hashtable.Add("TOKEN_IMP_SELECTED", new Rect(1719, 626, 63, 111));
		hashtable.Add("POI_FACTORY_SELECTED", new Rect(1107, 629, 80, 87));
		hashtable.Add("TOKEN_SORCERER_SELECTED", new Rect(1187, 630, 62, 112));
		hashtable.Add("TOKEN_ARCHER_SELECTED", new Rect(1249, 630, 63, 110));
		hashtable.Add("TOKEN_SKELETON_SELECTED", new Rect(1410, 632, 62, 111));
		hashtable.Add("POI_KEEP_BLUE", new Rect(1472, 632, 80, 85));
		hashtable.Add("POI_KEEP_NORMAL", new Rect(1552, 632, 80, 85));
		hashtable.Add("POI_KEEP_RED", new Rect(1632, 632, 80, 85));
		hashtable.Add("POI_MONASTERY_BLUE", new Rect(1887, 634, 80, 85));
		hashtable.Add("POI_MONASTERY_NORMAL", new Rect(1312, 657, 80, 85));
		hashtable.Add("POI_MONASTERY_RED", new Rect(1967, 664, 80, 85));
		hashtable.Add("POI_PORTAL_NORMAL", new Rect(1024, 671, 78, 87));
		hashtable.Add("POI_PORT_SELECTED", new Rect(1782, 694, 77, 87));
		hashtable.Add("POI_BLOCKER_NORMAL", new Rect(1472, 717, 90, 74));
		hashtable.Add("TOKEN_HORROR_SELECTED", new Rect(1102, 716, 81, 82));
		hashtable.Add("POI_CASTLEHIGHBORN_SELECTED", new Rect(1562, 717, 83, 80));
		hashtable.Add("POI_TOWN_SELECTED", new Rect(1859, 719, 79, 83));
		// Sits at x 1990, y 216, directly under the two 84-wide entries at x 1929, which together
		// reach 108 + 108 = 216.
		hashtable.Add("POI_TOWER_SELECTED", new Rect(1990, 216, 56, 117));
		hashtable.Add("POI_KEEP_SELECTED", new Rect(1645, 737, 77, 84));
		hashtable.Add("TOKEN_ROGUE_NORMAL", new Rect(1722, 737, 60, 105));
		hashtable.Add("POI_CASTLEDECAY_SELECTED", new Rect(1183, 742, 79, 79));
		hashtable.Add("TOKEN_ARCHER_NORMAL", new Rect(1262, 742, 61, 102));
		hashtable.Add("TOKEN_SORCERER_NORMAL", new Rect(1323, 742, 58, 105));
		hashtable.Add("TOKEN_SKELETON_NORMAL", new Rect(1381, 743, 60, 101));
		hashtable.Add("TOKEN_HORROR_NORMAL", new Rect(1938, 749, 84, 72));
		hashtable.Add("TOKEN_IMP_NORMAL", new Rect(1024, 758, 59, 102));
		hashtable.Add("POI_MONOLITH_NORMAL", new Rect(1782, 781, 74, 81));
		hashtable.Add("POI_RUIN1_NORMAL", new Rect(1441, 791, 72, 83));
		hashtable.Add("POI_MONOLITH_BLUE", new Rect(1513, 797, 74, 80));
		hashtable.Add("POI_MONOLITH_RED", new Rect(1083, 798, 74, 80));
		hashtable.Add("TOKEN_MINOWIFE_NORMAL", new Rect(1856, 802, 65, 90));
		hashtable.Add("POI_MONASTERY_SELECTED", new Rect(1157, 821, 73, 80));
		hashtable.Add("TOKEN_MAGE_NORMAL", new Rect(1587, 797, 48, 118));
		hashtable.Add("POI_PORTAL_SELECTED", new Rect(1635, 821, 64, 87));
		hashtable.Add("TOKEN_ALCHEMIST_NORMAL", new Rect(1921, 821, 51, 107));
		hashtable.Add("POI_NEST_BLUE", new Rect(1972, 821, 76, 71));
		hashtable.Add("POI_NEST_NORMAL", new Rect(1699, 842, 77, 67));
		hashtable.Add("POI_NEST_SELECTED", new Rect(1230, 844, 71, 69));
		hashtable.Add("POI_MONOLITH_SELECTED", new Rect(1301, 847, 62, 79));
		hashtable.Add("WALL_TOP", new Rect(1363, 877, 167, 28));
		hashtable.Add("POI_BLOCKER_SELECTED", new Rect(1812, 468, 81, 57));
		hashtable.Add("TOKEN_DRAKE_NORMAL", new Rect(1024, 860, 45, 97));
		hashtable.Add("TARGET_CIRCLE_FRIENDLY", new Rect(1776, 862, 60, 60));
		hashtable.Add("TARGET_CIRCLE_OPPONENT", new Rect(1069, 878, 60, 60));
		hashtable.Add("POI_RUIN1_SELECTED", new Rect(1836, 892, 69, 51));
		hashtable.Add("CHECKMARK", new Rect(1972, 892, 60, 50));
		hashtable.Add("POI_RUIN2_NORMAL", new Rect(1129, 901, 73, 38));
		hashtable.Add("POI_RUIN2_SELECTED", new Rect(1363, 905, 71, 38));
		// Entries from x 2049 on leave a one-pixel gap between neighbours. IDS_STATS_RIBBON covers
		// y 1 to 117 and the next entry starts at 118; IDS_SPELL_SELECTION ends at 118 + 128 =
		// 246, and IDS_SCROLL_DOWN starts at 247.
		hashtable.Add("IDS_STATS_RIBBON", new Rect(2049, 1, 554, 116));
		hashtable.Add("IDS_SPELL_SELECTION", new Rect(2049, 118, 477, 128));
		hashtable.Add("IDS_SCROLL_DOWN", new Rect(2049, 247, 556, 61));
		hashtable.Add("IDS_SCROLL_UP", new Rect(2049, 309, 556, 61));
		// x 2604 is 2049 + 554 + 1, one pixel past IDS_STATS_RIBBON. The icons below start at y
		// 19, which is 1 + 17 + 1.
		hashtable.Add("IDS_DIVIDER", new Rect(2604, 1, 401, 17));
		hashtable.Add("IDS_ICON_SPELLS_SELECTED", new Rect(3006, 1, 54, 102));
		hashtable.Add("IDS_ICON_SPELLS_UNSELECTED", new Rect(2604, 19, 54, 102));
		hashtable.Add("IDS_ICON_UNIT_SELECTED", new Rect(2659, 19, 54, 102));
		hashtable.Add("IDS_ICON_UNIT_UNSELECTED", new Rect(2714, 19, 54, 102));
		hashtable.Add("IDS_RIBBON_SELECTED", new Rect(2769, 19, 54, 102));
		hashtable.Add("IDS_RIBBON_UNSELECTED", new Rect(2824, 19, 54, 102));
		hashtable.Add("DIALOG_NAMEPLATE", new Rect(3073, 1, 304, 61));
		// x 3378 is 3073 + 304 + 1, one pixel past DIALOG_NAMEPLATE.
		hashtable.Add("PORTRAIT_BACKGROUND", new Rect(3378, 1, 108, 108));
		// The 60 by 60 tiles step 61 in x (3487, 3548, up to 3975), keeping the one-pixel gap. The
		// SQUARE_ row below starts at y 62, which is 1 + 60 + 1.
		hashtable.Add("BASE_HERO_BLUE_NORMAL", new Rect(3487, 1, 60, 60));
		hashtable.Add("BASE_HERO_RED_NORMAL", new Rect(3548, 1, 60, 60));
		hashtable.Add("BASE_UNIT_BLUE_NORMAL", new Rect(3609, 1, 60, 60));
		hashtable.Add("BASE_UNIT_RED_NORMAL", new Rect(3670, 1, 60, 60));
		hashtable.Add("FRAME_CLEAR", new Rect(3731, 1, 60, 60));
		hashtable.Add("FRAME_FOREST", new Rect(3792, 1, 60, 60));
		hashtable.Add("FRAME_GRAY", new Rect(3853, 1, 60, 60));
		hashtable.Add("FRAME_ROUGH", new Rect(3914, 1, 60, 60));
		hashtable.Add("FRAME_SWAMP", new Rect(3975, 1, 60, 60));
		hashtable.Add("SQUARE_CLEAR", new Rect(3487, 62, 60, 60));
		hashtable.Add("SQUARE_FOREST", new Rect(3548, 62, 60, 60));
		hashtable.Add("SQUARE_ROUGH", new Rect(3609, 62, 60, 60));
		hashtable.Add("SQUARE_SWAMP", new Rect(3670, 62, 60, 60));
		hashtable.Add("TARGET_CIRCLE_SUPPORT", new Rect(3731, 62, 60, 60));
		// Begins one pixel past FRAME_SWAMP (3975 + 60 + 1 = 4036) and reaches x 4076, the widest
		// extent in the table.
		hashtable.Add("TEXT_BOX", new Rect(4036, 1, 40, 82));
		// Follows TARGET_CIRCLE_SUPPORT on the y 62 row at 3731 + 60 + 1 = 3792. At 64 by 40 it is
		// the only entry in that row not sized 60 by 60.
		hashtable.Add("TOKEN_SHADOW", new Rect(3792, 62, 64, 40));
	}
}
