/// <summary>
/// Fills the inherited hashtable with 225 entries, each pairing an upper-case sprite name with a
/// UnityEngine.Rect that gives an x, y, width and height within one shared layout. All of the work
/// happens in the constructor, so a new instance already holds every entry, and nothing in this
/// class adds or removes entries later. The rectangles fall into column bands. Below x 1025 are
/// banners, buttons, portraits, spell cards, idols, seals and digits. From x 1025 to about 2045 are
/// map tokens and point-of-interest sprites. From x 2049 upward are ribbons, icons, bases and
/// terrain tiles. Neighbouring rectangles are usually separated by a single unit, which is why most
/// positions equal a neighbour's x or y plus its size plus one.
/// </summary>
public class AppUpUIAtlasGenRects : GeneratedSpriteAtlas {
    /// <summary>
    /// Each Add writes into the hashtable inherited from GeneratedSpriteAtlas. The constructor is
    /// the only place entries are created, so changing a name or a rectangle here changes what
    /// every instance holds.
    /// </summary>
    public AppUpUIAtlasGenRects() {
            // Rect arguments are (x, y, width, height). BANNER therefore covers x 1 up to 560 and
            // y 1 up to 130, and the next entry starts at x 561, leaving the one-unit gap seen
            // throughout the layout.
            hashtable.Add(@"BANNER", new UnityEngine.Rect(1,1,559,129));
            hashtable.Add(@"BUTTON_CONTEXT_DEEMPHASIZED", new UnityEngine.Rect(561,1,180,90));
            hashtable.Add(@"BUTTON_CONTEXT_HIGHLIGHT", new UnityEngine.Rect(742,1,180,90));
            // Stacked under BUTTON_CONTEXT_DEEMPHASIZED: its y of 92 is that button's y 1 plus its
            // height 90 plus the one-unit gap. All three context buttons share the 180 by 90 size.
            hashtable.Add(@"BUTTON_CONTEXT_NORMAL", new UnityEngine.Rect(561,92,180,90));
            // The two rings share 117 by 117, and the second starts at x 860 = 742 + 117 + 1.
            hashtable.Add(@"PORTRAIT_RING_HERO", new UnityEngine.Rect(742,92,117,117));
            hashtable.Add(@"PORTRAIT_RING_UNIT", new UnityEngine.Rect(860,92,117,117));
            // Portraits share a 108 by 108 size and step 109 along a row (x 1, 110, 219, 328,
            // 437). Each new row starts one unit below the previous row's bottom edge, as in y 240
            // = 131 + 108 + 1.
            hashtable.Add(@"PORTRAIT_ALCHEMIST", new UnityEngine.Rect(1,131,108,108));
            hashtable.Add(@"PORTRAIT_BOG_BEAST", new UnityEngine.Rect(110,131,108,108));
            hashtable.Add(@"PORTRAIT_CHAOS_SPAWN", new UnityEngine.Rect(219,131,108,108));
            hashtable.Add(@"PORTRAIT_DRAGON1", new UnityEngine.Rect(328,131,108,108));
            hashtable.Add(@"PORTRAIT_DRAGON2", new UnityEngine.Rect(437,131,108,108));
            // Drops to y 183 rather than 131 because its span from x 546 reaches
            // BUTTON_CONTEXT_NORMAL, which starts at x 561 and whose bottom edge is at 182 (92 +
            // 90).
            hashtable.Add(@"PORTRAIT_GORGON_ELDER", new UnityEngine.Rect(546,183,108,108));
            // Starts at y 210 for the same reason: its span x 655 to 763 reaches
            // PORTRAIT_RING_HERO at x 742, whose bottom edge is at 209 (92 + 117).
            hashtable.Add(@"PORTRAIT_HUNTER", new UnityEngine.Rect(655,210,108,108));
            hashtable.Add(@"PORTRAIT_LICH", new UnityEngine.Rect(764,210,108,108));
            hashtable.Add(@"PORTRAIT_LOLA", new UnityEngine.Rect(873,210,108,108));
            hashtable.Add(@"PORTRAIT_MAGE", new UnityEngine.Rect(1,240,108,108));
            hashtable.Add(@"PORTRAIT_MINOTAUR", new UnityEngine.Rect(110,240,108,108));
            hashtable.Add(@"PORTRAIT_MINOWIFE", new UnityEngine.Rect(219,240,108,108));
            hashtable.Add(@"PORTRAIT_PALADIN", new UnityEngine.Rect(328,240,108,108));
            hashtable.Add(@"PORTRAIT_ROGUE", new UnityEngine.Rect(437,240,108,108));
            hashtable.Add(@"PORTRAIT_VILLAGERS", new UnityEngine.Rect(546,292,108,108));
            hashtable.Add(@"PORTRAIT_WISE_OLD_MAN", new UnityEngine.Rect(655,319,108,108));
            hashtable.Add(@"PORTRAIT_WRAITH_LORD", new UnityEngine.Rect(764,319,108,108));
            // The cooldown overlay and every SPELL_ entry share the 90 by 111 size. Cards step 91
            // along a row (x 1, 92, 183, 274, 365), and rows drop by 112 (349, 461, 573) where no
            // taller neighbour pushes them down.
            hashtable.Add(@"CARD_COOLDOWN_OVERLAY", new UnityEngine.Rect(873,319,90,111));
            hashtable.Add(@"SPELL_AUGMENTATION", new UnityEngine.Rect(1,349,90,111));
            hashtable.Add(@"SPELL_BACKSTAB", new UnityEngine.Rect(92,349,90,111));
            hashtable.Add(@"SPELL_BLESSED_BLESSING", new UnityEngine.Rect(183,349,90,111));
            hashtable.Add(@"SPELL_CHAOS", new UnityEngine.Rect(274,349,90,111));
            hashtable.Add(@"SPELL_CHILL", new UnityEngine.Rect(365,349,90,111));
            hashtable.Add(@"SPELL_CRIPPLING_RAY", new UnityEngine.Rect(456,401,90,111));
            hashtable.Add(@"SPELL_DRAGON_FEAR", new UnityEngine.Rect(547,401,90,111));
            hashtable.Add(@"SPELL_ENCHANTMENT", new UnityEngine.Rect(638,428,90,111));
            hashtable.Add(@"SPELL_FIERY_BREATH", new UnityEngine.Rect(729,428,90,111));
            hashtable.Add(@"SPELL_FRENZY", new UnityEngine.Rect(820,431,90,111));
            hashtable.Add(@"SPELL_ICE_STORM", new UnityEngine.Rect(911,431,90,111));
            hashtable.Add(@"SPELL_LIFE_TAP", new UnityEngine.Rect(1,461,90,111));
            hashtable.Add(@"SPELL_LIGHTNING", new UnityEngine.Rect(92,461,90,111));
            hashtable.Add(@"SPELL_MAGICAL_BOOST", new UnityEngine.Rect(183,461,90,111));
            hashtable.Add(@"SPELL_MAGICAL_WARD", new UnityEngine.Rect(274,461,90,111));
            hashtable.Add(@"SPELL_MOTIVATIONAL_SPEECH", new UnityEngine.Rect(365,461,90,111));
            hashtable.Add(@"SPELL_PETRIFYING_GAZE", new UnityEngine.Rect(456,513,90,111));
            hashtable.Add(@"SPELL_PHYSICAL_BOOST", new UnityEngine.Rect(547,513,90,111));
            hashtable.Add(@"SPELL_SHIELD", new UnityEngine.Rect(638,540,90,111));
            hashtable.Add(@"SPELL_SNEAKINESS", new UnityEngine.Rect(729,540,90,111));
            hashtable.Add(@"SPELL_SUPPORT_CATAPULT", new UnityEngine.Rect(820,543,90,111));
            hashtable.Add(@"SPELL_SUPPORT_TOWER", new UnityEngine.Rect(911,543,90,111));
            hashtable.Add(@"SPELL_TRAMPLE", new UnityEngine.Rect(1,573,90,111));
            hashtable.Add(@"SPELL_WEAKEN", new UnityEngine.Rect(92,573,90,111));
            hashtable.Add(@"SPELL_WRITHING_TENTACLES", new UnityEngine.Rect(183,573,90,111));
            // Idols and seals share an 84 by 105 size and step 85 (x 274, 359, 444, ...).
            hashtable.Add(@"IDOL_ATTACK", new UnityEngine.Rect(274,573,84,105));
            hashtable.Add(@"IDOL_DEFENSE", new UnityEngine.Rect(359,573,84,105));
            hashtable.Add(@"IDOL_MOVEMENT", new UnityEngine.Rect(444,625,84,105));
            hashtable.Add(@"SEAL_DECAY", new UnityEngine.Rect(529,625,84,105));
            hashtable.Add(@"SEAL_HIGHBORN", new UnityEngine.Rect(614,652,84,105));
            hashtable.Add(@"TOKEN_BOAT", new UnityEngine.Rect(699,652,79,111));
            hashtable.Add(@"EFFECT_HOLY_LIGHT", new UnityEngine.Rect(779,655,60,134));
            // BUTTON_PAUSE sits at x 923 to 1007 on the top row, beside the context buttons, even
            // though it appears here among much later entries. Position in this list says nothing
            // about position in the layout.
            hashtable.Add(@"BUTTON_PAUSE", new UnityEngine.Rect(923,1,84,84));
            hashtable.Add(@"EFFECT_RADIANT_GLOW", new UnityEngine.Rect(840,655,75,75));
            hashtable.Add(@"EFFECT_RING", new UnityEngine.Rect(916,655,75,75));
            // A wide, short strip, 167 by 28, placed on the same row as IDOL_ATTACK at y 573 after
            // SPELL_WRITHING_TENTACLES ends at x 273.
            hashtable.Add(@"WALL_TOP", new UnityEngine.Rect(274,679,167,28));
            // DEBUFF_FRAME (49 by 59) and the small square buttons (44 and 41) fill leftover gaps
            // at the right edge of the first band and between the spell rows.
            hashtable.Add(@"DEBUFF_FRAME", new UnityEngine.Rect(964,319,49,59));
            hashtable.Add(@"BUTTON_HELP", new UnityEngine.Rect(978,86,44,44));
            hashtable.Add(@"BUTTON_UNIT_NEXT", new UnityEngine.Rect(978,131,41,41));
            hashtable.Add(@"BUTTON_UNIT_PREVIOUS", new UnityEngine.Rect(456,349,41,41));
            hashtable.Add(@"X_CLOSE_BUTTON", new UnityEngine.Rect(498,349,41,41));
            // All twelve glyph entries share 26 by 33. Digits 0 to 3 are stacked vertically at a
            // step of 34 (y 173, 207, 241, 275), while 7 through PLUS run across a row at a step
            // of 27 (x 1, 28, 55, 82, 109).
            hashtable.Add(@"NUMBER_0", new UnityEngine.Rect(978,173,26,33));
            hashtable.Add(@"NUMBER_1", new UnityEngine.Rect(982,207,26,33));
            hashtable.Add(@"NUMBER_2", new UnityEngine.Rect(982,241,26,33));
            hashtable.Add(@"NUMBER_3", new UnityEngine.Rect(982,275,26,33));
            hashtable.Add(@"NUMBER_4", new UnityEngine.Rect(964,379,26,33));
            hashtable.Add(@"NUMBER_5", new UnityEngine.Rect(991,379,26,33));
            hashtable.Add(@"NUMBER_6", new UnityEngine.Rect(992,655,26,33));
            hashtable.Add(@"NUMBER_7", new UnityEngine.Rect(1,685,26,33));
            hashtable.Add(@"NUMBER_8", new UnityEngine.Rect(28,685,26,33));
            hashtable.Add(@"NUMBER_9", new UnityEngine.Rect(55,685,26,33));
            hashtable.Add(@"NUMBER_MINUS", new UnityEngine.Rect(82,685,26,33));
            hashtable.Add(@"NUMBER_PLUS", new UnityEngine.Rect(109,685,26,33));
            // The second band begins at x 1025. Token and point-of-interest sizes vary from entry
            // to entry, so positions here follow no fixed step and must be read one entry at a
            // time.
            hashtable.Add(@"TOKEN_CRYSTAL_RED", new UnityEngine.Rect(1025,1,84,125));
            hashtable.Add(@"TOKEN_CRYSTAL_SELECTED", new UnityEngine.Rect(1110,1,84,125));
            hashtable.Add(@"TOKEN_GORGON_SELECTED", new UnityEngine.Rect(1195,1,84,122));
            hashtable.Add(@"TOKEN_FLYER_SELECTED", new UnityEngine.Rect(1280,1,81,118));
            hashtable.Add(@"TOKEN_DRAGON_SELECTED", new UnityEngine.Rect(1362,1,84,113));
            hashtable.Add(@"TOKEN_CHAOS_SPAWN_SELECTED", new UnityEngine.Rect(1447,1,84,112));
            hashtable.Add(@"TOKEN_PALADIN_NORMAL", new UnityEngine.Rect(1532,1,84,112));
            hashtable.Add(@"TOKEN_WORM_NORMAL", new UnityEngine.Rect(1617,1,84,112));
            hashtable.Add(@"TOKEN_LOLA_SELECTED", new UnityEngine.Rect(1702,1,78,120));
            hashtable.Add(@"TOKEN_WORM_SELECTED", new UnityEngine.Rect(1781,1,80,117));
            hashtable.Add(@"TOKEN_GORGON_ELDER_SELECTED", new UnityEngine.Rect(1862,1,78,118));
            // TOKEN_CATAPULT_NORMAL and TOKEN_WRAITH_LORD_NORMAL share x 1941 and the size 84 by
            // 108. The second starts at y 110 = 1 + 108 + 1.
            hashtable.Add(@"TOKEN_CATAPULT_NORMAL", new UnityEngine.Rect(1941,1,84,108));
            hashtable.Add(@"TOKEN_WRAITH_LORD_NORMAL", new UnityEngine.Rect(1941,110,84,108));
            hashtable.Add(@"TOKEN_CATAPULT_SELECTED", new UnityEngine.Rect(1447,114,78,116));
            hashtable.Add(@"TOKEN_WRAITH_LORD_SELECTED", new UnityEngine.Rect(1526,114,76,119));
            hashtable.Add(@"TOKEN_GORGON_NORMAL", new UnityEngine.Rect(1603,114,84,107));
            // The three POI_TOWER_ colour variants share 73 by 122, as does TOKEN_LITCH_SELECTED.
            hashtable.Add(@"POI_TOWER_BLUE", new UnityEngine.Rect(1362,115,73,122));
            hashtable.Add(@"POI_TOWER_NORMAL", new UnityEngine.Rect(1781,119,73,122));
            hashtable.Add(@"POI_TOWER_RED", new UnityEngine.Rect(1280,120,73,122));
            hashtable.Add(@"TOKEN_LITCH_SELECTED", new UnityEngine.Rect(1855,120,73,122));
            hashtable.Add(@"TOKEN_HUNTER_SELECTED", new UnityEngine.Rect(1688,122,76,116));
            hashtable.Add(@"TOKEN_KNIGHT_SELECTED", new UnityEngine.Rect(1195,124,81,108));
            hashtable.Add(@"TOKEN_FLYER_NORMAL", new UnityEngine.Rect(1025,127,84,104));
            hashtable.Add(@"TOKEN_MINOTAUR_SELECTED", new UnityEngine.Rect(1110,127,73,119));
            hashtable.Add(@"TOKEN_TESLA_NORMAL", new UnityEngine.Rect(1929,219,73,119));
            hashtable.Add(@"TOKEN_BOG_BEAST_SELECTED", new UnityEngine.Rect(1603,222,80,108));
            hashtable.Add(@"TOKEN_WIZARD_SELECTED", new UnityEngine.Rect(1436,231,77,111));
            hashtable.Add(@"TOKEN_CHAOS_SPAWN_NORMAL", new UnityEngine.Rect(1025,232,84,101));
            hashtable.Add(@"TOKEN_WRAITH_NORMAL", new UnityEngine.Rect(1184,233,84,101));
            hashtable.Add(@"TOKEN_MILITIA_SELECTED", new UnityEngine.Rect(1514,234,77,109));
            hashtable.Add(@"TOKEN_WAR_MACHINE_SELECTED", new UnityEngine.Rect(1354,238,71,118));
            hashtable.Add(@"TOKEN_KNIGHT_NORMAL", new UnityEngine.Rect(1684,239,80,103));
            hashtable.Add(@"TOKEN_DRAGON_NORMAL", new UnityEngine.Rect(1765,242,84,98));
            hashtable.Add(@"TOKEN_DWARF_SELECTED", new UnityEngine.Rect(1269,243,79,104));
            hashtable.Add(@"TOKEN_LITCH_NORMAL", new UnityEngine.Rect(1850,243,72,114));
            // Listed before TOKEN_PALADIN_SELECTED yet placed lower (y 331 against 247), another
            // case where list order and layout order differ.
            hashtable.Add(@"TOKEN_DWARF_NORMAL", new UnityEngine.Rect(1592,331,84,97));
            hashtable.Add(@"TOKEN_PALADIN_SELECTED", new UnityEngine.Rect(1110,247,66,123));
            // Both crystal point-of-interest entries are 90 by 90.
            hashtable.Add(@"POI_CRYSTAL_NORMAL", new UnityEngine.Rect(1177,335,90,90));
            hashtable.Add(@"POI_CRYSTAL_SELECTED", new UnityEngine.Rect(1923,339,90,90));
            hashtable.Add(@"TOKEN_WAR_MACHINE_NORMAL", new UnityEngine.Rect(1025,334,70,115));
            hashtable.Add(@"TOKEN_HUNTER_NORMAL", new UnityEngine.Rect(1765,341,73,110));
            hashtable.Add(@"TOKEN_SKELETON_MAGE_SELECTED", new UnityEngine.Rect(1426,343,69,116));
            hashtable.Add(@"TOKEN_TESLA_SELECTED", new UnityEngine.Rect(1677,343,65,123));
            hashtable.Add(@"TOKEN_GORGON_ELDER_NORMAL", new UnityEngine.Rect(1496,344,75,106));
            hashtable.Add(@"TOKEN_ROGUE_SELECTED", new UnityEngine.Rect(1268,348,68,115));
            hashtable.Add(@"TOKEN_WIZARD_NORMAL", new UnityEngine.Rect(1337,357,73,107));
            hashtable.Add(@"TOKEN_SKELETON_MAGE_NORMAL", new UnityEngine.Rect(1839,358,68,114));
            hashtable.Add(@"TOKEN_MINOTAUR_NORMAL", new UnityEngine.Rect(1096,371,71,109));
            hashtable.Add(@"TOKEN_MONK_SELECTED", new UnityEngine.Rect(1168,426,66,117));
            hashtable.Add(@"TOKEN_MONK_NORMAL", new UnityEngine.Rect(1572,429,69,111));
            hashtable.Add(@"TOKEN_BOG_BEAST_NORMAL", new UnityEngine.Rect(1908,430,75,101));
            hashtable.Add(@"TOKEN_MAGE_SELECTED", new UnityEngine.Rect(1984,430,61,124));
            hashtable.Add(@"TOKEN_MINOWIFE_SELECTED", new UnityEngine.Rect(1025,450,66,114));
            hashtable.Add(@"TOKEN_LOLA_NORMAL", new UnityEngine.Rect(1743,452,79,94));
            hashtable.Add(@"TOKEN_MILITIA_NORMAL", new UnityEngine.Rect(1496,451,75,99));
            // The highborn castle variants share 87 by 85. The first two sit side by side with x
            // 1323 = 1235 + 87 + 1.
            hashtable.Add(@"POI_CASTLEHIGHBORN_BLUE", new UnityEngine.Rect(1235,464,87,85));
            hashtable.Add(@"POI_CASTLEHIGHBORN_NORMAL", new UnityEngine.Rect(1323,465,87,85));
            hashtable.Add(@"POI_CASTLEHIGHBORN_RED", new UnityEngine.Rect(1642,467,87,85));
            hashtable.Add(@"POI_NEST_RED", new UnityEngine.Rect(1823,532,90,82));
            hashtable.Add(@"TOKEN_ALCHEMIST_SELECTED", new UnityEngine.Rect(1411,460,63,117));
            hashtable.Add(@"TOKEN_WRAITH_SELECTED", new UnityEngine.Rect(1092,481,67,110));
            hashtable.Add(@"POI_FACTORY_BLUE", new UnityEngine.Rect(1730,547,85,85));
            hashtable.Add(@"POI_FACTORY_NORMAL", new UnityEngine.Rect(1160,550,85,85));
            hashtable.Add(@"POI_FACTORY_RED", new UnityEngine.Rect(1246,551,85,85));
            hashtable.Add(@"POI_PORT_NORMAL", new UnityEngine.Rect(1475,551,83,87));
            hashtable.Add(@"POI_CASTLEDECAY_BLUE", new UnityEngine.Rect(1559,553,84,85));
            hashtable.Add(@"POI_CASTLEDECAY_NORMAL", new UnityEngine.Rect(1644,553,84,85));
            hashtable.Add(@"POI_CASTLEDECAY_RED", new UnityEngine.Rect(1914,555,84,85));
            hashtable.Add(@"POI_TOWN_BLUE", new UnityEngine.Rect(1332,578,83,85));
            hashtable.Add(@"POI_TOWN_RED", new UnityEngine.Rect(1025,592,83,85));
            hashtable.Add(@"POI_TOWN_NORMAL", new UnityEngine.Rect(1816,615,82,86));
            hashtable.Add(@"TOKEN_DRAKE_SELECTED", new UnityEngine.Rect(1729,633,61,115));
            hashtable.Add(@"TOKEN_IMP_SELECTED", new UnityEngine.Rect(1109,636,63,111));
            // Unlike the other POI_FACTORY_ entries (85 by 85), the selected variant is 80 by 87,
            // so variants of one point of interest do not always share a size.
            hashtable.Add(@"POI_FACTORY_SELECTED", new UnityEngine.Rect(1173,637,80,87));
            hashtable.Add(@"TOKEN_SORCERER_SELECTED", new UnityEngine.Rect(1254,637,62,112));
            hashtable.Add(@"TOKEN_ARCHER_SELECTED", new UnityEngine.Rect(1416,639,63,110));
            hashtable.Add(@"TOKEN_SKELETON_SELECTED", new UnityEngine.Rect(1480,639,62,111));
            hashtable.Add(@"POI_KEEP_BLUE", new UnityEngine.Rect(1543,639,80,85));
            hashtable.Add(@"POI_KEEP_NORMAL", new UnityEngine.Rect(1624,639,80,85));
            hashtable.Add(@"POI_KEEP_RED", new UnityEngine.Rect(1899,641,80,85));
            hashtable.Add(@"POI_MONASTERY_BLUE", new UnityEngine.Rect(1317,664,80,85));
            hashtable.Add(@"POI_MONASTERY_NORMAL", new UnityEngine.Rect(1025,678,80,85));
            hashtable.Add(@"POI_MONASTERY_RED", new UnityEngine.Rect(1791,702,80,85));
            hashtable.Add(@"POI_PORTAL_NORMAL", new UnityEngine.Rect(1173,725,78,87));
            hashtable.Add(@"POI_PORT_SELECTED", new UnityEngine.Rect(1543,725,77,87));
            hashtable.Add(@"POI_BLOCKER_NORMAL", new UnityEngine.Rect(1621,725,90,74));
            hashtable.Add(@"TOKEN_HORROR_SELECTED", new UnityEngine.Rect(1872,727,81,82));
            hashtable.Add(@"POI_CASTLEHIGHBORN_SELECTED", new UnityEngine.Rect(1954,727,83,80));
            hashtable.Add(@"POI_TOWN_SELECTED", new UnityEngine.Rect(1252,750,79,83));
            // POI_TOWER_SELECTED is 56 by 117, narrower and shorter than the 73 by 122 tower
            // variants above.
            hashtable.Add(@"POI_TOWER_SELECTED", new UnityEngine.Rect(1106,748,56,117));
            hashtable.Add(@"POI_KEEP_SELECTED", new UnityEngine.Rect(1712,749,77,84));
            hashtable.Add(@"TOKEN_ROGUE_NORMAL", new UnityEngine.Rect(1332,750,60,105));
            hashtable.Add(@"POI_CASTLEDECAY_SELECTED", new UnityEngine.Rect(1393,750,79,79));
            hashtable.Add(@"TOKEN_ARCHER_NORMAL", new UnityEngine.Rect(1473,751,61,102));
            hashtable.Add(@"TOKEN_SORCERER_NORMAL", new UnityEngine.Rect(1025,764,58,105));
            hashtable.Add(@"TOKEN_SKELETON_NORMAL", new UnityEngine.Rect(1790,788,60,101));
            hashtable.Add(@"TOKEN_HORROR_NORMAL", new UnityEngine.Rect(1621,800,84,72));
            hashtable.Add(@"TOKEN_IMP_NORMAL", new UnityEngine.Rect(1954,808,59,102));
            hashtable.Add(@"POI_MONOLITH_NORMAL", new UnityEngine.Rect(1851,810,74,81));
            hashtable.Add(@"POI_RUIN1_NORMAL", new UnityEngine.Rect(1163,813,72,83));
            hashtable.Add(@"POI_MONOLITH_BLUE", new UnityEngine.Rect(1535,813,74,80));
            hashtable.Add(@"POI_MONOLITH_RED", new UnityEngine.Rect(1393,830,74,80));
            hashtable.Add(@"TOKEN_MINOWIFE_NORMAL", new UnityEngine.Rect(1236,834,65,90));
            hashtable.Add(@"POI_MONASTERY_SELECTED", new UnityEngine.Rect(1706,834,73,80));
            hashtable.Add(@"TOKEN_MAGE_NORMAL", new UnityEngine.Rect(1468,854,48,118));
            hashtable.Add(@"POI_PORTAL_SELECTED", new UnityEngine.Rect(1302,856,64,87));
            // TOKEN_ALCHEMIST_NORMAL has the lowest bottom edge of any entry: 973 = 866 + 107.
            hashtable.Add(@"TOKEN_ALCHEMIST_NORMAL", new UnityEngine.Rect(1084,866,51,107));
            hashtable.Add(@"POI_NEST_BLUE", new UnityEngine.Rect(1610,873,76,71));
            hashtable.Add(@"POI_NEST_NORMAL", new UnityEngine.Rect(1780,892,77,67));
            hashtable.Add(@"POI_NEST_SELECTED", new UnityEngine.Rect(1858,892,71,69));
            hashtable.Add(@"POI_MONOLITH_SELECTED", new UnityEngine.Rect(1980,641,62,79));
            hashtable.Add(@"POI_BLOCKER_SELECTED", new UnityEngine.Rect(1823,473,81,57));
            // TOKEN_DRAKE_NORMAL, at 45 units wide, is the narrowest token. Its selected
            // counterpart is 61 by 115.
            hashtable.Add(@"TOKEN_DRAKE_NORMAL", new UnityEngine.Rect(1025,870,45,97));
            // The friendly and opponent target circles share 60 by 60, the same size as
            // TARGET_CIRCLE_SUPPORT and the base and frame tiles in the last band.
            hashtable.Add(@"TARGET_CIRCLE_FRIENDLY", new UnityEngine.Rect(1517,894,60,60));
            hashtable.Add(@"TARGET_CIRCLE_OPPONENT", new UnityEngine.Rect(1136,897,60,60));
            hashtable.Add(@"POI_RUIN1_SELECTED", new UnityEngine.Rect(1367,911,69,51));
            hashtable.Add(@"CHECKMARK", new UnityEngine.Rect(1930,911,60,50));
            // Both POI_RUIN2_ entries are 38 units tall, far shorter than the other points of
            // interest.
            hashtable.Add(@"POI_RUIN2_NORMAL", new UnityEngine.Rect(1687,915,73,38));
            hashtable.Add(@"POI_RUIN2_SELECTED", new UnityEngine.Rect(1197,925,71,38));
            // The third band starts at x 2049. IDS_SCROLL_UP sits directly under IDS_SCROLL_DOWN
            // at y 309 = 247 + 61 + 1, and both are 556 wide.
            hashtable.Add(@"IDS_STATS_RIBBON", new UnityEngine.Rect(2049,1,554,116));
            hashtable.Add(@"IDS_SPELL_SELECTION", new UnityEngine.Rect(2049,118,477,128));
            hashtable.Add(@"IDS_SCROLL_DOWN", new UnityEngine.Rect(2049,247,556,61));
            hashtable.Add(@"IDS_SCROLL_UP", new UnityEngine.Rect(2049,309,556,61));
            // IDS_DIVIDER is a 401 by 17 strip on the top row. The icon row below starts at y 19 =
            // 1 + 17 + 1.
            hashtable.Add(@"IDS_DIVIDER", new UnityEngine.Rect(2604,1,401,17));
            // All six IDS icon and ribbon entries are 54 by 102 and step 55 in their row (x 2604,
            // 2659, 2714, 2769, 2824). The spells-selected icon sits instead at x 3006, to the
            // right of the divider, on the top row.
            hashtable.Add(@"IDS_ICON_SPELLS_SELECTED", new UnityEngine.Rect(3006,1,54,102));
            hashtable.Add(@"IDS_ICON_SPELLS_UNSELECTED", new UnityEngine.Rect(2604,19,54,102));
            hashtable.Add(@"IDS_ICON_UNIT_SELECTED", new UnityEngine.Rect(2659,19,54,102));
            hashtable.Add(@"IDS_ICON_UNIT_UNSELECTED", new UnityEngine.Rect(2714,19,54,102));
            hashtable.Add(@"IDS_RIBBON_SELECTED", new UnityEngine.Rect(2769,19,54,102));
            hashtable.Add(@"IDS_RIBBON_UNSELECTED", new UnityEngine.Rect(2824,19,54,102));
            // The last region starts at x 3073 with the 304 by 61 nameplate.
            hashtable.Add(@"DIALOG_NAMEPLATE", new UnityEngine.Rect(3073,1,304,61));
            // PORTRAIT_BACKGROUND has the same 108 by 108 size as the PORTRAIT_ entries in the
            // first band.
            hashtable.Add(@"PORTRAIT_BACKGROUND", new UnityEngine.Rect(3378,1,108,108));
            // Base and frame tiles are 60 by 60 and step 61 (x 3487, 3548, 3609, 3670, ...) along
            // y 1, with a second row at y 62 = 1 + 60 + 1.
            hashtable.Add(@"BASE_HERO_BLUE_NORMAL", new UnityEngine.Rect(3487,1,60,60));
            hashtable.Add(@"BASE_HERO_RED_NORMAL", new UnityEngine.Rect(3548,1,60,60));
            hashtable.Add(@"BASE_UNIT_BLUE_NORMAL", new UnityEngine.Rect(3609,1,60,60));
            hashtable.Add(@"BASE_UNIT_RED_NORMAL", new UnityEngine.Rect(3670,1,60,60));
            // FRAME_ has five terrain variants, including GRAY. SQUARE_ has only four, with no
            // GRAY, and TARGET_CIRCLE_SUPPORT takes the fifth slot of that row at x 3731.
            hashtable.Add(@"FRAME_CLEAR", new UnityEngine.Rect(3731,1,60,60));
            hashtable.Add(@"FRAME_FOREST", new UnityEngine.Rect(3792,1,60,60));
            hashtable.Add(@"FRAME_GRAY", new UnityEngine.Rect(3853,1,60,60));
            hashtable.Add(@"FRAME_ROUGH", new UnityEngine.Rect(3914,1,60,60));
            hashtable.Add(@"FRAME_SWAMP", new UnityEngine.Rect(3975,1,60,60));
            hashtable.Add(@"SQUARE_CLEAR", new UnityEngine.Rect(3487,62,60,60));
            hashtable.Add(@"SQUARE_FOREST", new UnityEngine.Rect(3548,62,60,60));
            hashtable.Add(@"SQUARE_ROUGH", new UnityEngine.Rect(3609,62,60,60));
            hashtable.Add(@"SQUARE_SWAMP", new UnityEngine.Rect(3670,62,60,60));
            hashtable.Add(@"TARGET_CIRCLE_SUPPORT", new UnityEngine.Rect(3731,62,60,60));
            // TEXT_BOX has the rightmost edge of any entry, 4076 = 4036 + 40, just past
            // FRAME_SWAMP, which ends at 4035.
            hashtable.Add(@"TEXT_BOX", new UnityEngine.Rect(4036,1,40,82));
            // TOKEN_SHADOW (64 by 40) sits in the second tile row at y 62, under FRAME_FOREST. Its
            // extra 4 units of width reach to x 3856, past that tile's right edge.
            hashtable.Add(@"TOKEN_SHADOW", new UnityEngine.Rect(3792,62,64,40));
    }
}
