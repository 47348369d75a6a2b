/*
 * Builds a fixed name-to-rectangle lookup for one sprite atlas: the constructor fills the
 * inherited hashtable with string keys mapped to Unity Rect regions given as x, y, width and
 * height in atlas units. Nothing is computed at run time; every coordinate is a literal, so the
 * table is complete as soon as an instance is constructed. The regions are packed so that each one
 * starts where a neighbour ends. Entries left of x=1024 and between 1024 and about 2048 sit flush
 * against each other, while entries from x=2049 onward leave a one-unit gap.
 */
using UnityEngine;

/// <summary>
/// Adds no members of its own; all of its data goes into the hashtable field it inherits from
/// GeneratedSpriteAtlas.
/// </summary>
public class AndroidUIAtlasGenRects : GeneratedSpriteAtlas {
    /// <summary>
    /// Every entry is added here. Moving or resizing a sprite in the atlas image means editing that
    /// literal and checking any neighbour whose x or y was derived from it, since the packing
    /// relies on exact adjacency.
    /// </summary>
    public AndroidUIAtlasGenRects() {
        // The banner fills the top-left corner, and its width of 559 sets where the context
        // buttons begin, and its height of 129 sets where the first portrait row begins.
        hashtable.Add("BANNER", new Rect(0f, 0f, 559f, 129f));
        // The three context buttons form a 2×2 block of 180×90 cells starting at x=559. The
        // highlight button sits at 559+180=739, and the normal button sits at y=90, under the
        // deemphasized one, so the block ends at y=180.
        hashtable.Add("BUTTON_CONTEXT_DEEMPHASIZED", new Rect(559f, 0f, 180f, 90f));
        hashtable.Add("BUTTON_CONTEXT_HIGHLIGHT", new Rect(739f, 0f, 180f, 90f));
        hashtable.Add("BUTTON_CONTEXT_NORMAL", new Rect(559f, 90f, 180f, 90f));
        // The rings, 117 on each side, start at y=90 under the highlight button. The unit ring
        // starts at 739+117=856 and ends at 973, which is where the debuff frame and the small
        // buttons start.
        hashtable.Add("PORTRAIT_RING_HERO", new Rect(739f, 90f, 117f, 117f));
        hashtable.Add("PORTRAIT_RING_UNIT", new Rect(856f, 90f, 117f, 117f));
        // Portraits are 108×108 tiles laid out from y=129, the banner's bottom edge, at x = 0,
        // 108, 216, 324 and 432.
        hashtable.Add("PORTRAIT_ALCHEMIST", new Rect(0f, 129f, 108f, 108f));
        hashtable.Add("PORTRAIT_BOG_BEAST", new Rect(108f, 129f, 108f, 108f));
        hashtable.Add("PORTRAIT_CHAOS_SPAWN", new Rect(216f, 129f, 108f, 108f));
        hashtable.Add("PORTRAIT_DRAGON1", new Rect(324f, 129f, 108f, 108f));
        hashtable.Add("PORTRAIT_DRAGON2", new Rect(432f, 129f, 108f, 108f));
        // A tile at 540 would run into the button block, which covers x 559–739 down to y=180.
        // This portrait therefore drops to y=180 instead of staying on the y=129 row.
        hashtable.Add("PORTRAIT_GORGON_ELDER", new Rect(540f, 180f, 108f, 108f));
        // The tiles at x=648 through 972 fall under the rings, which end at y=90+117=207, so these
        // portraits start at y=207.
        hashtable.Add("PORTRAIT_HUNTER", new Rect(648f, 207f, 108f, 108f));
        hashtable.Add("PORTRAIT_LICH", new Rect(756f, 207f, 108f, 108f));
        hashtable.Add("PORTRAIT_LOLA", new Rect(864f, 207f, 108f, 108f));
        // The second portrait row starts at y=237, which is 129+108, directly under the first
        // row's five tiles.
        hashtable.Add("PORTRAIT_MAGE", new Rect(0f, 237f, 108f, 108f));
        hashtable.Add("PORTRAIT_MINOTAUR", new Rect(108f, 237f, 108f, 108f));
        hashtable.Add("PORTRAIT_MINOWIFE", new Rect(216f, 237f, 108f, 108f));
        hashtable.Add("PORTRAIT_PALADIN", new Rect(324f, 237f, 108f, 108f));
        hashtable.Add("PORTRAIT_ROGUE", new Rect(432f, 237f, 108f, 108f));
        // These tiles sit 108 below the stacked portraits at 540 and at 648/756. That gives
        // y=180+108=288 and y=207+108=315.
        hashtable.Add("PORTRAIT_VILLAGERS", new Rect(540f, 288f, 108f, 108f));
        hashtable.Add("PORTRAIT_WISE_OLD_MAN", new Rect(648f, 315f, 108f, 108f));
        hashtable.Add("PORTRAIT_WRAITH_LORD", new Rect(756f, 315f, 108f, 108f));
        // The cooldown overlay uses the 90×111 card size of the spell entries. At 864,315 it
        // covers x 864–954 down to y=426, and the number glyphs at x=954 fit beside it.
        hashtable.Add("CARD_COOLDOWN_OVERLAY", new Rect(864f, 315f, 90f, 111f));
        // Spell cards are 90×111 and start at y=345, which is 237+108, below the second portrait
        // row. Their x steps by 90, from 0 to 450.
        hashtable.Add("SPELL_AUGMENTATION", new Rect(0f, 345f, 90f, 111f));
        hashtable.Add("SPELL_BACKSTAB", new Rect(90f, 345f, 90f, 111f));
        hashtable.Add("SPELL_BLESSED_BLESSING", new Rect(180f, 345f, 90f, 111f));
        hashtable.Add("SPELL_CHAOS", new Rect(270f, 345f, 90f, 111f));
        hashtable.Add("SPELL_CHILL", new Rect(360f, 345f, 90f, 111f));
        hashtable.Add("SPELL_CRIPPLING_RAY", new Rect(450f, 345f, 90f, 111f));
        // Like the portraits, the spell cards at x≥540 each stack 111 under the tile above them.
        // Examples are 288+111=396 at x=540 and 315+108=423 at x=630. At x=810 and 900 the card
        // lies under the overlay's span and starts at its bottom edge, y=426.
        hashtable.Add("SPELL_DRAGON_FEAR", new Rect(540f, 396f, 90f, 111f));
        hashtable.Add("SPELL_ENCHANTMENT", new Rect(630f, 423f, 90f, 111f));
        hashtable.Add("SPELL_FIERY_BREATH", new Rect(720f, 423f, 90f, 111f));
        hashtable.Add("SPELL_FRENZY", new Rect(810f, 426f, 90f, 111f));
        hashtable.Add("SPELL_ICE_STORM", new Rect(900f, 426f, 90f, 111f));
        // The second row of spells at the left edge starts at y=456, which is 345+111.
        hashtable.Add("SPELL_LIFE_TAP", new Rect(0f, 456f, 90f, 111f));
        hashtable.Add("SPELL_LIGHTNING", new Rect(90f, 456f, 90f, 111f));
        hashtable.Add("SPELL_MAGICAL_BOOST", new Rect(180f, 456f, 90f, 111f));
        hashtable.Add("SPELL_MAGICAL_WARD", new Rect(270f, 456f, 90f, 111f));
        hashtable.Add("SPELL_MOTIVATIONAL_SPEECH", new Rect(360f, 456f, 90f, 111f));
        hashtable.Add("SPELL_PETRIFYING_GAZE", new Rect(450f, 456f, 90f, 111f));
        // The same stacking continues. 396+111=507 at 540, 423+111=534 at 630, and 426+111=537 at
        // 810 and 900.
        hashtable.Add("SPELL_PHYSICAL_BOOST", new Rect(540f, 507f, 90f, 111f));
        hashtable.Add("SPELL_SHIELD", new Rect(630f, 534f, 90f, 111f));
        hashtable.Add("SPELL_SNEAKINESS", new Rect(720f, 534f, 90f, 111f));
        hashtable.Add("SPELL_SUPPORT_CATAPULT", new Rect(810f, 537f, 90f, 111f));
        hashtable.Add("SPELL_SUPPORT_TOWER", new Rect(900f, 537f, 90f, 111f));
        // The third left-edge row of spells sits at y=567, which is 456+111.
        hashtable.Add("SPELL_TRAMPLE", new Rect(0f, 567f, 90f, 111f));
        hashtable.Add("SPELL_WEAKEN", new Rect(90f, 567f, 90f, 111f));
        hashtable.Add("SPELL_WRITHING_TENTACLES", new Rect(180f, 567f, 90f, 111f));
        // The idols are 84×105 and continue that row right after the last spell card, at
        // 180+90=270. They step by 84, to 354 and then 438.
        hashtable.Add("IDOL_ATTACK", new Rect(270f, 567f, 84f, 105f));
        hashtable.Add("IDOL_DEFENSE", new Rect(354f, 567f, 84f, 105f));
        hashtable.Add("IDOL_MOVEMENT", new Rect(438f, 567f, 84f, 105f));
        // The seals are placed by the same rule. 438+84 gives x=522, and y=618 clears the spell
        // card at 540 that ends at 507+111. The next seal uses 534+111=645.
        hashtable.Add("SEAL_DECAY", new Rect(522f, 618f, 84f, 105f));
        hashtable.Add("SEAL_HIGHBORN", new Rect(606f, 645f, 84f, 105f));
        // The boat token ends at 690+79=769, where the holy light effect begins. That effect
        // starts at y=648, clearing the card above it that ends at 537+111.
        hashtable.Add("TOKEN_BOAT", new Rect(690f, 645f, 79f, 111f));
        hashtable.Add("EFFECT_HOLY_LIGHT", new Rect(769f, 648f, 60f, 134f));
        // The pause button sits at x=919, directly after the highlight button ends at 739+180. It
        // is 84 tall, which puts the debuff frame at y=84 below it.
        hashtable.Add("BUTTON_PAUSE", new Rect(919f, 0f, 84f, 84f));
        // The glow and ring effects are 75 wide and continue the y=648 row: 769+60=829, then
        // 829+75=904.
        hashtable.Add("EFFECT_RADIANT_GLOW", new Rect(829f, 648f, 75f, 75f));
        hashtable.Add("EFFECT_RING", new Rect(904f, 648f, 75f, 75f));
        // The column at x≈972 stacks small UI pieces one under another. 84+59 gives the help
        // button at 143. 143+44 gives the unit-next button at 187. 187+41 gives 228, and 228+41
        // gives 269.
        hashtable.Add("DEBUFF_FRAME", new Rect(973f, 84f, 49f, 59f));
        hashtable.Add("BUTTON_HELP", new Rect(973f, 143f, 44f, 44f));
        hashtable.Add("BUTTON_UNIT_NEXT", new Rect(973f, 187f, 41f, 41f));
        hashtable.Add("BUTTON_UNIT_PREVIOUS", new Rect(972f, 228f, 41f, 41f));
        hashtable.Add("X_CLOSE_BUTTON", new Rect(972f, 269f, 41f, 41f));
        // The number glyphs are 26×33. Digits 0 and 1 share the row at y=310, which is 269+41,
        // under the close button. Digit 1 sits at 972+26=998.
        hashtable.Add("NUMBER_0", new Rect(972f, 310f, 26f, 33f));
        hashtable.Add("NUMBER_1", new Rect(998f, 310f, 26f, 33f));
        // Digits 2 to 5 move left to x=954 and 980 in two rows, at y=343 and 376. These lie just
        // right of the cooldown overlay's 954 edge.
        hashtable.Add("NUMBER_2", new Rect(954f, 343f, 26f, 33f));
        hashtable.Add("NUMBER_3", new Rect(980f, 343f, 26f, 33f));
        hashtable.Add("NUMBER_4", new Rect(954f, 376f, 26f, 33f));
        hashtable.Add("NUMBER_5", new Rect(980f, 376f, 26f, 33f));
        // From digit 6 on, the glyphs form a single column at x=990 that steps by 33 in y. It runs
        // from 409 to 574, so the plus sign ends at 607.
        hashtable.Add("NUMBER_6", new Rect(990f, 409f, 26f, 33f));
        hashtable.Add("NUMBER_7", new Rect(990f, 442f, 26f, 33f));
        hashtable.Add("NUMBER_8", new Rect(990f, 475f, 26f, 33f));
        hashtable.Add("NUMBER_9", new Rect(990f, 508f, 26f, 33f));
        hashtable.Add("NUMBER_MINUS", new Rect(990f, 541f, 26f, 33f));
        hashtable.Add("NUMBER_PLUS", new Rect(990f, 574f, 26f, 33f));
        // The map tokens and points of interest start their own region at x=1024. The first row
        // runs along y=0 with x accumulating widths, for example 1024+84=1108 and 1108+84=1192.
        hashtable.Add("TOKEN_CRYSTAL_RED", new Rect(1024f, 0f, 84f, 125f));
        hashtable.Add("TOKEN_CRYSTAL_SELECTED", new Rect(1108f, 0f, 84f, 125f));
        hashtable.Add("TOKEN_GORGON_SELECTED", new Rect(1192f, 0f, 84f, 122f));
        hashtable.Add("TOKEN_FLYER_SELECTED", new Rect(1276f, 0f, 81f, 118f));
        hashtable.Add("TOKEN_DRAGON_SELECTED", new Rect(1357f, 0f, 84f, 113f));
        hashtable.Add("TOKEN_CHAOS_SPAWN_SELECTED", new Rect(1441f, 0f, 84f, 112f));
        hashtable.Add("TOKEN_PALADIN_NORMAL", new Rect(1525f, 0f, 84f, 112f));
        hashtable.Add("TOKEN_WORM_NORMAL", new Rect(1609f, 0f, 84f, 112f));
        hashtable.Add("TOKEN_LOLA_SELECTED", new Rect(1693f, 0f, 78f, 120f));
        hashtable.Add("TOKEN_WORM_SELECTED", new Rect(1771f, 0f, 80f, 117f));
        hashtable.Add("TOKEN_GORGON_ELDER_SELECTED", new Rect(1851f, 0f, 78f, 118f));
        hashtable.Add("TOKEN_CATAPULT_NORMAL", new Rect(1929f, 0f, 84f, 108f));
        // This token sits under the catapult token in the same column, at y=108, which is the
        // catapult's height.
        hashtable.Add("TOKEN_WRAITH_LORD_NORMAL", new Rect(1929f, 108f, 84f, 108f));
        // Second-row entries in this region each start at the bottom of whatever sits above them.
        // Here that is the chaos-spawn token at 1441, which is 112 tall.
        hashtable.Add("TOKEN_CATAPULT_SELECTED", new Rect(1441f, 112f, 78f, 116f));
        hashtable.Add("TOKEN_WRAITH_LORD_SELECTED", new Rect(1519f, 112f, 76f, 119f));
        hashtable.Add("TOKEN_GORGON_NORMAL", new Rect(1595f, 112f, 84f, 107f));
        // The tower entries share a 73×122 size but lie in different columns. Each is placed under
        // a first-row token that has a different height, so their y values are 113, 117 and 118.
        hashtable.Add("POI_TOWER_BLUE", new Rect(1357f, 113f, 73f, 122f));
        hashtable.Add("POI_TOWER_NORMAL", new Rect(1771f, 117f, 73f, 122f));
        hashtable.Add("POI_TOWER_RED", new Rect(1276f, 118f, 73f, 122f));
        hashtable.Add("TOKEN_LITCH_SELECTED", new Rect(1844f, 118f, 73f, 122f));
        hashtable.Add("TOKEN_HUNTER_SELECTED", new Rect(1679f, 120f, 76f, 116f));
        hashtable.Add("TOKEN_KNIGHT_SELECTED", new Rect(1192f, 122f, 81f, 108f));
        hashtable.Add("TOKEN_FLYER_NORMAL", new Rect(1024f, 125f, 84f, 104f));
        hashtable.Add("TOKEN_MINOTAUR_SELECTED", new Rect(1108f, 125f, 73f, 119f));
        hashtable.Add("TOKEN_TESLA_NORMAL", new Rect(1917f, 216f, 73f, 119f));
        hashtable.Add("TOKEN_BOG_BEAST_SELECTED", new Rect(1595f, 219f, 80f, 108f));
        hashtable.Add("TOKEN_WIZARD_SELECTED", new Rect(1430f, 228f, 77f, 111f));
        hashtable.Add("TOKEN_CHAOS_SPAWN_NORMAL", new Rect(1024f, 229f, 84f, 101f));
        hashtable.Add("TOKEN_WRAITH_NORMAL", new Rect(1181f, 230f, 84f, 101f));
        hashtable.Add("TOKEN_MILITIA_SELECTED", new Rect(1507f, 231f, 77f, 109f));
        hashtable.Add("TOKEN_WAR_MACHINE_SELECTED", new Rect(1349f, 235f, 71f, 118f));
        hashtable.Add("TOKEN_KNIGHT_NORMAL", new Rect(1675f, 236f, 80f, 103f));
        hashtable.Add("TOKEN_DRAGON_NORMAL", new Rect(1755f, 239f, 84f, 98f));
        hashtable.Add("TOKEN_DWARF_SELECTED", new Rect(1265f, 240f, 79f, 104f));
        hashtable.Add("TOKEN_LITCH_NORMAL", new Rect(1839f, 240f, 72f, 114f));
        hashtable.Add("TOKEN_DWARF_NORMAL", new Rect(1584f, 327f, 84f, 97f));
        hashtable.Add("TOKEN_PALADIN_SELECTED", new Rect(1108f, 244f, 66f, 123f));
        hashtable.Add("POI_CRYSTAL_NORMAL", new Rect(1174f, 331f, 90f, 90f));
        hashtable.Add("POI_CRYSTAL_SELECTED", new Rect(1911f, 335f, 90f, 90f));
        hashtable.Add("TOKEN_WAR_MACHINE_NORMAL", new Rect(1024f, 330f, 70f, 115f));
        hashtable.Add("TOKEN_HUNTER_NORMAL", new Rect(1755f, 337f, 73f, 110f));
        hashtable.Add("TOKEN_SKELETON_MAGE_SELECTED", new Rect(1420f, 339f, 69f, 116f));
        hashtable.Add("TOKEN_TESLA_SELECTED", new Rect(1668f, 339f, 65f, 123f));
        hashtable.Add("TOKEN_GORGON_ELDER_NORMAL", new Rect(1489f, 340f, 75f, 106f));
        hashtable.Add("TOKEN_ROGUE_SELECTED", new Rect(1264f, 344f, 68f, 115f));
        hashtable.Add("TOKEN_WIZARD_NORMAL", new Rect(1332f, 353f, 73f, 107f));
        hashtable.Add("TOKEN_SKELETON_MAGE_NORMAL", new Rect(1828f, 354f, 68f, 114f));
        hashtable.Add("TOKEN_MINOTAUR_NORMAL", new Rect(1094f, 367f, 71f, 109f));
        hashtable.Add("TOKEN_MONK_SELECTED", new Rect(1165f, 421f, 66f, 117f));
        hashtable.Add("TOKEN_MONK_NORMAL", new Rect(1564f, 424f, 69f, 111f));
        hashtable.Add("TOKEN_BOG_BEAST_NORMAL", new Rect(1896f, 425f, 75f, 101f));
        hashtable.Add("TOKEN_MAGE_SELECTED", new Rect(1971f, 425f, 61f, 124f));
        hashtable.Add("TOKEN_MINOWIFE_SELECTED", new Rect(1024f, 445f, 66f, 114f));
        hashtable.Add("TOKEN_LOLA_NORMAL", new Rect(1733f, 447f, 79f, 94f));
        hashtable.Add("TOKEN_MILITIA_NORMAL", new Rect(1489f, 446f, 75f, 99f));
        hashtable.Add("POI_CASTLEHIGHBORN_BLUE", new Rect(1231f, 459f, 87f, 85f));
        hashtable.Add("POI_CASTLEHIGHBORN_NORMAL", new Rect(1318f, 460f, 87f, 85f));
        hashtable.Add("POI_CASTLEHIGHBORN_RED", new Rect(1633f, 462f, 87f, 85f));
        hashtable.Add("POI_NEST_RED", new Rect(1812f, 526f, 90f, 82f));
        hashtable.Add("TOKEN_ALCHEMIST_SELECTED", new Rect(1405f, 455f, 63f, 117f));
        hashtable.Add("TOKEN_WRAITH_SELECTED", new Rect(1090f, 476f, 67f, 110f));
        hashtable.Add("POI_FACTORY_BLUE", new Rect(1720f, 541f, 85f, 85f));
        hashtable.Add("POI_FACTORY_NORMAL", new Rect(1157f, 544f, 85f, 85f));
        hashtable.Add("POI_FACTORY_RED", new Rect(1242f, 545f, 85f, 85f));
        hashtable.Add("POI_PORT_NORMAL", new Rect(1468f, 545f, 83f, 87f));
        hashtable.Add("POI_CASTLEDECAY_BLUE", new Rect(1551f, 547f, 84f, 85f));
        hashtable.Add("POI_CASTLEDECAY_NORMAL", new Rect(1635f, 547f, 84f, 85f));
        hashtable.Add("POI_CASTLEDECAY_RED", new Rect(1902f, 549f, 84f, 85f));
        hashtable.Add("POI_TOWN_BLUE", new Rect(1327f, 572f, 83f, 85f));
        hashtable.Add("POI_TOWN_RED", new Rect(1024f, 586f, 83f, 85f));
        hashtable.Add("POI_TOWN_NORMAL", new Rect(1805f, 608f, 82f, 86f));
        hashtable.Add("TOKEN_DRAKE_SELECTED", new Rect(1986f, 549f, 61f, 115f));
        hashtable.Add("TOKEN_IMP_SELECTED", new Rect(1719f, 626f, 63f, 111f));
        hashtable.Add("POI_FACTORY_SELECTED", new Rect(1107f, 629f, 80f, 87f));
        hashtable.Add("TOKEN_SORCERER_SELECTED", new Rect(1187f, 630f, 62f, 112f));
        hashtable.Add("TOKEN_ARCHER_SELECTED", new Rect(1249f, 630f, 63f, 110f));
        hashtable.Add("TOKEN_SKELETON_SELECTED", new Rect(1410f, 632f, 62f, 111f));
        hashtable.Add("POI_KEEP_BLUE", new Rect(1472f, 632f, 80f, 85f));
        hashtable.Add("POI_KEEP_NORMAL", new Rect(1552f, 632f, 80f, 85f));
        hashtable.Add("POI_KEEP_RED", new Rect(1632f, 632f, 80f, 85f));
        hashtable.Add("POI_MONASTERY_BLUE", new Rect(1887f, 634f, 80f, 85f));
        hashtable.Add("POI_MONASTERY_NORMAL", new Rect(1312f, 657f, 80f, 85f));
        hashtable.Add("POI_MONASTERY_RED", new Rect(1967f, 664f, 80f, 85f));
        hashtable.Add("POI_PORTAL_NORMAL", new Rect(1024f, 671f, 78f, 87f));
        hashtable.Add("POI_PORT_SELECTED", new Rect(1782f, 694f, 77f, 87f));
        hashtable.Add("POI_BLOCKER_NORMAL", new Rect(1472f, 717f, 90f, 74f));
        hashtable.Add("TOKEN_HORROR_SELECTED", new Rect(1102f, 716f, 81f, 82f));
        hashtable.Add("POI_CASTLEHIGHBORN_SELECTED", new Rect(1562f, 717f, 83f, 80f));
        hashtable.Add("POI_TOWN_SELECTED", new Rect(1859f, 719f, 79f, 83f));
        // This entry fills the column right of the tesla token, at 1917+73=1990. It starts at
        // y=216, below the wraith-lord token that ends at 108+108.
        hashtable.Add("POI_TOWER_SELECTED", new Rect(1990f, 216f, 56f, 117f));
        hashtable.Add("POI_KEEP_SELECTED", new Rect(1645f, 737f, 77f, 84f));
        hashtable.Add("TOKEN_ROGUE_NORMAL", new Rect(1722f, 737f, 60f, 105f));
        hashtable.Add("POI_CASTLEDECAY_SELECTED", new Rect(1183f, 742f, 79f, 79f));
        hashtable.Add("TOKEN_ARCHER_NORMAL", new Rect(1262f, 742f, 61f, 102f));
        hashtable.Add("TOKEN_SORCERER_NORMAL", new Rect(1323f, 742f, 58f, 105f));
        hashtable.Add("TOKEN_SKELETON_NORMAL", new Rect(1381f, 743f, 60f, 101f));
        hashtable.Add("TOKEN_HORROR_NORMAL", new Rect(1938f, 749f, 84f, 72f));
        hashtable.Add("TOKEN_IMP_NORMAL", new Rect(1024f, 758f, 59f, 102f));
        hashtable.Add("POI_MONOLITH_NORMAL", new Rect(1782f, 781f, 74f, 81f));
        hashtable.Add("POI_RUIN1_NORMAL", new Rect(1441f, 791f, 72f, 83f));
        hashtable.Add("POI_MONOLITH_BLUE", new Rect(1513f, 797f, 74f, 80f));
        hashtable.Add("POI_MONOLITH_RED", new Rect(1083f, 798f, 74f, 80f));
        hashtable.Add("TOKEN_MINOWIFE_NORMAL", new Rect(1856f, 802f, 65f, 90f));
        hashtable.Add("POI_MONASTERY_SELECTED", new Rect(1157f, 821f, 73f, 80f));
        hashtable.Add("TOKEN_MAGE_NORMAL", new Rect(1587f, 797f, 48f, 118f));
        hashtable.Add("POI_PORTAL_SELECTED", new Rect(1635f, 821f, 64f, 87f));
        hashtable.Add("TOKEN_ALCHEMIST_NORMAL", new Rect(1921f, 821f, 51f, 107f));
        hashtable.Add("POI_NEST_BLUE", new Rect(1972f, 821f, 76f, 71f));
        hashtable.Add("POI_NEST_NORMAL", new Rect(1699f, 842f, 77f, 67f));
        hashtable.Add("POI_NEST_SELECTED", new Rect(1230f, 844f, 71f, 69f));
        hashtable.Add("POI_MONOLITH_SELECTED", new Rect(1301f, 847f, 62f, 79f));
        // The wall strip is 167 wide and 28 tall. It ends at y=905, which is where the second ruin
        // entry below it begins.
        hashtable.Add("WALL_TOP", new Rect(1363f, 877f, 167f, 28f));
        // This entry fits in the space at 1812,468, above the red nest entry that starts at y=526.
        hashtable.Add("POI_BLOCKER_SELECTED", new Rect(1812f, 468f, 81f, 57f));
        hashtable.Add("TOKEN_DRAKE_NORMAL", new Rect(1024f, 860f, 45f, 97f));
        hashtable.Add("TARGET_CIRCLE_FRIENDLY", new Rect(1776f, 862f, 60f, 60f));
        hashtable.Add("TARGET_CIRCLE_OPPONENT", new Rect(1069f, 878f, 60f, 60f));
        hashtable.Add("POI_RUIN1_SELECTED", new Rect(1836f, 892f, 69f, 51f));
        hashtable.Add("CHECKMARK", new Rect(1972f, 892f, 60f, 50f));
        hashtable.Add("POI_RUIN2_NORMAL", new Rect(1129f, 901f, 73f, 38f));
        hashtable.Add("POI_RUIN2_SELECTED", new Rect(1363f, 905f, 71f, 38f));
        // The region from x=2049 keeps a one-unit gap around each sprite. The stats ribbon spans y
        // 1–117. The spell selection starts at 118 and ends at 246, so the scroll-down strip
        // starts at 247 and the scroll-up strip at 309.
        hashtable.Add("IDS_STATS_RIBBON", new Rect(2049f, 1f, 554f, 116f));
        hashtable.Add("IDS_SPELL_SELECTION", new Rect(2049f, 118f, 477f, 128f));
        hashtable.Add("IDS_SCROLL_DOWN", new Rect(2049f, 247f, 556f, 61f));
        hashtable.Add("IDS_SCROLL_UP", new Rect(2049f, 309f, 556f, 61f));
        // The divider's x of 2604 is 2049+554+1, just past the stats ribbon plus the gap. It is 17
        // tall, so the row below it starts at y=19.
        hashtable.Add("IDS_DIVIDER", new Rect(2604f, 1f, 401f, 17f));
        // The 54×102 icons and ribbons step by 55 in x: 2604, 2659, 2714 and so on. The selected
        // spells icon sits at 2604+401+1=3006, past the divider.
        hashtable.Add("IDS_ICON_SPELLS_SELECTED", new Rect(3006f, 1f, 54f, 102f));
        hashtable.Add("IDS_ICON_SPELLS_UNSELECTED", new Rect(2604f, 19f, 54f, 102f));
        hashtable.Add("IDS_ICON_UNIT_SELECTED", new Rect(2659f, 19f, 54f, 102f));
        hashtable.Add("IDS_ICON_UNIT_UNSELECTED", new Rect(2714f, 19f, 54f, 102f));
        hashtable.Add("IDS_RIBBON_SELECTED", new Rect(2769f, 19f, 54f, 102f));
        hashtable.Add("IDS_RIBBON_UNSELECTED", new Rect(2824f, 19f, 54f, 102f));
        // The nameplate ends at 3073+304=3377, so the portrait background starts at 3378.
        hashtable.Add("DIALOG_NAMEPLATE", new Rect(3073f, 1f, 304f, 61f));
        hashtable.Add("PORTRAIT_BACKGROUND", new Rect(3378f, 1f, 108f, 108f));
        // The 60×60 bases, frames and squares step by 61, starting at 3378+108+1=3487. They run to
        // 3975 on the y=1 row, and 3975+60+1 gives the text box's x of 4036.
        hashtable.Add("BASE_HERO_BLUE_NORMAL", new Rect(3487f, 1f, 60f, 60f));
        hashtable.Add("BASE_HERO_RED_NORMAL", new Rect(3548f, 1f, 60f, 60f));
        hashtable.Add("BASE_UNIT_BLUE_NORMAL", new Rect(3609f, 1f, 60f, 60f));
        hashtable.Add("BASE_UNIT_RED_NORMAL", new Rect(3670f, 1f, 60f, 60f));
        hashtable.Add("FRAME_CLEAR", new Rect(3731f, 1f, 60f, 60f));
        hashtable.Add("FRAME_FOREST", new Rect(3792f, 1f, 60f, 60f));
        hashtable.Add("FRAME_GRAY", new Rect(3853f, 1f, 60f, 60f));
        hashtable.Add("FRAME_ROUGH", new Rect(3914f, 1f, 60f, 60f));
        hashtable.Add("FRAME_SWAMP", new Rect(3975f, 1f, 60f, 60f));
        // The square tiles form a second row at y=62, which is 1+60+1. They use the same 61-step
        // columns as the row above.
        hashtable.Add("SQUARE_CLEAR", new Rect(3487f, 62f, 60f, 60f));
        hashtable.Add("SQUARE_FOREST", new Rect(3548f, 62f, 60f, 60f));
        hashtable.Add("SQUARE_ROUGH", new Rect(3609f, 62f, 60f, 60f));
        hashtable.Add("SQUARE_SWAMP", new Rect(3670f, 62f, 60f, 60f));
        hashtable.Add("TARGET_CIRCLE_SUPPORT", new Rect(3731f, 62f, 60f, 60f));
        hashtable.Add("TEXT_BOX", new Rect(4036f, 1f, 40f, 82f));
        // The shadow shares the y=62 row. It is 64×40, unlike the 60×60 tiles beside it.
        hashtable.Add("TOKEN_SHADOW", new Rect(3792f, 62f, 64f, 40f));
    }
}
