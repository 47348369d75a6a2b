/*
 * Builds a fixed lookup table from sprite names to rectangles on a packed sprite sheet, given as
 * x, y, width and height. Every entry is a hard-coded literal, and nothing here scales or checks
 * them, so they stay correct only while the sheet keeps this exact layout. Sprites of one size are
 * laid side by side, and an entry moves down to a free spot when its column is already taken
 * higher up; the comments below trace several of these placements.
 */
using UnityEngine;

/// <summary>
/// The hashtable filled below is inherited from GeneratedSpriteAtlas. Besides its constructor, this
/// class declares no fields or methods of its own.
/// </summary>
public class AndroidUIAtlasGen2Rects : GeneratedSpriteAtlas
{
	/// <summary>
	/// Each new instance runs every Add again and builds the same table. Names are distinct in this
	/// list and keys must be matched exactly as written. For example, the token keys use LITCH
	/// while the portrait key is PORTRAIT_LICH, so a caller has to use each spelling as it stands.
	/// The integer literals convert implicitly to the float parameters of UnityEngine.Rect.
	/// </summary>
	public AndroidUIAtlasGen2Rects()
	{
//		Name                                      x     y     width height
		hashtable.Add("BANNER",                      new Rect(   0,    0,  559,  129));
		// Starts at x 559, where BANNER's 559-wide span ends, so the two share the top row without
		// a gap.
		hashtable.Add("BUTTON_CONTEXT_DEEMPHASIZED", new Rect( 559,    0,  180,   90));
		// x 739 is 559 + 180, directly after the deemphasized button on the same row.
		hashtable.Add("BUTTON_CONTEXT_HIGHLIGHT",    new Rect( 739,    0,  180,   90));
		// Takes y 90, where the deemphasized button's 90-high span ends, in the same 180-wide
		// column at x 559.
		hashtable.Add("BUTTON_CONTEXT_NORMAL",       new Rect( 559,   90,  180,   90));
		// The two rings sit at x 739 and 856, which is 739 + 117. The second ends at 856 + 117 =
		// 973, and the column of small buttons and the debuff frame starts at that x.
		hashtable.Add("PORTRAIT_RING_HERO",          new Rect( 739,   90,  117,  117));
		hashtable.Add("PORTRAIT_RING_UNIT",          new Rect( 856,   90,  117,  117));
		// Portraits are 108 by 108, and their first row starts at y 129, BANNER's height. Five fit
		// from x 0 to 540 before the x range held by the context buttons.
		hashtable.Add("PORTRAIT_ALCHEMIST",          new Rect(   0,  129,  108,  108));
		hashtable.Add("PORTRAIT_BOG_BEAST",          new Rect( 108,  129,  108,  108));
		hashtable.Add("PORTRAIT_CHAOS_SPAWN",        new Rect( 216,  129,  108,  108));
		hashtable.Add("PORTRAIT_DRAGON1",            new Rect( 324,  129,  108,  108));
		hashtable.Add("PORTRAIT_DRAGON2",            new Rect( 432,  129,  108,  108));
		// Drops to y 180 because its span, x 540 to 648, overlaps BUTTON_CONTEXT_NORMAL (x 559 to
		// 739), which runs down to y 90 + 90 = 180.
		hashtable.Add("PORTRAIT_FOOZLE",             new Rect( 540,  180,  108,  108));
		// Its span, x 648 to 756, overlaps the hero ring (x 739 to 856). That ring ends at y 90 +
		// 117 = 207, so this portrait and the next two start at y 207.
		hashtable.Add("PORTRAIT_GORGON_ELDER",       new Rect( 648,  207,  108,  108));
		hashtable.Add("PORTRAIT_HUNTER",             new Rect( 756,  207,  108,  108));
		hashtable.Add("PORTRAIT_JESSICA",            new Rect( 864,  207,  108,  108));
		hashtable.Add("PORTRAIT_LICH",               new Rect(   0,  237,  108,  108));
		hashtable.Add("PORTRAIT_LOLA",               new Rect( 108,  237,  108,  108));
		hashtable.Add("PORTRAIT_MADOS",              new Rect( 216,  237,  108,  108));
		hashtable.Add("PORTRAIT_MAGE",               new Rect( 324,  237,  108,  108));
		hashtable.Add("PORTRAIT_MINOTAUR",           new Rect( 432,  237,  108,  108));
		hashtable.Add("PORTRAIT_MINOWIFE",           new Rect( 540,  288,  108,  108));
		hashtable.Add("PORTRAIT_PALADIN",            new Rect( 648,  315,  108,  108));
		hashtable.Add("PORTRAIT_ROGUE",              new Rect( 756,  315,  108,  108));
		hashtable.Add("PORTRAIT_VILLAGERS",          new Rect( 864,  315,  108,  108));
		hashtable.Add("PORTRAIT_WISE_OLD_MAN",       new Rect(   0,  345,  108,  108));
		hashtable.Add("PORTRAIT_WRAITH_LORD",        new Rect( 108,  345,  108,  108));
		// Cards are 90 wide and 111 high, a different size from the 108-square portraits. They
		// continue the packing where the last portrait row leaves off, at x 216.
		hashtable.Add("CARD_COOLDOWN_OVERLAY",       new Rect( 216,  345,   90,  111));
		hashtable.Add("SPELL_AUGMENTATION",          new Rect( 306,  345,   90,  111));
		hashtable.Add("SPELL_BACKSTAB",              new Rect( 396,  345,   90,  111));
		hashtable.Add("SPELL_BLESSED_BLESSING",      new Rect( 486,  396,   90,  111));
		hashtable.Add("SPELL_CHAOS",                 new Rect( 576,  423,   90,  111));
		hashtable.Add("SPELL_CHILL",                 new Rect( 666,  423,   90,  111));
		hashtable.Add("SPELL_CRIPPLING_RAY",         new Rect( 756,  423,   90,  111));
		hashtable.Add("SPELL_DRAGON_FEAR",           new Rect( 846,  423,   90,  111));
		hashtable.Add("SPELL_ENCHANTMENT",           new Rect(   0,  453,   90,  111));
		hashtable.Add("SPELL_FIERY_BREATH",          new Rect(  90,  453,   90,  111));
		// Sits at y 456, not 453 like the row before it, because x 180 to 270 overlaps
		// CARD_COOLDOWN_OVERLAY (x 216 to 306), which ends at 345 + 111 = 456.
		hashtable.Add("SPELL_FRENZY",                new Rect( 180,  456,   90,  111));
		hashtable.Add("SPELL_IB_MAP",                new Rect( 270,  456,   90,  111));
		hashtable.Add("SPELL_ICE_STORM",             new Rect( 360,  456,   90,  111));
		hashtable.Add("SPELL_ICKY_MAP",              new Rect( 450,  507,   90,  111));
		hashtable.Add("SPELL_LIFE_TAP",              new Rect( 540,  534,   90,  111));
		hashtable.Add("SPELL_LIGHTNING",             new Rect( 630,  534,   90,  111));
		hashtable.Add("SPELL_MAGICAL_BOOST",         new Rect( 720,  534,   90,  111));
		hashtable.Add("SPELL_MAGICAL_WARD",          new Rect( 810,  534,   90,  111));
		hashtable.Add("SPELL_MIND_CONTROL",          new Rect( 900,  534,   90,  111));
		hashtable.Add("SPELL_MOTIVATIONAL_SPEECH",   new Rect(   0,  564,   90,  111));
		hashtable.Add("SPELL_PETRIFYING_GAZE",       new Rect(  90,  564,   90,  111));
		hashtable.Add("SPELL_PHYSICAL_BOOST",        new Rect( 180,  567,   90,  111));
		hashtable.Add("SPELL_SHIELD",                new Rect( 270,  567,   90,  111));
		hashtable.Add("SPELL_SNEAKINESS",            new Rect( 360,  567,   90,  111));
		hashtable.Add("SPELL_SUMMON_WOLVES",         new Rect( 450,  618,   90,  111));
		hashtable.Add("SPELL_SUPPORT_CATAPULT",      new Rect( 540,  645,   90,  111));
		hashtable.Add("SPELL_SUPPORT_TOWER",         new Rect( 630,  645,   90,  111));
		hashtable.Add("SPELL_TRAMPLE",               new Rect( 720,  645,   90,  111));
		hashtable.Add("SPELL_VICTORY_BALLOONS",      new Rect( 810,  645,   90,  111));
		hashtable.Add("SPELL_WEAKEN",                new Rect( 900,  645,   90,  111));
		hashtable.Add("SPELL_WRITHING_TENTACLES",    new Rect(   0,  675,   90,  111));
		// Placed at x 936, where SPELL_DRAGON_FEAR ends (846 + 90). It is listed after all the
		// spells even though it sits on their y-423 row.
		hashtable.Add("IDOL_ATTACK",                 new Rect( 936,  423,   84,  105));
		hashtable.Add("IDOL_DEFENSE",                new Rect(  90,  675,   84,  105));
		hashtable.Add("IDOL_MOVEMENT",               new Rect( 174,  678,   84,  105));
		hashtable.Add("SEAL_DECAY",                  new Rect( 258,  678,   84,  105));
		hashtable.Add("SEAL_HIGHBORN",               new Rect( 342,  678,   84,  105));
		// The entries from here on vary in size, so each one is put wherever its own width and
		// height fit.
		hashtable.Add("TOKEN_BOAT",                  new Rect( 426,  729,   79,  111));
		// At 60 by 134, this is the tallest sprite in the region with x below 1024.
		hashtable.Add("EFFECT_HOLY_LIGHT",           new Rect( 505,  756,   60,  134));
		// Listing order does not follow position on the sheet. This button is at x 919, y 0 on the
		// first row, which is 739 + 180, right after BUTTON_CONTEXT_HIGHLIGHT.
		hashtable.Add("BUTTON_PAUSE",                new Rect( 919,    0,   84,   84));
		hashtable.Add("EFFECT_RADIANT_GLOW",         new Rect( 565,  756,   75,   75));
		hashtable.Add("EFFECT_RING",                 new Rect( 640,  756,   75,   75));
		// Sits in the column at x 973 at y 84, where the 84-high pause button ends. The help
		// button then follows at 84 + 59 = 143.
		hashtable.Add("DEBUFF_FRAME",                new Rect( 973,   84,   49,   59));
		hashtable.Add("BUTTON_HELP",                 new Rect( 973,  143,   44,   44));
		hashtable.Add("BUTTON_UNIT_NEXT",            new Rect( 973,  187,   41,   41));
		hashtable.Add("BUTTON_UNIT_PREVIOUS",        new Rect( 972,  228,   41,   41));
		hashtable.Add("X_CLOSE_BUTTON",              new Rect( 972,  269,   41,   41));
		// Digits are 26 by 33 and are mostly paired across x 972 and 998 (972 + 26). Their rows
		// are at y 310, 343 and 376, each 33 apart.
		hashtable.Add("NUMBER_0",                    new Rect( 972,  310,   26,   33));
		hashtable.Add("NUMBER_1",                    new Rect( 998,  310,   26,   33));
		hashtable.Add("NUMBER_2",                    new Rect( 972,  343,   26,   33));
		hashtable.Add("NUMBER_3",                    new Rect( 998,  343,   26,   33));
		// Four and five are placed apart from the other digits, at x 486 (396 + 90, right of
		// SPELL_BACKSTAB) and 512 (486 + 26). Because the digits are not contiguous, their
		// positions can't be derived from one another and must each be looked up by name.
		hashtable.Add("NUMBER_4",                    new Rect( 486,  345,   26,   33));
		hashtable.Add("NUMBER_5",                    new Rect( 512,  345,   26,   33));
		hashtable.Add("NUMBER_6",                    new Rect( 972,  376,   26,   33));
		hashtable.Add("NUMBER_7",                    new Rect( 998,  376,   26,   33));
		// Fits at x 450, y 456, just right of SPELL_ICE_STORM (360 + 90), in the space above
		// SPELL_ICKY_MAP at y 507.
		hashtable.Add("NUMBER_8",                    new Rect( 450,  456,   26,   33));
		// The last three digit sprites share the column at x 990, stepping by 33: y 528, 561, 594.
		hashtable.Add("NUMBER_9",                    new Rect( 990,  528,   26,   33));
		hashtable.Add("NUMBER_MINUS",                new Rect( 990,  561,   26,   33));
		hashtable.Add("NUMBER_PLUS",                 new Rect( 990,  594,   26,   33));
		// A second region starts at x 1024. The 125-high tokens run along y 0 in steps of 84:
		// 1024, 1108, 1192 and so on.
		hashtable.Add("TOKEN_DIRE_WOLF_NORMAL",      new Rect(1024,    0,   84,  125));
		hashtable.Add("TOKEN_DIRE_WOLF_SELECTED",    new Rect(1108,    0,   84,  125));
		hashtable.Add("TOKEN_FIRE_HORROR_NORMAL",    new Rect(1192,    0,   84,  125));
		hashtable.Add("TOKEN_FOOZLE_NORMAL",         new Rect(1276,    0,   84,  125));
		hashtable.Add("TOKEN_FOOZLE_SELECTED",       new Rect(1360,    0,   84,  125));
		hashtable.Add("TOKEN_JESSICA_NORMAL",        new Rect(1444,    0,   84,  125));
		hashtable.Add("TOKEN_JESSICA_SELECTED",      new Rect(1528,    0,   84,  125));
		hashtable.Add("TOKEN_SIEGE_TOWER_NORMAL",    new Rect(1612,    0,   84,  125));
		hashtable.Add("TOKEN_SIEGE_TOWER_SELECTED",  new Rect(1696,    0,   84,  125));
		hashtable.Add("TOKEN_WORGON_NORMAL",         new Rect(1780,    0,   84,  125));
		hashtable.Add("TOKEN_WORGON_SELECTED",       new Rect(1864,    0,   84,  125));
		// x 1948 is 1864 + 84. This sprite is 122 high, not 125, and ends at x 2032.
		hashtable.Add("TOKEN_GORGON_SELECTED",       new Rect(1948,    0,   84,  122));
		// Stacked at y 122, directly under the 122-high gorgon token at the same x.
		hashtable.Add("TOKEN_FLYER_SELECTED",        new Rect(1948,  122,   81,  118));
		// The second token row starts at y 125, the height of the first-row tokens above it at x
		// 1024.
		hashtable.Add("TOKEN_DRAGON_SELECTED",       new Rect(1024,  125,   84,  113));
		hashtable.Add("TOKEN_CHAOS_SPAWN_SELECTED",  new Rect(1108,  125,   84,  112));
		hashtable.Add("TOKEN_PALADIN_NORMAL",        new Rect(1192,  125,   84,  112));
		hashtable.Add("TOKEN_WORM_NORMAL",           new Rect(1276,  125,   84,  112));
		hashtable.Add("TOKEN_WORM_SELECTED",         new Rect(1360,  125,   80,  117));
		hashtable.Add("TOKEN_GORGON_ELDER_SELECTED", new Rect(1440,  125,   78,  118));
		hashtable.Add("TOKEN_CATAPULT_NORMAL",       new Rect(1518,  125,   84,  108));
		hashtable.Add("TOKEN_CATAPULT_SELECTED",     new Rect(1602,  125,   78,  116));
		hashtable.Add("TOKEN_GORGON_NORMAL",         new Rect(1680,  125,   84,  107));
		// Tower markers are 73 by 122. Blue and normal sit side by side at x 1764 and 1837 (1764 +
		// 73).
		hashtable.Add("POI_TOWER_BLUE",              new Rect(1764,  125,   73,  122));
		hashtable.Add("POI_TOWER_NORMAL",            new Rect(1837,  125,   73,  122));
		hashtable.Add("POI_TOWER_RED",               new Rect(1680,  232,   73,  122));
		// The key is spelled LITCH here and in TOKEN_LITCH_NORMAL. Lookups must use that spelling.
		hashtable.Add("TOKEN_LITCH_SELECTED",        new Rect(1518,  233,   73,  122));
		hashtable.Add("TOKEN_HUNTER_SELECTED",       new Rect(1108,  237,   76,  116));
		hashtable.Add("TOKEN_KNIGHT_SELECTED",       new Rect(1184,  237,   81,  108));
		hashtable.Add("TOKEN_FLYER_NORMAL",          new Rect(1265,  237,   84,  104));
		hashtable.Add("TOKEN_MINOTAUR_SELECTED",     new Rect(1024,  238,   73,  119));
		hashtable.Add("TOKEN_TESLA_NORMAL",          new Rect(1910,  240,   73,  119));
		hashtable.Add("TOKEN_BOG_BEAST_SELECTED",    new Rect(1591,  241,   80,  108));
		hashtable.Add("TOKEN_WIZARD_SELECTED",       new Rect(1349,  242,   77,  111));
		hashtable.Add("TOKEN_CHAOS_SPAWN_NORMAL",    new Rect(1426,  243,   84,  101));
		hashtable.Add("TOKEN_MILITIA_SELECTED",      new Rect(1753,  247,   77,  109));
		hashtable.Add("TOKEN_WAR_MACHINE_SELECTED",  new Rect(1830,  247,   71,  118));
		hashtable.Add("TOKEN_KNIGHT_NORMAL",         new Rect(1265,  341,   80,  103));
		hashtable.Add("TOKEN_DRAGON_NORMAL",         new Rect(1426,  344,   84,   98));
		hashtable.Add("TOKEN_DWARF_SELECTED",        new Rect(1184,  345,   79,  104));
		hashtable.Add("TOKEN_LITCH_NORMAL",          new Rect(1591,  349,   72,  114));
		hashtable.Add("TOKEN_DWARF_NORMAL",          new Rect(1097,  353,   84,   97));
		hashtable.Add("TOKEN_PALADIN_SELECTED",      new Rect(1345,  353,   66,  123));
		hashtable.Add("TOKEN_WAR_MACHINE_NORMAL",    new Rect(1663,  354,   70,  115));
		hashtable.Add("TOKEN_HUNTER_NORMAL",         new Rect(1510,  355,   73,  110));
		hashtable.Add("TOKEN_SKELETON_MAGE_SELECTED",new Rect(1733,  356,   69,  116));
		// Ends at x 1983 + 65 = 2048, the right edge of the token region, one pixel short of where
		// the next region begins at 2049.
		hashtable.Add("TOKEN_TESLA_SELECTED",        new Rect(1983,  240,   65,  123));
		hashtable.Add("TOKEN_GORGON_ELDER_NORMAL",   new Rect(1901,  359,   75,  106));
		hashtable.Add("TOKEN_ROGUE_SELECTED",        new Rect(1024,  357,   68,  115));
		hashtable.Add("TOKEN_WIZARD_NORMAL",         new Rect(1802,  365,   73,  107));
		hashtable.Add("TOKEN_SKELETON_MAGE_NORMAL",  new Rect(1976,  363,   68,  114));
		hashtable.Add("TOKEN_MINOTAUR_NORMAL",       new Rect(1411,  442,   71,  109));
		hashtable.Add("TOKEN_MONK_SELECTED",         new Rect(1263,  444,   66,  117));
		hashtable.Add("TOKEN_MONK_NORMAL",           new Rect(1181,  449,   69,  111));
		hashtable.Add("TOKEN_BOG_BEAST_NORMAL",      new Rect(1092,  450,   75,  101));
		hashtable.Add("TOKEN_MAGE_SELECTED",         new Rect(1583,  463,   61,  124));
		hashtable.Add("TOKEN_MILITIA_NORMAL",        new Rect(1482,  465,   75,   99));
		// The entries from here are mostly map markers of around 85 by 85, in blue, normal, red
		// and selected variants, tucked into the gaps left between tokens.
		hashtable.Add("POI_CASTLEHIGHBORN_BLUE",     new Rect(1875,  465,   87,   85));
		hashtable.Add("POI_CASTLEHIGHBORN_NORMAL",   new Rect(1644,  469,   87,   85));
		hashtable.Add("POI_CASTLEHIGHBORN_RED",      new Rect(1731,  472,   87,   85));
		hashtable.Add("POI_NEST_RED",                new Rect(1818,  550,   90,   82));
		hashtable.Add("TOKEN_ALCHEMIST_SELECTED",    new Rect(1024,  472,   63,  117));
		hashtable.Add("POI_BLOCKER_NORMAL",          new Rect(1908,  550,   90,   74));
		hashtable.Add("POI_BLOCKER_SELECTED",        new Rect(1329,  476,   81,   57));
		hashtable.Add("POI_FACTORY_BLUE",            new Rect(1087,  551,   85,   85));
		hashtable.Add("POI_FACTORY_NORMAL",          new Rect(1329,  551,   85,   85));
		hashtable.Add("POI_FACTORY_RED",             new Rect(1644,  554,   85,   85));
		hashtable.Add("POI_PORT_NORMAL",             new Rect(1729,  557,   83,   87));
		hashtable.Add("POI_CASTLEDECAY_BLUE",        new Rect(1172,  560,   84,   85));
		hashtable.Add("POI_CASTLEDECAY_NORMAL",      new Rect(1414,  564,   84,   85));
		hashtable.Add("POI_CASTLEDECAY_RED",         new Rect(1498,  564,   84,   85));
		hashtable.Add("POI_TOWN_BLUE",               new Rect(1908,  624,   83,   85));
		hashtable.Add("POI_TOWN_RED",                new Rect(1812,  632,   83,   85));
		hashtable.Add("POI_TOWN_NORMAL",             new Rect(1024,  636,   82,   86));
		hashtable.Add("TOKEN_DRAKE_SELECTED",        new Rect(1256,  561,   61,  115));
		hashtable.Add("TOKEN_IMP_SELECTED",          new Rect(1106,  636,   63,  111));
		hashtable.Add("POI_FACTORY_SELECTED",        new Rect(1317,  636,   80,   87));
		hashtable.Add("TOKEN_ARCHER_SELECTED",       new Rect(1582,  639,   63,  110));
		hashtable.Add("TOKEN_SKELETON_SELECTED",     new Rect(1645,  639,   62,  111));
		hashtable.Add("POI_KEEP_BLUE",               new Rect(1707,  644,   80,   85));
		hashtable.Add("POI_KEEP_NORMAL",             new Rect(1169,  645,   80,   85));
		hashtable.Add("POI_KEEP_RED",                new Rect(1397,  649,   80,   85));
		hashtable.Add("POI_MONASTERY_BLUE",          new Rect(1477,  649,   80,   85));
		hashtable.Add("POI_MONASTERY_NORMAL",        new Rect(1895,  709,   80,   85));
		hashtable.Add("POI_MONASTERY_RED",           new Rect(1787,  717,   80,   85));
		hashtable.Add("POI_PORTAL_NORMAL",           new Rect(1024,  722,   78,   87));
		hashtable.Add("POI_PORT_SELECTED",           new Rect(1249,  723,   77,   87));
		hashtable.Add("POI_BLOCKER2_NORMAL",         new Rect(1326,  734,   93,   78));
		hashtable.Add("TOKEN_HORROR_SELECTED",       new Rect(1419,  734,   81,   82));
		hashtable.Add("POI_CASTLEHIGHBORN_SELECTED", new Rect(1102,  747,   83,   80));
		// The four lever sprites are each 81 by 81. Normal and selected for each side are separate
		// keys at unrelated positions.
		hashtable.Add("LEVER_LEFT_NORMAL",           new Rect(1500,  734,   81,   81));
		hashtable.Add("LEVER_LEFT_SELECTED",         new Rect(1581,  750,   81,   81));
		hashtable.Add("LEVER_RIGHT_NORMAL",          new Rect(1662,  750,   81,   81));
		hashtable.Add("LEVER_RIGHT_SELECTED",        new Rect(1867,  794,   81,   81));
		hashtable.Add("POI_TOWN_SELECTED",           new Rect(1948,  794,   79,   83));
		// Fits at x 1991, right of POI_TOWN_BLUE (1908 + 83), in a 56-wide column that reaches x
		// 2047.
		hashtable.Add("POI_TOWER_SELECTED",          new Rect(1991,  624,   56,  117));
		hashtable.Add("POI_KEEP_SELECTED",           new Rect(1743,  802,   77,   84));
		hashtable.Add("TOKEN_ROGUE_NORMAL",          new Rect(1185,  730,   60,  105));
		hashtable.Add("POI_CASTLEDECAY_SELECTED",    new Rect(1245,  810,   79,   79));
		hashtable.Add("TOKEN_ARCHER_NORMAL",         new Rect(1024,  809,   61,  102));
		hashtable.Add("TOKEN_SKELETON_NORMAL",       new Rect(1324,  812,   60,  101));
		hashtable.Add("TOKEN_HORROR_NORMAL",         new Rect(1962,  477,   84,   72));
		hashtable.Add("TOKEN_IMP_NORMAL",            new Rect(1500,  815,   59,  102));
		hashtable.Add("POI_MONOLITH_NORMAL",         new Rect(1384,  816,   74,   81));
		hashtable.Add("POI_RUIN1_NORMAL",            new Rect(1085,  827,   72,   83));
		hashtable.Add("POI_MONOLITH_BLUE",           new Rect(1559,  831,   74,   80));
		hashtable.Add("POI_MONOLITH_RED",            new Rect(1633,  831,   74,   80));
		hashtable.Add("POI_MONASTERY_SELECTED",      new Rect(1157,  835,   73,   80));
		hashtable.Add("TOKEN_MAGE_NORMAL",           new Rect(1820,  875,   48,  118));
		hashtable.Add("POI_PORTAL_SELECTED",         new Rect(1868,  875,   64,   87));
		hashtable.Add("TOKEN_ALCHEMIST_NORMAL",      new Rect(1932,  877,   51,  107));
		hashtable.Add("POI_NEST_BLUE",               new Rect(1707,  886,   76,   71));
		hashtable.Add("POI_NEST_NORMAL",             new Rect(1230,  889,   77,   67));
		hashtable.Add("POI_NEST_SELECTED",           new Rect(1384,  897,   71,   69));
		hashtable.Add("POI_MONOLITH_SELECTED",       new Rect(1983,  877,   62,   79));
		// At 167 by 28, a wide, short strip that fits under the tokens at y 915.
		hashtable.Add("WALL_TOP",                    new Rect(1024,  915,  167,   28));
		hashtable.Add("POI_BLOCKER2_SELECTED",       new Rect(1559,  911,   93,   78));
		hashtable.Add("TOKEN_DRAKE_NORMAL",          new Rect(1455,  897,   45,   97));
		hashtable.Add("TARGET_CIRCLE_FRIENDLY",      new Rect(1307,  913,   60,   60));
		hashtable.Add("TARGET_CIRCLE_OPPONENT",      new Rect(1024,  943,   60,   60));
		hashtable.Add("POI_RUIN1_SELECTED",          new Rect(1975,  741,   69,   51));
		hashtable.Add("CHECKMARK",                   new Rect(1582,  587,   60,   50));
		hashtable.Add("POI_RUIN2_NORMAL",            new Rect(1084,  943,   73,   38));
		hashtable.Add("POI_RUIN2_SELECTED",          new Rect(1157,  943,   71,   38));
		// A third region starts at x 2049, and unlike the first two it leaves one pixel between
		// sprites. For example, 2049 + 554 = 2603 and the divider starts at 2604, while 1 + 116 =
		// 117 and the next entry down starts at 118.
		hashtable.Add("IDS_STATS_RIBBON",            new Rect(2049,    1,  554,  116));
		hashtable.Add("IDS_SPELL_SELECTION",         new Rect(2049,  118,  477,  128));
		// The two scroll strips stack with the same one-pixel step: 118 + 128 + 1 = 247, then 247
		// + 61 + 1 = 309.
		hashtable.Add("IDS_SCROLL_DOWN",             new Rect(2049,  247,  556,   61));
		hashtable.Add("IDS_SCROLL_UP",               new Rect(2049,  309,  556,   61));
		// Only 17 high, so the icon row under it starts at y 1 + 17 + 1 = 19.
		hashtable.Add("IDS_DIVIDER",                 new Rect(2604,    1,  401,   17));
		// x 3006 is 2604 + 401 + 1, to the right of the divider on the y-1 row rather than in the
		// icon row beneath it.
		hashtable.Add("IDS_ICON_SPELLS_SELECTED",    new Rect(3006,    1,   54,  102));
		// Icons are 54 by 102 and step by 55 (54 + 1): 2604, 2659, 2714, 2769, 2824.
		hashtable.Add("IDS_ICON_SPELLS_UNSELECTED",  new Rect(2604,   19,   54,  102));
		hashtable.Add("IDS_ICON_UNIT_SELECTED",      new Rect(2659,   19,   54,  102));
		hashtable.Add("IDS_ICON_UNIT_UNSELECTED",    new Rect(2714,   19,   54,  102));
		hashtable.Add("IDS_RIBBON_SELECTED",         new Rect(2769,   19,   54,  102));
		hashtable.Add("IDS_RIBBON_UNSELECTED",       new Rect(2824,   19,   54,  102));
		hashtable.Add("DIALOG_NAMEPLATE",            new Rect(3073,    1,  304,   61));
		// x 3378 is 3073 + 304 + 1, right after the nameplate.
		hashtable.Add("PORTRAIT_BACKGROUND",         new Rect(3378,    1,  108,  108));
		// x 3487 is 3378 + 108 + 1. From here the 60-square sprites step by 61 along y 1, up to
		// FRAME_SWAMP at 3975.
		hashtable.Add("BASE_HERO_BLUE_NORMAL",       new Rect(3487,    1,   60,   60));
		hashtable.Add("BASE_HERO_RED_NORMAL",        new Rect(3548,    1,   60,   60));
		hashtable.Add("BASE_UNIT_BLUE_NORMAL",       new Rect(3609,    1,   60,   60));
		hashtable.Add("BASE_UNIT_RED_NORMAL",        new Rect(3670,    1,   60,   60));
		hashtable.Add("FRAME_CLEAR",                 new Rect(3731,    1,   60,   60));
		hashtable.Add("FRAME_FOREST",                new Rect(3792,    1,   60,   60));
		hashtable.Add("FRAME_GRAY",                  new Rect(3853,    1,   60,   60));
		hashtable.Add("FRAME_ROUGH",                 new Rect(3914,    1,   60,   60));
		hashtable.Add("FRAME_SWAMP",                 new Rect(3975,    1,   60,   60));
		// The second row of 60-square sprites is at y 62, which is 1 + 60 + 1, and restarts at x
		// 3487.
		hashtable.Add("SQUARE_CLEAR",                new Rect(3487,   62,   60,   60));
		hashtable.Add("SQUARE_FOREST",               new Rect(3548,   62,   60,   60));
		hashtable.Add("SQUARE_ROUGH",                new Rect(3609,   62,   60,   60));
		hashtable.Add("SQUARE_SWAMP",                new Rect(3670,   62,   60,   60));
		hashtable.Add("TARGET_CIRCLE_SUPPORT",       new Rect(3731,   62,   60,   60));
		// x 4036 is 3975 + 60 + 1, after FRAME_SWAMP. At 82 high, it takes the place of two rows
		// of 60-square sprites.
		hashtable.Add("TEXT_BOX",                    new Rect(4036,    1,   40,   82));
		// x 3792 is 3731 + 60 + 1, after TARGET_CIRCLE_SUPPORT on the y-62 row. At 64 wide it is
		// slightly wider than the 60-square sprites around it.
		hashtable.Add("TOKEN_SHADOW",                new Rect(3792,   62,   64,   40));
	}
}
