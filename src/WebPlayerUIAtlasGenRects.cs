/// <summary>
/// Fills the inherited hashtable field with a fixed set of upper-case string names, each mapped to
/// a UnityEngine.Rect given as x, y, width and height in one shared coordinate space. The
/// parameterless constructor does all the work, so the table is complete as soon as an instance
/// exists, and nothing is computed at run time. Neighbouring rectangles are packed with a one-unit
/// gap between them. The rectangles fall into four bands by x: 1 to 1022, 1025 to 2045, 2049 to
/// 3060 and 3073 to 4076. The Add calls are not in positional order, so reading a region's position
/// means finding its own line rather than following the list.
/// </summary>
public class WebPlayerUIAtlasGenRects : GeneratedSpriteAtlas {
    /// <summary>
    /// Runs every Add in a straight line with no branching, so every instance gets the same
    /// entries. It relies on the inherited hashtable field being non-null when this body starts; in
    /// C# the base class's field initializers and constructor run before it.
    /// </summary>
    public WebPlayerUIAtlasGenRects () {
            // Packing starts at (1, 1), not (0, 0). BANNER covers x 1 through 559 (1 + 559 = 560
            // is the first unit past it), and the next region starts at 561, leaving the one-unit
            // gap used throughout.
            hashtable.Add("BANNER", new UnityEngine.Rect(1f, 1f, 559f, 129f));
            // The three context buttons share a 180 by 90 size. HIGHLIGHT starts at 561 + 180 + 1
            // = 742, and NORMAL sits under DEEMPHASIZED at y 1 + 90 + 1 = 92.
            hashtable.Add("BUTTON_CONTEXT_DEEMPHASIZED", new UnityEngine.Rect(561f, 1f, 180f, 90f));
            hashtable.Add("BUTTON_CONTEXT_HIGHLIGHT", new UnityEngine.Rect(742f, 1f, 180f, 90f));
            hashtable.Add("BUTTON_CONTEXT_NORMAL", new UnityEngine.Rect(561f, 92f, 180f, 90f));
            // The two rings are 117 square, so RING_UNIT starts at 742 + 117 + 1 = 860 on the same
            // y of 92.
            hashtable.Add("PORTRAIT_RING_HERO", new UnityEngine.Rect(742f, 92f, 117f, 117f));
            hashtable.Add("PORTRAIT_RING_UNIT", new UnityEngine.Rect(860f, 92f, 117f, 117f));
            // Portraits are all 108 square and step by 109 in x (1, 110, 219, 328, 437). This
            // row's y of 131 is one past BANNER's bottom edge (1 + 129 + 1).
            hashtable.Add("PORTRAIT_ALCHEMIST", new UnityEngine.Rect(1f, 131f, 108f, 108f));
            hashtable.Add("PORTRAIT_BOG_BEAST", new UnityEngine.Rect(110f, 131f, 108f, 108f));
            hashtable.Add("PORTRAIT_CHAOS_SPAWN", new UnityEngine.Rect(219f, 131f, 108f, 108f));
            hashtable.Add("PORTRAIT_DRAGON1", new UnityEngine.Rect(328f, 131f, 108f, 108f));
            hashtable.Add("PORTRAIT_DRAGON2", new UnityEngine.Rect(437f, 131f, 108f, 108f));
            // This portrait drops to y 183 because its x span of 546 to 653 overlaps
            // BUTTON_CONTEXT_NORMAL, which starts at x 561 and runs down to y 92 + 90 = 182.
            hashtable.Add("PORTRAIT_GORGON_ELDER", new UnityEngine.Rect(546f, 183f, 108f, 108f));
            // Its x span of 655 to 762 overlaps PORTRAIT_RING_HERO, which ends at y 92 + 117 =
            // 209, so it starts at 210. LOLA is held to 210 the same way by PORTRAIT_RING_UNIT.
            hashtable.Add("PORTRAIT_HUNTER", new UnityEngine.Rect(655f, 210f, 108f, 108f));
            hashtable.Add("PORTRAIT_LICH", new UnityEngine.Rect(764f, 210f, 108f, 108f));
            hashtable.Add("PORTRAIT_LOLA", new UnityEngine.Rect(873f, 210f, 108f, 108f));
            // The second portrait row starts at y 131 + 108 + 1 = 240 and restarts the 109-unit x
            // step at 1.
            hashtable.Add("PORTRAIT_MAGE", new UnityEngine.Rect(1f, 240f, 108f, 108f));
            hashtable.Add("PORTRAIT_MINOTAUR", new UnityEngine.Rect(110f, 240f, 108f, 108f));
            hashtable.Add("PORTRAIT_MINOWIFE", new UnityEngine.Rect(219f, 240f, 108f, 108f));
            hashtable.Add("PORTRAIT_PALADIN", new UnityEngine.Rect(328f, 240f, 108f, 108f));
            hashtable.Add("PORTRAIT_ROGUE", new UnityEngine.Rect(437f, 240f, 108f, 108f));
            hashtable.Add("PORTRAIT_VILLAGERS", new UnityEngine.Rect(546f, 292f, 108f, 108f));
            hashtable.Add("PORTRAIT_WISE_OLD_MAN", new UnityEngine.Rect(655f, 319f, 108f, 108f));
            hashtable.Add("PORTRAIT_WRAITH_LORD", new UnityEngine.Rect(764f, 319f, 108f, 108f));
            // The overlay has the same 90 by 111 size as every SPELL_ entry. Its y of 319 is one
            // past PORTRAIT_LOLA's bottom edge (210 + 108 = 318), directly above it at x 873.
            hashtable.Add("CARD_COOLDOWN_OVERLAY", new UnityEngine.Rect(873f, 319f, 90f, 111f));
            // Spell cards step by 91 in x (1, 92, 183, 274, 365), and rows that start at x 1 step
            // by 112 in y: 349 + 111 + 1 = 461, then 573.
            hashtable.Add("SPELL_AUGMENTATION", new UnityEngine.Rect(1f, 349f, 90f, 111f));
            hashtable.Add("SPELL_BACKSTAB", new UnityEngine.Rect(92f, 349f, 90f, 111f));
            hashtable.Add("SPELL_BLESSED_BLESSING", new UnityEngine.Rect(183f, 349f, 90f, 111f));
            hashtable.Add("SPELL_CHAOS", new UnityEngine.Rect(274f, 349f, 90f, 111f));
            hashtable.Add("SPELL_CHILL", new UnityEngine.Rect(365f, 349f, 90f, 111f));
            hashtable.Add("SPELL_CRIPPLING_RAY", new UnityEngine.Rect(456f, 401f, 90f, 111f));
            hashtable.Add("SPELL_DRAGON_FEAR", new UnityEngine.Rect(547f, 401f, 90f, 111f));
            // This card is pushed to y 428 because PORTRAIT_WISE_OLD_MAN, spanning x 655 to 762,
            // ends at 319 + 108 = 427.
            hashtable.Add("SPELL_ENCHANTMENT", new UnityEngine.Rect(638f, 428f, 90f, 111f));
            hashtable.Add("SPELL_FIERY_BREATH", new UnityEngine.Rect(729f, 428f, 90f, 111f));
            // FRENZY's x span of 820 to 909 overlaps CARD_COOLDOWN_OVERLAY, which ends at y 319 +
            // 111 = 430, so it starts at 431, and ICE_STORM shares that y.
            hashtable.Add("SPELL_FRENZY", new UnityEngine.Rect(820f, 431f, 90f, 111f));
            hashtable.Add("SPELL_ICE_STORM", new UnityEngine.Rect(911f, 431f, 90f, 111f));
            hashtable.Add("SPELL_LIFE_TAP", new UnityEngine.Rect(1f, 461f, 90f, 111f));
            hashtable.Add("SPELL_LIGHTNING", new UnityEngine.Rect(92f, 461f, 90f, 111f));
            hashtable.Add("SPELL_MAGICAL_BOOST", new UnityEngine.Rect(183f, 461f, 90f, 111f));
            hashtable.Add("SPELL_MAGICAL_WARD", new UnityEngine.Rect(274f, 461f, 90f, 111f));
            hashtable.Add("SPELL_MOTIVATIONAL_SPEECH", new UnityEngine.Rect(365f, 461f, 90f, 111f));
            hashtable.Add("SPELL_PETRIFYING_GAZE", new UnityEngine.Rect(456f, 513f, 90f, 111f));
            hashtable.Add("SPELL_PHYSICAL_BOOST", new UnityEngine.Rect(547f, 513f, 90f, 111f));
            hashtable.Add("SPELL_SHIELD", new UnityEngine.Rect(638f, 540f, 90f, 111f));
            hashtable.Add("SPELL_SNEAKINESS", new UnityEngine.Rect(729f, 540f, 90f, 111f));
            hashtable.Add("SPELL_SUPPORT_CATAPULT", new UnityEngine.Rect(820f, 543f, 90f, 111f));
            hashtable.Add("SPELL_SUPPORT_TOWER", new UnityEngine.Rect(911f, 543f, 90f, 111f));
            hashtable.Add("SPELL_TRAMPLE", new UnityEngine.Rect(1f, 573f, 90f, 111f));
            hashtable.Add("SPELL_WEAKEN", new UnityEngine.Rect(92f, 573f, 90f, 111f));
            hashtable.Add("SPELL_WRITHING_TENTACLES", new UnityEngine.Rect(183f, 573f, 90f, 111f));
            // Idols and seals are 84 by 105 and step by 85. IDOL_ATTACK continues the row at 183 +
            // 90 + 1 = 274, right after SPELL_WRITHING_TENTACLES.
            hashtable.Add("IDOL_ATTACK", new UnityEngine.Rect(274f, 573f, 84f, 105f));
            hashtable.Add("IDOL_DEFENSE", new UnityEngine.Rect(359f, 573f, 84f, 105f));
            hashtable.Add("IDOL_MOVEMENT", new UnityEngine.Rect(444f, 625f, 84f, 105f));
            hashtable.Add("SEAL_DECAY", new UnityEngine.Rect(529f, 625f, 84f, 105f));
            hashtable.Add("SEAL_HIGHBORN", new UnityEngine.Rect(614f, 652f, 84f, 105f));
            hashtable.Add("TOKEN_BOAT", new UnityEngine.Rect(699f, 652f, 79f, 111f));
            hashtable.Add("EFFECT_HOLY_LIGHT", new UnityEngine.Rect(779f, 655f, 60f, 134f));
            // Although listed after entries at y 655, BUTTON_PAUSE sits on the top row at (923,
            // 1), one past HIGHLIGHT's right edge (742 + 180 = 922).
            hashtable.Add("BUTTON_PAUSE", new UnityEngine.Rect(923f, 1f, 84f, 84f));
            hashtable.Add("EFFECT_RADIANT_GLOW", new UnityEngine.Rect(840f, 655f, 75f, 75f));
            hashtable.Add("EFFECT_RING", new UnityEngine.Rect(916f, 655f, 75f, 75f));
            // WALL_TOP sits under IDOL_ATTACK at y 573 + 105 + 1 = 679, and at 167 wide it also
            // runs under IDOL_DEFENSE.
            hashtable.Add("WALL_TOP", new UnityEngine.Rect(274f, 679f, 167f, 28f));
            // The small pieces that follow fill gaps left at the right edge of the first band.
            // BUTTON_HELP ends at 978 + 44 = 1022, the band's largest right edge.
            hashtable.Add("DEBUFF_FRAME", new UnityEngine.Rect(964f, 319f, 49f, 59f));
            hashtable.Add("BUTTON_HELP", new UnityEngine.Rect(978f, 86f, 44f, 44f));
            hashtable.Add("BUTTON_UNIT_NEXT", new UnityEngine.Rect(978f, 131f, 41f, 41f));
            hashtable.Add("BUTTON_UNIT_PREVIOUS", new UnityEngine.Rect(456f, 349f, 41f, 41f));
            hashtable.Add("X_CLOSE_BUTTON", new UnityEngine.Rect(498f, 349f, 41f, 41f));
            // Digits and signs are each 26 by 33 but spread over several spots. NUMBER_0 through
            // NUMBER_3 stack at a 34-unit step (173, 207, 241, 275), with NUMBER_0 at x 978 and
            // the rest at 982, so each glyph must be looked up by its own key, not by offsetting
            // from NUMBER_0.
            hashtable.Add("NUMBER_0", new UnityEngine.Rect(978f, 173f, 26f, 33f));
            hashtable.Add("NUMBER_1", new UnityEngine.Rect(982f, 207f, 26f, 33f));
            hashtable.Add("NUMBER_2", new UnityEngine.Rect(982f, 241f, 26f, 33f));
            hashtable.Add("NUMBER_3", new UnityEngine.Rect(982f, 275f, 26f, 33f));
            hashtable.Add("NUMBER_4", new UnityEngine.Rect(964f, 379f, 26f, 33f));
            hashtable.Add("NUMBER_5", new UnityEngine.Rect(991f, 379f, 26f, 33f));
            hashtable.Add("NUMBER_6", new UnityEngine.Rect(992f, 655f, 26f, 33f));
            // NUMBER_7 through NUMBER_PLUS share y 685, one past the last spell row (573 + 111 +
            // 1), and step by 27 in x: 1, 28, 55, 82, 109.
            hashtable.Add("NUMBER_7", new UnityEngine.Rect(1f, 685f, 26f, 33f));
            hashtable.Add("NUMBER_8", new UnityEngine.Rect(28f, 685f, 26f, 33f));
            hashtable.Add("NUMBER_9", new UnityEngine.Rect(55f, 685f, 26f, 33f));
            hashtable.Add("NUMBER_MINUS", new UnityEngine.Rect(82f, 685f, 26f, 33f));
            hashtable.Add("NUMBER_PLUS", new UnityEngine.Rect(109f, 685f, 26f, 33f));
            // The second band starts at x 1025, past BUTTON_HELP's right edge of 1022. Tokens here
            // vary in size, so the top row steps by each width plus one: 1025 + 84 + 1 = 1110,
            // then 1195, 1280, 1362.
            hashtable.Add("TOKEN_CRYSTAL_RED", new UnityEngine.Rect(1025f, 1f, 84f, 125f));
            hashtable.Add("TOKEN_CRYSTAL_SELECTED", new UnityEngine.Rect(1110f, 1f, 84f, 125f));
            hashtable.Add("TOKEN_GORGON_SELECTED", new UnityEngine.Rect(1195f, 1f, 84f, 122f));
            hashtable.Add("TOKEN_FLYER_SELECTED", new UnityEngine.Rect(1280f, 1f, 81f, 118f));
            hashtable.Add("TOKEN_DRAGON_SELECTED", new UnityEngine.Rect(1362f, 1f, 84f, 113f));
            hashtable.Add("TOKEN_CHAOS_SPAWN_SELECTED", new UnityEngine.Rect(1447f, 1f, 84f, 112f));
            // A token's NORMAL and SELECTED entries need not match in size or position.
            // PALADIN_NORMAL is 84 by 112 while PALADIN_SELECTED is 66 by 123, so a caller
            // swapping one key for the other gets a different rectangle size.
            hashtable.Add("TOKEN_PALADIN_NORMAL", new UnityEngine.Rect(1532f, 1f, 84f, 112f));
            hashtable.Add("TOKEN_WORM_NORMAL", new UnityEngine.Rect(1617f, 1f, 84f, 112f));
            hashtable.Add("TOKEN_LOLA_SELECTED", new UnityEngine.Rect(1702f, 1f, 78f, 120f));
            hashtable.Add("TOKEN_WORM_SELECTED", new UnityEngine.Rect(1781f, 1f, 80f, 117f));
            hashtable.Add("TOKEN_GORGON_ELDER_SELECTED", new UnityEngine.Rect(1862f, 1f, 78f, 118f));
            hashtable.Add("TOKEN_CATAPULT_NORMAL", new UnityEngine.Rect(1941f, 1f, 84f, 108f));
            // Stacked directly under TOKEN_CATAPULT_NORMAL at the same x: 1 + 108 + 1 = 110.
            hashtable.Add("TOKEN_WRAITH_LORD_NORMAL", new UnityEngine.Rect(1941f, 110f, 84f, 108f));
            hashtable.Add("TOKEN_CATAPULT_SELECTED", new UnityEngine.Rect(1447f, 114f, 78f, 116f));
            hashtable.Add("TOKEN_WRAITH_LORD_SELECTED", new UnityEngine.Rect(1526f, 114f, 76f, 119f));
            hashtable.Add("TOKEN_GORGON_NORMAL", new UnityEngine.Rect(1603f, 114f, 84f, 107f));
            hashtable.Add("POI_TOWER_BLUE", new UnityEngine.Rect(1362f, 115f, 73f, 122f));
            hashtable.Add("POI_TOWER_NORMAL", new UnityEngine.Rect(1781f, 119f, 73f, 122f));
            hashtable.Add("POI_TOWER_RED", new UnityEngine.Rect(1280f, 120f, 73f, 122f));
            hashtable.Add("TOKEN_LITCH_SELECTED", new UnityEngine.Rect(1855f, 120f, 73f, 122f));
            hashtable.Add("TOKEN_HUNTER_SELECTED", new UnityEngine.Rect(1688f, 122f, 76f, 116f));
            hashtable.Add("TOKEN_KNIGHT_SELECTED", new UnityEngine.Rect(1195f, 124f, 81f, 108f));
            hashtable.Add("TOKEN_FLYER_NORMAL", new UnityEngine.Rect(1025f, 127f, 84f, 104f));
            hashtable.Add("TOKEN_MINOTAUR_SELECTED", new UnityEngine.Rect(1110f, 127f, 73f, 119f));
            hashtable.Add("TOKEN_TESLA_NORMAL", new UnityEngine.Rect(1929f, 219f, 73f, 119f));
            hashtable.Add("TOKEN_BOG_BEAST_SELECTED", new UnityEngine.Rect(1603f, 222f, 80f, 108f));
            hashtable.Add("TOKEN_WIZARD_SELECTED", new UnityEngine.Rect(1436f, 231f, 77f, 111f));
            hashtable.Add("TOKEN_CHAOS_SPAWN_NORMAL", new UnityEngine.Rect(1025f, 232f, 84f, 101f));
            hashtable.Add("TOKEN_WRAITH_NORMAL", new UnityEngine.Rect(1184f, 233f, 84f, 101f));
            hashtable.Add("TOKEN_MILITIA_SELECTED", new UnityEngine.Rect(1514f, 234f, 77f, 109f));
            hashtable.Add("TOKEN_WAR_MACHINE_SELECTED", new UnityEngine.Rect(1354f, 238f, 71f, 118f));
            hashtable.Add("TOKEN_KNIGHT_NORMAL", new UnityEngine.Rect(1684f, 239f, 80f, 103f));
            hashtable.Add("TOKEN_DRAGON_NORMAL", new UnityEngine.Rect(1765f, 242f, 84f, 98f));
            hashtable.Add("TOKEN_DWARF_SELECTED", new UnityEngine.Rect(1269f, 243f, 79f, 104f));
            hashtable.Add("TOKEN_LITCH_NORMAL", new UnityEngine.Rect(1850f, 243f, 72f, 114f));
            hashtable.Add("TOKEN_DWARF_NORMAL", new UnityEngine.Rect(1592f, 331f, 84f, 97f));
            hashtable.Add("TOKEN_PALADIN_SELECTED", new UnityEngine.Rect(1110f, 247f, 66f, 123f));
            // POI_CRYSTAL_NORMAL starts at y 335 because TOKEN_WRAITH_NORMAL, spanning x 1184 to
            // 1267, ends at 233 + 101 = 334.
            hashtable.Add("POI_CRYSTAL_NORMAL", new UnityEngine.Rect(1177f, 335f, 90f, 90f));
            hashtable.Add("POI_CRYSTAL_SELECTED", new UnityEngine.Rect(1923f, 339f, 90f, 90f));
            hashtable.Add("TOKEN_WAR_MACHINE_NORMAL", new UnityEngine.Rect(1025f, 334f, 70f, 115f));
            hashtable.Add("TOKEN_HUNTER_NORMAL", new UnityEngine.Rect(1765f, 341f, 73f, 110f));
            hashtable.Add("TOKEN_SKELETON_MAGE_SELECTED", new UnityEngine.Rect(1426f, 343f, 69f, 116f));
            hashtable.Add("TOKEN_TESLA_SELECTED", new UnityEngine.Rect(1677f, 343f, 65f, 123f));
            hashtable.Add("TOKEN_GORGON_ELDER_NORMAL", new UnityEngine.Rect(1496f, 344f, 75f, 106f));
            hashtable.Add("TOKEN_ROGUE_SELECTED", new UnityEngine.Rect(1268f, 348f, 68f, 115f));
            hashtable.Add("TOKEN_WIZARD_NORMAL", new UnityEngine.Rect(1337f, 357f, 73f, 107f));
            hashtable.Add("TOKEN_SKELETON_MAGE_NORMAL", new UnityEngine.Rect(1839f, 358f, 68f, 114f));
            hashtable.Add("TOKEN_MINOTAUR_NORMAL", new UnityEngine.Rect(1096f, 371f, 71f, 109f));
            hashtable.Add("TOKEN_MONK_SELECTED", new UnityEngine.Rect(1168f, 426f, 66f, 117f));
            hashtable.Add("TOKEN_MONK_NORMAL", new UnityEngine.Rect(1572f, 429f, 69f, 111f));
            hashtable.Add("TOKEN_BOG_BEAST_NORMAL", new UnityEngine.Rect(1908f, 430f, 75f, 101f));
            hashtable.Add("TOKEN_MAGE_SELECTED", new UnityEngine.Rect(1984f, 430f, 61f, 124f));
            hashtable.Add("TOKEN_MINOWIFE_SELECTED", new UnityEngine.Rect(1025f, 450f, 66f, 114f));
            hashtable.Add("TOKEN_LOLA_NORMAL", new UnityEngine.Rect(1743f, 452f, 79f, 94f));
            hashtable.Add("TOKEN_MILITIA_NORMAL", new UnityEngine.Rect(1496f, 451f, 75f, 99f));
            hashtable.Add("POI_CASTLEHIGHBORN_BLUE", new UnityEngine.Rect(1235f, 464f, 87f, 85f));
            hashtable.Add("POI_CASTLEHIGHBORN_NORMAL", new UnityEngine.Rect(1323f, 465f, 87f, 85f));
            hashtable.Add("POI_CASTLEHIGHBORN_RED", new UnityEngine.Rect(1642f, 467f, 87f, 85f));
            hashtable.Add("POI_NEST_RED", new UnityEngine.Rect(1823f, 532f, 90f, 82f));
            hashtable.Add("TOKEN_ALCHEMIST_SELECTED", new UnityEngine.Rect(1411f, 460f, 63f, 117f));
            hashtable.Add("TOKEN_WRAITH_SELECTED", new UnityEngine.Rect(1092f, 481f, 67f, 110f));
            hashtable.Add("POI_FACTORY_BLUE", new UnityEngine.Rect(1730f, 547f, 85f, 85f));
            hashtable.Add("POI_FACTORY_NORMAL", new UnityEngine.Rect(1160f, 550f, 85f, 85f));
            hashtable.Add("POI_FACTORY_RED", new UnityEngine.Rect(1246f, 551f, 85f, 85f));
            hashtable.Add("POI_PORT_NORMAL", new UnityEngine.Rect(1475f, 551f, 83f, 87f));
            hashtable.Add("POI_CASTLEDECAY_BLUE", new UnityEngine.Rect(1559f, 553f, 84f, 85f));
            hashtable.Add("POI_CASTLEDECAY_NORMAL", new UnityEngine.Rect(1644f, 553f, 84f, 85f));
            hashtable.Add("POI_CASTLEDECAY_RED", new UnityEngine.Rect(1914f, 555f, 84f, 85f));
            hashtable.Add("POI_TOWN_BLUE", new UnityEngine.Rect(1332f, 578f, 83f, 85f));
            hashtable.Add("POI_TOWN_RED", new UnityEngine.Rect(1025f, 592f, 83f, 85f));
            hashtable.Add("POI_TOWN_NORMAL", new UnityEngine.Rect(1816f, 615f, 82f, 86f));
            hashtable.Add("TOKEN_DRAKE_SELECTED", new UnityEngine.Rect(1729f, 633f, 61f, 115f));
            hashtable.Add("TOKEN_IMP_SELECTED", new UnityEngine.Rect(1109f, 636f, 63f, 111f));
            hashtable.Add("POI_FACTORY_SELECTED", new UnityEngine.Rect(1173f, 637f, 80f, 87f));
            hashtable.Add("TOKEN_SORCERER_SELECTED", new UnityEngine.Rect(1254f, 637f, 62f, 112f));
            hashtable.Add("TOKEN_ARCHER_SELECTED", new UnityEngine.Rect(1416f, 639f, 63f, 110f));
            hashtable.Add("TOKEN_SKELETON_SELECTED", new UnityEngine.Rect(1480f, 639f, 62f, 111f));
            hashtable.Add("POI_KEEP_BLUE", new UnityEngine.Rect(1543f, 639f, 80f, 85f));
            hashtable.Add("POI_KEEP_NORMAL", new UnityEngine.Rect(1624f, 639f, 80f, 85f));
            hashtable.Add("POI_KEEP_RED", new UnityEngine.Rect(1899f, 641f, 80f, 85f));
            hashtable.Add("POI_MONASTERY_BLUE", new UnityEngine.Rect(1317f, 664f, 80f, 85f));
            hashtable.Add("POI_MONASTERY_NORMAL", new UnityEngine.Rect(1025f, 678f, 80f, 85f));
            hashtable.Add("POI_MONASTERY_RED", new UnityEngine.Rect(1791f, 702f, 80f, 85f));
            hashtable.Add("POI_PORTAL_NORMAL", new UnityEngine.Rect(1173f, 725f, 78f, 87f));
            hashtable.Add("POI_PORT_SELECTED", new UnityEngine.Rect(1543f, 725f, 77f, 87f));
            hashtable.Add("POI_BLOCKER_NORMAL", new UnityEngine.Rect(1621f, 725f, 90f, 74f));
            hashtable.Add("TOKEN_HORROR_SELECTED", new UnityEngine.Rect(1872f, 727f, 81f, 82f));
            hashtable.Add("POI_CASTLEHIGHBORN_SELECTED", new UnityEngine.Rect(1954f, 727f, 83f, 80f));
            hashtable.Add("POI_TOWN_SELECTED", new UnityEngine.Rect(1252f, 750f, 79f, 83f));
            hashtable.Add("POI_TOWER_SELECTED", new UnityEngine.Rect(1106f, 748f, 56f, 117f));
            hashtable.Add("POI_KEEP_SELECTED", new UnityEngine.Rect(1712f, 749f, 77f, 84f));
            hashtable.Add("TOKEN_ROGUE_NORMAL", new UnityEngine.Rect(1332f, 750f, 60f, 105f));
            hashtable.Add("POI_CASTLEDECAY_SELECTED", new UnityEngine.Rect(1393f, 750f, 79f, 79f));
            hashtable.Add("TOKEN_ARCHER_NORMAL", new UnityEngine.Rect(1473f, 751f, 61f, 102f));
            hashtable.Add("TOKEN_SORCERER_NORMAL", new UnityEngine.Rect(1025f, 764f, 58f, 105f));
            hashtable.Add("TOKEN_SKELETON_NORMAL", new UnityEngine.Rect(1790f, 788f, 60f, 101f));
            hashtable.Add("TOKEN_HORROR_NORMAL", new UnityEngine.Rect(1621f, 800f, 84f, 72f));
            hashtable.Add("TOKEN_IMP_NORMAL", new UnityEngine.Rect(1954f, 808f, 59f, 102f));
            hashtable.Add("POI_MONOLITH_NORMAL", new UnityEngine.Rect(1851f, 810f, 74f, 81f));
            hashtable.Add("POI_RUIN1_NORMAL", new UnityEngine.Rect(1163f, 813f, 72f, 83f));
            hashtable.Add("POI_MONOLITH_BLUE", new UnityEngine.Rect(1535f, 813f, 74f, 80f));
            hashtable.Add("POI_MONOLITH_RED", new UnityEngine.Rect(1393f, 830f, 74f, 80f));
            hashtable.Add("TOKEN_MINOWIFE_NORMAL", new UnityEngine.Rect(1236f, 834f, 65f, 90f));
            hashtable.Add("POI_MONASTERY_SELECTED", new UnityEngine.Rect(1706f, 834f, 73f, 80f));
            hashtable.Add("TOKEN_MAGE_NORMAL", new UnityEngine.Rect(1468f, 854f, 48f, 118f));
            hashtable.Add("POI_PORTAL_SELECTED", new UnityEngine.Rect(1302f, 856f, 64f, 87f));
            hashtable.Add("TOKEN_ALCHEMIST_NORMAL", new UnityEngine.Rect(1084f, 866f, 51f, 107f));
            hashtable.Add("POI_NEST_BLUE", new UnityEngine.Rect(1610f, 873f, 76f, 71f));
            hashtable.Add("POI_NEST_NORMAL", new UnityEngine.Rect(1780f, 892f, 77f, 67f));
            hashtable.Add("POI_NEST_SELECTED", new UnityEngine.Rect(1858f, 892f, 71f, 69f));
            hashtable.Add("POI_MONOLITH_SELECTED", new UnityEngine.Rect(1980f, 641f, 62f, 79f));
            hashtable.Add("POI_BLOCKER_SELECTED", new UnityEngine.Rect(1823f, 473f, 81f, 57f));
            hashtable.Add("TOKEN_DRAKE_NORMAL", new UnityEngine.Rect(1025f, 870f, 45f, 97f));
            hashtable.Add("TARGET_CIRCLE_FRIENDLY", new UnityEngine.Rect(1517f, 894f, 60f, 60f));
            hashtable.Add("TARGET_CIRCLE_OPPONENT", new UnityEngine.Rect(1136f, 897f, 60f, 60f));
            hashtable.Add("POI_RUIN1_SELECTED", new UnityEngine.Rect(1367f, 911f, 69f, 51f));
            hashtable.Add("CHECKMARK", new UnityEngine.Rect(1930f, 911f, 60f, 50f));
            hashtable.Add("POI_RUIN2_NORMAL", new UnityEngine.Rect(1687f, 915f, 73f, 38f));
            hashtable.Add("POI_RUIN2_SELECTED", new UnityEngine.Rect(1197f, 925f, 71f, 38f));
            // The third band starts at x 2049. Earlier entries reach at most x 2045
            // (TOKEN_MAGE_SELECTED, 1984 + 61). The first four IDS_ regions stack at x 2049: 1 +
            // 116 + 1 = 118, 118 + 128 + 1 = 247, 247 + 61 + 1 = 309.
            hashtable.Add("IDS_STATS_RIBBON", new UnityEngine.Rect(2049f, 1f, 554f, 116f));
            hashtable.Add("IDS_SPELL_SELECTION", new UnityEngine.Rect(2049f, 118f, 477f, 128f));
            hashtable.Add("IDS_SCROLL_DOWN", new UnityEngine.Rect(2049f, 247f, 556f, 61f));
            hashtable.Add("IDS_SCROLL_UP", new UnityEngine.Rect(2049f, 309f, 556f, 61f));
            // The divider starts one past IDS_STATS_RIBBON's right edge (2049 + 554 + 1 = 2604),
            // and the 54 by 102 icons below it start at y 1 + 17 + 1 = 19 and step by 55 in x.
            hashtable.Add("IDS_DIVIDER", new UnityEngine.Rect(2604f, 1f, 401f, 17f));
            // This icon sits on the top row at 2604 + 401 + 1 = 3006, right of the divider, not in
            // the row of the other icons.
            hashtable.Add("IDS_ICON_SPELLS_SELECTED", new UnityEngine.Rect(3006f, 1f, 54f, 102f));
            hashtable.Add("IDS_ICON_SPELLS_UNSELECTED", new UnityEngine.Rect(2604f, 19f, 54f, 102f));
            hashtable.Add("IDS_ICON_UNIT_SELECTED", new UnityEngine.Rect(2659f, 19f, 54f, 102f));
            hashtable.Add("IDS_ICON_UNIT_UNSELECTED", new UnityEngine.Rect(2714f, 19f, 54f, 102f));
            hashtable.Add("IDS_RIBBON_SELECTED", new UnityEngine.Rect(2769f, 19f, 54f, 102f));
            hashtable.Add("IDS_RIBBON_UNSELECTED", new UnityEngine.Rect(2824f, 19f, 54f, 102f));
            // The fourth band starts at x 3073. The third band's largest right edge is 3006 + 54 =
            // 3060.
            hashtable.Add("DIALOG_NAMEPLATE", new UnityEngine.Rect(3073f, 1f, 304f, 61f));
            hashtable.Add("PORTRAIT_BACKGROUND", new UnityEngine.Rect(3378f, 1f, 108f, 108f));
            // The 60 by 60 tiles step by 61 in x from 3487, one past PORTRAIT_BACKGROUND (3378 +
            // 108 + 1), through 3975 on this row.
            hashtable.Add("BASE_HERO_BLUE_NORMAL", new UnityEngine.Rect(3487f, 1f, 60f, 60f));
            hashtable.Add("BASE_HERO_RED_NORMAL", new UnityEngine.Rect(3548f, 1f, 60f, 60f));
            hashtable.Add("BASE_UNIT_BLUE_NORMAL", new UnityEngine.Rect(3609f, 1f, 60f, 60f));
            hashtable.Add("BASE_UNIT_RED_NORMAL", new UnityEngine.Rect(3670f, 1f, 60f, 60f));
            hashtable.Add("FRAME_CLEAR", new UnityEngine.Rect(3731f, 1f, 60f, 60f));
            hashtable.Add("FRAME_FOREST", new UnityEngine.Rect(3792f, 1f, 60f, 60f));
            hashtable.Add("FRAME_GRAY", new UnityEngine.Rect(3853f, 1f, 60f, 60f));
            hashtable.Add("FRAME_ROUGH", new UnityEngine.Rect(3914f, 1f, 60f, 60f));
            hashtable.Add("FRAME_SWAMP", new UnityEngine.Rect(3975f, 1f, 60f, 60f));
            // The SQUARE_ row starts at y 1 + 60 + 1 = 62. It has four keys, and unlike the FRAME_
            // row it has no gray entry, so a lookup of SQUARE_GRAY finds nothing here.
            hashtable.Add("SQUARE_CLEAR", new UnityEngine.Rect(3487f, 62f, 60f, 60f));
            hashtable.Add("SQUARE_FOREST", new UnityEngine.Rect(3548f, 62f, 60f, 60f));
            hashtable.Add("SQUARE_ROUGH", new UnityEngine.Rect(3609f, 62f, 60f, 60f));
            hashtable.Add("SQUARE_SWAMP", new UnityEngine.Rect(3670f, 62f, 60f, 60f));
            hashtable.Add("TARGET_CIRCLE_SUPPORT", new UnityEngine.Rect(3731f, 62f, 60f, 60f));
            // TEXT_BOX follows FRAME_SWAMP at 3975 + 60 + 1 = 4036, and its right edge of 4076 is
            // the largest x in the table.
            hashtable.Add("TEXT_BOX", new UnityEngine.Rect(4036f, 1f, 40f, 82f));
            // The shadow is 64 wide, wider than the 60-unit tiles, so from x 3792 it spans under
            // both FRAME_FOREST and part of FRAME_GRAY. Both frames end at y 61, one short of this
            // region's top.
            hashtable.Add("TOKEN_SHADOW", new UnityEngine.Rect(3792f, 62f, 64f, 40f));
    }
}
