/// <summary>
/// Maps sprite names to rectangles in one packed atlas image, so that a name can be turned into the
/// region of the image that holds that sprite. All the work happens in the parameterless
/// constructor. It adds one name–rectangle pair per line into the `hashtable` inherited from
/// GeneratedSpriteAtlas, and touches no other state. Each UnityEngine.Rect is built as (x, y,
/// width, height), and many neighbouring entries meet edge to edge, so changing one position or
/// size can make it overlap another entry. The entries follow their placement in the image rather
/// than alphabetical order.
/// </summary>
public class iPadUIAtlasGen2Rects : GeneratedSpriteAtlas {
	/// <summary>
	/// These entries exist only after this constructor has run, and each key name is added once in
	/// the list below.
	/// </summary>
	public iPadUIAtlasGen2Rects ()
	{
		// BANNER anchors the image at (0, 0) and is 559 wide and 129 tall. Its right edge, 0 + 559
		// = 559, is where the context buttons begin, and its bottom edge, 129, is where the first
		// portrait row begins.
		hashtable.Add ("BANNER", new UnityEngine.Rect (0f, 0f, 559f, 129f));
		// The three context-button states share one 180 × 90 size, so switching state changes only
		// the region read, not the drawn size. Deemphasized sits at x 559, and Highlight follows
		// at 559 + 180 = 739 on the same row.
		hashtable.Add ("BUTTON_CONTEXT_DEEMPHASIZED", new UnityEngine.Rect (559f, 0f, 180f, 90f));
		hashtable.Add ("BUTTON_CONTEXT_HIGHLIGHT", new UnityEngine.Rect (739f, 0f, 180f, 90f));
		// Normal drops to y 90, the height of the first button, directly under the deemphasized
		// state.
		hashtable.Add ("BUTTON_CONTEXT_NORMAL", new UnityEngine.Rect (559f, 90f, 180f, 90f));
		// Both rings are 117 × 117, larger than the 108 × 108 portraits. The hero ring at x 739
		// sits under the highlight button (y 90), and the unit ring follows at 739 + 117 = 856.
		hashtable.Add ("PORTRAIT_RING_HERO", new UnityEngine.Rect (739f, 90f, 117f, 117f));
		hashtable.Add ("PORTRAIT_RING_UNIT", new UnityEngine.Rect (856f, 90f, 117f, 117f));
		// Portraits are all 108 × 108 and step 108 in x. This row starts at y 129, under BANNER:
		// Alchemist at 0, Bog Beast at 108, Chaos Spawn at 216, and so on.
		hashtable.Add ("PORTRAIT_ALCHEMIST", new UnityEngine.Rect (0f, 129f, 108f, 108f));
		hashtable.Add ("PORTRAIT_BOG_BEAST", new UnityEngine.Rect (108f, 129f, 108f, 108f));
		hashtable.Add ("PORTRAIT_CHAOS_SPAWN", new UnityEngine.Rect (216f, 129f, 108f, 108f));
		hashtable.Add ("PORTRAIT_DRAGON1", new UnityEngine.Rect (324f, 129f, 108f, 108f));
		hashtable.Add ("PORTRAIT_DRAGON2", new UnityEngine.Rect (432f, 129f, 108f, 108f));
		// Foozle drops to y 180 instead of 129 because its span, 540 to 648, runs under
		// BUTTON_CONTEXT_NORMAL (559 to 739), which ends at 90 + 90 = 180. Its x of 540 is
		// Dragon2's right edge, 432 + 108.
		hashtable.Add ("PORTRAIT_FOOZLE", new UnityEngine.Rect (540f, 180f, 108f, 108f));
		// y 207 is the bottom of PORTRAIT_RING_HERO (90 + 117). That ring spans 739 to 856 and
		// overlaps this portrait's 648 to 756, so the portrait has to start below it.
		hashtable.Add ("PORTRAIT_GORGON_ELDER", new UnityEngine.Rect (648f, 207f, 108f, 108f));
		hashtable.Add ("PORTRAIT_HUNTER", new UnityEngine.Rect (756f, 207f, 108f, 108f));
		hashtable.Add ("PORTRAIT_JESSICA", new UnityEngine.Rect (864f, 207f, 108f, 108f));
		// A new run restarts at x 0 with y 237, which is 129 + 108, the bottom of the first
		// portrait row.
		hashtable.Add ("PORTRAIT_LICH", new UnityEngine.Rect (0f, 237f, 108f, 108f));
		hashtable.Add ("PORTRAIT_LOLA", new UnityEngine.Rect (108f, 237f, 108f, 108f));
		hashtable.Add ("PORTRAIT_MADOS", new UnityEngine.Rect (216f, 237f, 108f, 108f));
		hashtable.Add ("PORTRAIT_MAGE", new UnityEngine.Rect (324f, 237f, 108f, 108f));
		hashtable.Add ("PORTRAIT_MINOTAUR", new UnityEngine.Rect (432f, 237f, 108f, 108f));
		// Minowife steps down to y 288, which is 180 + 108, the bottom of PORTRAIT_FOOZLE directly
		// above it at the same x of 540.
		hashtable.Add ("PORTRAIT_MINOWIFE", new UnityEngine.Rect (540f, 288f, 108f, 108f));
		// y 315 = 207 + 108, the bottom of the Gorgon Elder, Hunter and Jessica portraits, which
		// sit at the same three x positions as Paladin, Rogue and Villagers.
		hashtable.Add ("PORTRAIT_PALADIN", new UnityEngine.Rect (648f, 315f, 108f, 108f));
		hashtable.Add ("PORTRAIT_ROGUE", new UnityEngine.Rect (756f, 315f, 108f, 108f));
		hashtable.Add ("PORTRAIT_VILLAGERS", new UnityEngine.Rect (864f, 315f, 108f, 108f));
		hashtable.Add ("PORTRAIT_WISE_OLD_MAN", new UnityEngine.Rect (0f, 345f, 108f, 108f));
		hashtable.Add ("PORTRAIT_WRAITH_LORD", new UnityEngine.Rect (108f, 345f, 108f, 108f));
		// The cooldown overlay has the same 90 × 111 size as every SPELL_ entry that follows.
		// Cards step 90 in x, so a card's x is the previous card's x plus 90.
		hashtable.Add ("CARD_COOLDOWN_OVERLAY", new UnityEngine.Rect (216f, 345f, 90f, 111f));
		hashtable.Add ("SPELL_AUGMENTATION", new UnityEngine.Rect (306f, 345f, 90f, 111f));
		hashtable.Add ("SPELL_BACKSTAB", new UnityEngine.Rect (396f, 345f, 90f, 111f));
		// y 396 = 288 + 108, the bottom of PORTRAIT_MINOWIFE. That portrait's span, 540 to 648,
		// overlaps this card's 486 to 576.
		hashtable.Add ("SPELL_BLESSED_BLESSING", new UnityEngine.Rect (486f, 396f, 90f, 111f));
		// y 423 = 315 + 108, the bottom of the Paladin, Rogue and Villagers portraits overhead.
		hashtable.Add ("SPELL_CHAOS", new UnityEngine.Rect (576f, 423f, 90f, 111f));
		hashtable.Add ("SPELL_CHILL", new UnityEngine.Rect (666f, 423f, 90f, 111f));
		hashtable.Add ("SPELL_CRIPPLING_RAY", new UnityEngine.Rect (756f, 423f, 90f, 111f));
		hashtable.Add ("SPELL_DRAGON_FEAR", new UnityEngine.Rect (846f, 423f, 90f, 111f));
		// The cards wrap to x 0 at y 453 = 345 + 108, below PORTRAIT_WISE_OLD_MAN.
		hashtable.Add ("SPELL_ENCHANTMENT", new UnityEngine.Rect (0f, 453f, 90f, 111f));
		hashtable.Add ("SPELL_FIERY_BREATH", new UnityEngine.Rect (90f, 453f, 90f, 111f));
		// y 456 = 345 + 111, the bottom of CARD_COOLDOWN_OVERLAY. The overlay spans 216 to 306 and
		// overlaps this card's 180 to 270.
		hashtable.Add ("SPELL_FRENZY", new UnityEngine.Rect (180f, 456f, 90f, 111f));
		hashtable.Add ("SPELL_IB_MAP", new UnityEngine.Rect (270f, 456f, 90f, 111f));
		hashtable.Add ("SPELL_ICE_STORM", new UnityEngine.Rect (360f, 456f, 90f, 111f));
		// y 507 = 396 + 111, under SPELL_BLESSED_BLESSING, whose 486 to 576 span overlaps this
		// card's 450 to 540.
		hashtable.Add ("SPELL_ICKY_MAP", new UnityEngine.Rect (450f, 507f, 90f, 111f));
		// y 534 = 423 + 111, the bottom of the card row that starts with SPELL_CHAOS.
		hashtable.Add ("SPELL_LIFE_TAP", new UnityEngine.Rect (540f, 534f, 90f, 111f));
		hashtable.Add ("SPELL_LIGHTNING", new UnityEngine.Rect (630f, 534f, 90f, 111f));
		hashtable.Add ("SPELL_MAGICAL_BOOST", new UnityEngine.Rect (720f, 534f, 90f, 111f));
		hashtable.Add ("SPELL_MAGICAL_WARD", new UnityEngine.Rect (810f, 534f, 90f, 111f));
		hashtable.Add ("SPELL_MIND_CONTROL", new UnityEngine.Rect (900f, 534f, 90f, 111f));
		hashtable.Add ("SPELL_MOTIVATIONAL_SPEECH", new UnityEngine.Rect (0f, 564f, 90f, 111f));
		hashtable.Add ("SPELL_PETRIFYING_GAZE", new UnityEngine.Rect (90f, 564f, 90f, 111f));
		hashtable.Add ("SPELL_PHYSICAL_BOOST", new UnityEngine.Rect (180f, 567f, 90f, 111f));
		hashtable.Add ("SPELL_SHIELD", new UnityEngine.Rect (270f, 567f, 90f, 111f));
		hashtable.Add ("SPELL_SNEAKINESS", new UnityEngine.Rect (360f, 567f, 90f, 111f));
		hashtable.Add ("SPELL_SUMMON_WOLVES", new UnityEngine.Rect (450f, 618f, 90f, 111f));
		hashtable.Add ("SPELL_SUPPORT_CATAPULT", new UnityEngine.Rect (540f, 645f, 90f, 111f));
		hashtable.Add ("SPELL_SUPPORT_TOWER", new UnityEngine.Rect (630f, 645f, 90f, 111f));
		hashtable.Add ("SPELL_TRAMPLE", new UnityEngine.Rect (720f, 645f, 90f, 111f));
		hashtable.Add ("SPELL_VICTORY_BALLOONS", new UnityEngine.Rect (810f, 645f, 90f, 111f));
		hashtable.Add ("SPELL_WEAKEN", new UnityEngine.Rect (900f, 645f, 90f, 111f));
		hashtable.Add ("SPELL_WRITHING_TENTACLES", new UnityEngine.Rect (0f, 675f, 90f, 111f));
		// IDOL_ATTACK fills the strip right of SPELL_DRAGON_FEAR, which ends at 846 + 90 = 936.
		// The idols and seals all share one 84 × 105 size.
		hashtable.Add ("IDOL_ATTACK", new UnityEngine.Rect (936f, 423f, 84f, 105f));
		hashtable.Add ("IDOL_DEFENSE", new UnityEngine.Rect (90f, 675f, 84f, 105f));
		// y 678 = 567 + 111, the bottom of SPELL_PHYSICAL_BOOST, which spans 180 to 270 and
		// overlaps this idol's 174 to 258.
		hashtable.Add ("IDOL_MOVEMENT", new UnityEngine.Rect (174f, 678f, 84f, 105f));
		hashtable.Add ("SEAL_DECAY", new UnityEngine.Rect (258f, 678f, 84f, 105f));
		hashtable.Add ("SEAL_HIGHBORN", new UnityEngine.Rect (342f, 678f, 84f, 105f));
		// y 729 = 618 + 111, under SPELL_SUMMON_WOLVES (450 to 540), which this 426-to-505 token
		// overlaps.
		hashtable.Add ("TOKEN_BOAT", new UnityEngine.Rect (426f, 729f, 79f, 111f));
		// x 505 = 426 + 79, the right edge of TOKEN_BOAT, and y 756 = 645 + 111, the bottom of the
		// last card row.
		hashtable.Add ("EFFECT_HOLY_LIGHT", new UnityEngine.Rect (505f, 756f, 60f, 134f));
		// The pause button sits in the top-right corner of this region at 739 + 180 = 919, the
		// right edge of BUTTON_CONTEXT_HIGHLIGHT.
		hashtable.Add ("BUTTON_PAUSE", new UnityEngine.Rect (919f, 0f, 84f, 84f));
		hashtable.Add ("EFFECT_RADIANT_GLOW", new UnityEngine.Rect (565f, 756f, 75f, 75f));
		hashtable.Add ("EFFECT_RING", new UnityEngine.Rect (640f, 756f, 75f, 75f));
		// The column starting here stacks small items downward at x 973, the right edge of
		// PORTRAIT_RING_UNIT (856 + 117). Each item starts at the previous item's bottom: 84 + 59
		// = 143 for help, 143 + 44 = 187 for next, and 187 + 41 = 228 for previous.
		hashtable.Add ("DEBUFF_FRAME", new UnityEngine.Rect (973f, 84f, 49f, 59f));
		hashtable.Add ("BUTTON_HELP", new UnityEngine.Rect (973f, 143f, 44f, 44f));
		hashtable.Add ("BUTTON_UNIT_NEXT", new UnityEngine.Rect (973f, 187f, 41f, 41f));
		hashtable.Add ("BUTTON_UNIT_PREVIOUS", new UnityEngine.Rect (972f, 228f, 41f, 41f));
		hashtable.Add ("X_CLOSE_BUTTON", new UnityEngine.Rect (972f, 269f, 41f, 41f));
		// All twelve NUMBER_ entries are 26 × 33. Digits 0 to 3 and 6 to 7 pair up in two columns,
		// at 972 and 972 + 26 = 998, stepping 33 in y: 310, 343, 376.
		hashtable.Add ("NUMBER_0", new UnityEngine.Rect (972f, 310f, 26f, 33f));
		hashtable.Add ("NUMBER_1", new UnityEngine.Rect (998f, 310f, 26f, 33f));
		hashtable.Add ("NUMBER_2", new UnityEngine.Rect (972f, 343f, 26f, 33f));
		hashtable.Add ("NUMBER_3", new UnityEngine.Rect (998f, 343f, 26f, 33f));
		// Digits 4 and 5 sit apart at (486, 345) and (512, 345), in the space right of
		// SPELL_BACKSTAB (396 + 90 = 486). They end at 345 + 33 = 378, above
		// SPELL_BLESSED_BLESSING, which starts at y 396.
		hashtable.Add ("NUMBER_4", new UnityEngine.Rect (486f, 345f, 26f, 33f));
		hashtable.Add ("NUMBER_5", new UnityEngine.Rect (512f, 345f, 26f, 33f));
		hashtable.Add ("NUMBER_6", new UnityEngine.Rect (972f, 376f, 26f, 33f));
		hashtable.Add ("NUMBER_7", new UnityEngine.Rect (998f, 376f, 26f, 33f));
		// Digit 8 is right of SPELL_ICE_STORM (360 + 90 = 450) and ends at 456 + 33 = 489, above
		// SPELL_ICKY_MAP at 507.
		hashtable.Add ("NUMBER_8", new UnityEngine.Rect (450f, 456f, 26f, 33f));
		// Digit 9, minus and plus stack at x 990, the right edge of SPELL_MIND_CONTROL (900 + 90),
		// at y 528, 561 and 594, each 33 apart.
		hashtable.Add ("NUMBER_9", new UnityEngine.Rect (990f, 528f, 26f, 33f));
		hashtable.Add ("NUMBER_MINUS", new UnityEngine.Rect (990f, 561f, 26f, 33f));
		hashtable.Add ("NUMBER_PLUS", new UnityEngine.Rect (990f, 594f, 26f, 33f));
		// A second region begins at x 1024. This first row of tokens is 84 × 125, stepping 84:
		// 1024, 1108, 1192 and onward to 1864.
		hashtable.Add ("TOKEN_DIRE_WOLF_NORMAL", new UnityEngine.Rect (1024f, 0f, 84f, 125f));
		hashtable.Add ("TOKEN_DIRE_WOLF_SELECTED", new UnityEngine.Rect (1108f, 0f, 84f, 125f));
		hashtable.Add ("TOKEN_FIRE_HORROR_NORMAL", new UnityEngine.Rect (1192f, 0f, 84f, 125f));
		hashtable.Add ("TOKEN_FOOZLE_NORMAL", new UnityEngine.Rect (1276f, 0f, 84f, 125f));
		hashtable.Add ("TOKEN_FOOZLE_SELECTED", new UnityEngine.Rect (1360f, 0f, 84f, 125f));
		hashtable.Add ("TOKEN_JESSICA_NORMAL", new UnityEngine.Rect (1444f, 0f, 84f, 125f));
		hashtable.Add ("TOKEN_JESSICA_SELECTED", new UnityEngine.Rect (1528f, 0f, 84f, 125f));
		hashtable.Add ("TOKEN_SIEGE_TOWER_NORMAL", new UnityEngine.Rect (1612f, 0f, 84f, 125f));
		hashtable.Add ("TOKEN_SIEGE_TOWER_SELECTED", new UnityEngine.Rect (1696f, 0f, 84f, 125f));
		hashtable.Add ("TOKEN_WORGON_NORMAL", new UnityEngine.Rect (1780f, 0f, 84f, 125f));
		hashtable.Add ("TOKEN_WORGON_SELECTED", new UnityEngine.Rect (1864f, 0f, 84f, 125f));
		// From here token heights vary, so each entry carries its own size.
		hashtable.Add ("TOKEN_GORGON_SELECTED", new UnityEngine.Rect (1948f, 0f, 84f, 122f));
		// y 122 is the bottom of TOKEN_GORGON_SELECTED directly above, at the same x of 1948.
		hashtable.Add ("TOKEN_FLYER_SELECTED", new UnityEngine.Rect (1948f, 122f, 81f, 118f));
		// The second row starts at y 125, the height of the first token row.
		hashtable.Add ("TOKEN_DRAGON_SELECTED", new UnityEngine.Rect (1024f, 125f, 84f, 113f));
		hashtable.Add ("TOKEN_CHAOS_SPAWN_SELECTED", new UnityEngine.Rect (1108f, 125f, 84f, 112f));
		hashtable.Add ("TOKEN_PALADIN_NORMAL", new UnityEngine.Rect (1192f, 125f, 84f, 112f));
		hashtable.Add ("TOKEN_WORM_NORMAL", new UnityEngine.Rect (1276f, 125f, 84f, 112f));
		// A NORMAL entry and its SELECTED entry need not share a size. For example,
		// TOKEN_WORM_NORMAL is 84 × 112 and this one is 80 × 117, so any code that aligns the two
		// states cannot rely on the sizes matching.
		hashtable.Add ("TOKEN_WORM_SELECTED", new UnityEngine.Rect (1360f, 125f, 80f, 117f));
		hashtable.Add ("TOKEN_GORGON_ELDER_SELECTED", new UnityEngine.Rect (1440f, 125f, 78f, 118f));
		hashtable.Add ("TOKEN_CATAPULT_NORMAL", new UnityEngine.Rect (1518f, 125f, 84f, 108f));
		hashtable.Add ("TOKEN_CATAPULT_SELECTED", new UnityEngine.Rect (1602f, 125f, 78f, 116f));
		hashtable.Add ("TOKEN_GORGON_NORMAL", new UnityEngine.Rect (1680f, 125f, 84f, 107f));
		// The blue, normal and red tower states share 73 × 122, while POI_TOWER_SELECTED further
		// down is 56 × 117.
		hashtable.Add ("POI_TOWER_BLUE", new UnityEngine.Rect (1764f, 125f, 73f, 122f));
		hashtable.Add ("POI_TOWER_NORMAL", new UnityEngine.Rect (1837f, 125f, 73f, 122f));
		hashtable.Add ("POI_TOWER_RED", new UnityEngine.Rect (1680f, 232f, 73f, 122f));
		hashtable.Add ("TOKEN_LITCH_SELECTED", new UnityEngine.Rect (1518f, 233f, 73f, 122f));
		hashtable.Add ("TOKEN_HUNTER_SELECTED", new UnityEngine.Rect (1108f, 237f, 76f, 116f));
		hashtable.Add ("TOKEN_KNIGHT_SELECTED", new UnityEngine.Rect (1184f, 237f, 81f, 108f));
		hashtable.Add ("TOKEN_FLYER_NORMAL", new UnityEngine.Rect (1265f, 237f, 84f, 104f));
		hashtable.Add ("TOKEN_MINOTAUR_SELECTED", new UnityEngine.Rect (1024f, 238f, 73f, 119f));
		hashtable.Add ("TOKEN_TESLA_NORMAL", new UnityEngine.Rect (1910f, 240f, 73f, 119f));
		hashtable.Add ("TOKEN_BOG_BEAST_SELECTED", new UnityEngine.Rect (1591f, 241f, 80f, 108f));
		hashtable.Add ("TOKEN_WIZARD_SELECTED", new UnityEngine.Rect (1349f, 242f, 77f, 111f));
		hashtable.Add ("TOKEN_CHAOS_SPAWN_NORMAL", new UnityEngine.Rect (1426f, 243f, 84f, 101f));
		hashtable.Add ("TOKEN_MILITIA_SELECTED", new UnityEngine.Rect (1753f, 247f, 77f, 109f));
		hashtable.Add ("TOKEN_WAR_MACHINE_SELECTED", new UnityEngine.Rect (1830f, 247f, 71f, 118f));
		hashtable.Add ("TOKEN_KNIGHT_NORMAL", new UnityEngine.Rect (1265f, 341f, 80f, 103f));
		hashtable.Add ("TOKEN_DRAGON_NORMAL", new UnityEngine.Rect (1426f, 344f, 84f, 98f));
		hashtable.Add ("TOKEN_DWARF_SELECTED", new UnityEngine.Rect (1184f, 345f, 79f, 104f));
		hashtable.Add ("TOKEN_LITCH_NORMAL", new UnityEngine.Rect (1591f, 349f, 72f, 114f));
		hashtable.Add ("TOKEN_DWARF_NORMAL", new UnityEngine.Rect (1097f, 353f, 84f, 97f));
		hashtable.Add ("TOKEN_PALADIN_SELECTED", new UnityEngine.Rect (1345f, 353f, 66f, 123f));
		hashtable.Add ("TOKEN_WAR_MACHINE_NORMAL", new UnityEngine.Rect (1663f, 354f, 70f, 115f));
		hashtable.Add ("TOKEN_HUNTER_NORMAL", new UnityEngine.Rect (1510f, 355f, 73f, 110f));
		hashtable.Add ("TOKEN_SKELETON_MAGE_SELECTED", new UnityEngine.Rect (1733f, 356f, 69f, 116f));
		hashtable.Add ("TOKEN_TESLA_SELECTED", new UnityEngine.Rect (1983f, 240f, 65f, 123f));
		hashtable.Add ("TOKEN_GORGON_ELDER_NORMAL", new UnityEngine.Rect (1901f, 359f, 75f, 106f));
		hashtable.Add ("TOKEN_ROGUE_SELECTED", new UnityEngine.Rect (1024f, 357f, 68f, 115f));
		hashtable.Add ("TOKEN_WIZARD_NORMAL", new UnityEngine.Rect (1802f, 365f, 73f, 107f));
		hashtable.Add ("TOKEN_SKELETON_MAGE_NORMAL", new UnityEngine.Rect (1976f, 363f, 68f, 114f));
		hashtable.Add ("TOKEN_MINOTAUR_NORMAL", new UnityEngine.Rect (1411f, 442f, 71f, 109f));
		hashtable.Add ("TOKEN_MONK_SELECTED", new UnityEngine.Rect (1263f, 444f, 66f, 117f));
		hashtable.Add ("TOKEN_MONK_NORMAL", new UnityEngine.Rect (1181f, 449f, 69f, 111f));
		hashtable.Add ("TOKEN_BOG_BEAST_NORMAL", new UnityEngine.Rect (1092f, 450f, 75f, 101f));
		hashtable.Add ("TOKEN_MAGE_SELECTED", new UnityEngine.Rect (1583f, 463f, 61f, 124f));
		hashtable.Add ("TOKEN_MILITIA_NORMAL", new UnityEngine.Rect (1482f, 465f, 75f, 99f));
		// Entries here follow packing order rather than x order. The blue castle is at x 1875,
		// while normal and red are at 1644 and 1731, all 87 × 85.
		hashtable.Add ("POI_CASTLEHIGHBORN_BLUE", new UnityEngine.Rect (1875f, 465f, 87f, 85f));
		hashtable.Add ("POI_CASTLEHIGHBORN_NORMAL", new UnityEngine.Rect (1644f, 469f, 87f, 85f));
		hashtable.Add ("POI_CASTLEHIGHBORN_RED", new UnityEngine.Rect (1731f, 472f, 87f, 85f));
		hashtable.Add ("POI_NEST_RED", new UnityEngine.Rect (1818f, 550f, 90f, 82f));
		hashtable.Add ("TOKEN_ALCHEMIST_SELECTED", new UnityEngine.Rect (1024f, 472f, 63f, 117f));
		hashtable.Add ("POI_BLOCKER_NORMAL", new UnityEngine.Rect (1908f, 550f, 90f, 74f));
		// POI_BLOCKER_SELECTED is 81 × 57, smaller than POI_BLOCKER_NORMAL's 90 × 74.
		hashtable.Add ("POI_BLOCKER_SELECTED", new UnityEngine.Rect (1329f, 476f, 81f, 57f));
		hashtable.Add ("POI_FACTORY_BLUE", new UnityEngine.Rect (1087f, 551f, 85f, 85f));
		hashtable.Add ("POI_FACTORY_NORMAL", new UnityEngine.Rect (1329f, 551f, 85f, 85f));
		hashtable.Add ("POI_FACTORY_RED", new UnityEngine.Rect (1644f, 554f, 85f, 85f));
		hashtable.Add ("POI_PORT_NORMAL", new UnityEngine.Rect (1729f, 557f, 83f, 87f));
		hashtable.Add ("POI_CASTLEDECAY_BLUE", new UnityEngine.Rect (1172f, 560f, 84f, 85f));
		hashtable.Add ("POI_CASTLEDECAY_NORMAL", new UnityEngine.Rect (1414f, 564f, 84f, 85f));
		hashtable.Add ("POI_CASTLEDECAY_RED", new UnityEngine.Rect (1498f, 564f, 84f, 85f));
		hashtable.Add ("POI_TOWN_BLUE", new UnityEngine.Rect (1908f, 624f, 83f, 85f));
		hashtable.Add ("POI_TOWN_RED", new UnityEngine.Rect (1812f, 632f, 83f, 85f));
		hashtable.Add ("POI_TOWN_NORMAL", new UnityEngine.Rect (1024f, 636f, 82f, 86f));
		hashtable.Add ("TOKEN_DRAKE_SELECTED", new UnityEngine.Rect (1256f, 561f, 61f, 115f));
		hashtable.Add ("TOKEN_IMP_SELECTED", new UnityEngine.Rect (1106f, 636f, 63f, 111f));
		hashtable.Add ("POI_FACTORY_SELECTED", new UnityEngine.Rect (1317f, 636f, 80f, 87f));
		hashtable.Add ("TOKEN_ARCHER_SELECTED", new UnityEngine.Rect (1582f, 639f, 63f, 110f));
		hashtable.Add ("TOKEN_SKELETON_SELECTED", new UnityEngine.Rect (1645f, 639f, 62f, 111f));
		hashtable.Add ("POI_KEEP_BLUE", new UnityEngine.Rect (1707f, 644f, 80f, 85f));
		hashtable.Add ("POI_KEEP_NORMAL", new UnityEngine.Rect (1169f, 645f, 80f, 85f));
		hashtable.Add ("POI_KEEP_RED", new UnityEngine.Rect (1397f, 649f, 80f, 85f));
		hashtable.Add ("POI_MONASTERY_BLUE", new UnityEngine.Rect (1477f, 649f, 80f, 85f));
		hashtable.Add ("POI_MONASTERY_NORMAL", new UnityEngine.Rect (1895f, 709f, 80f, 85f));
		hashtable.Add ("POI_MONASTERY_RED", new UnityEngine.Rect (1787f, 717f, 80f, 85f));
		hashtable.Add ("POI_PORTAL_NORMAL", new UnityEngine.Rect (1024f, 722f, 78f, 87f));
		hashtable.Add ("POI_PORT_SELECTED", new UnityEngine.Rect (1249f, 723f, 77f, 87f));
		hashtable.Add ("POI_BLOCKER2_NORMAL", new UnityEngine.Rect (1326f, 734f, 93f, 78f));
		hashtable.Add ("TOKEN_HORROR_SELECTED", new UnityEngine.Rect (1419f, 734f, 81f, 82f));
		hashtable.Add ("POI_CASTLEHIGHBORN_SELECTED", new UnityEngine.Rect (1102f, 747f, 83f, 80f));
		hashtable.Add ("LEVER_LEFT_NORMAL", new UnityEngine.Rect (1500f, 734f, 81f, 81f));
		hashtable.Add ("LEVER_LEFT_SELECTED", new UnityEngine.Rect (1581f, 750f, 81f, 81f));
		hashtable.Add ("LEVER_RIGHT_NORMAL", new UnityEngine.Rect (1662f, 750f, 81f, 81f));
		hashtable.Add ("LEVER_RIGHT_SELECTED", new UnityEngine.Rect (1867f, 794f, 81f, 81f));
		hashtable.Add ("POI_TOWN_SELECTED", new UnityEngine.Rect (1948f, 794f, 79f, 83f));
		// The selected tower is narrower and shorter than the other three tower states, whose size
		// is 73 × 122.
		hashtable.Add ("POI_TOWER_SELECTED", new UnityEngine.Rect (1991f, 624f, 56f, 117f));
		hashtable.Add ("POI_KEEP_SELECTED", new UnityEngine.Rect (1743f, 802f, 77f, 84f));
		hashtable.Add ("TOKEN_ROGUE_NORMAL", new UnityEngine.Rect (1185f, 730f, 60f, 105f));
		hashtable.Add ("POI_CASTLEDECAY_SELECTED", new UnityEngine.Rect (1245f, 810f, 79f, 79f));
		hashtable.Add ("TOKEN_ARCHER_NORMAL", new UnityEngine.Rect (1024f, 809f, 61f, 102f));
		hashtable.Add ("TOKEN_SKELETON_NORMAL", new UnityEngine.Rect (1324f, 812f, 60f, 101f));
		hashtable.Add ("TOKEN_HORROR_NORMAL", new UnityEngine.Rect (1962f, 477f, 84f, 72f));
		hashtable.Add ("TOKEN_IMP_NORMAL", new UnityEngine.Rect (1500f, 815f, 59f, 102f));
		hashtable.Add ("POI_MONOLITH_NORMAL", new UnityEngine.Rect (1384f, 816f, 74f, 81f));
		hashtable.Add ("POI_RUIN1_NORMAL", new UnityEngine.Rect (1085f, 827f, 72f, 83f));
		hashtable.Add ("POI_MONOLITH_BLUE", new UnityEngine.Rect (1559f, 831f, 74f, 80f));
		hashtable.Add ("POI_MONOLITH_RED", new UnityEngine.Rect (1633f, 831f, 74f, 80f));
		hashtable.Add ("POI_MONASTERY_SELECTED", new UnityEngine.Rect (1157f, 835f, 73f, 80f));
		hashtable.Add ("TOKEN_MAGE_NORMAL", new UnityEngine.Rect (1820f, 875f, 48f, 118f));
		hashtable.Add ("POI_PORTAL_SELECTED", new UnityEngine.Rect (1868f, 875f, 64f, 87f));
		hashtable.Add ("TOKEN_ALCHEMIST_NORMAL", new UnityEngine.Rect (1932f, 877f, 51f, 107f));
		hashtable.Add ("POI_NEST_BLUE", new UnityEngine.Rect (1707f, 886f, 76f, 71f));
		hashtable.Add ("POI_NEST_NORMAL", new UnityEngine.Rect (1230f, 889f, 77f, 67f));
		hashtable.Add ("POI_NEST_SELECTED", new UnityEngine.Rect (1384f, 897f, 71f, 69f));
		hashtable.Add ("POI_MONOLITH_SELECTED", new UnityEngine.Rect (1983f, 877f, 62f, 79f));
		// WALL_TOP is a wide, short strip: 167 × 28, spanning x 1024 to 1191.
		hashtable.Add ("WALL_TOP", new UnityEngine.Rect (1024f, 915f, 167f, 28f));
		hashtable.Add ("POI_BLOCKER2_SELECTED", new UnityEngine.Rect (1559f, 911f, 93f, 78f));
		hashtable.Add ("TOKEN_DRAKE_NORMAL", new UnityEngine.Rect (1455f, 897f, 45f, 97f));
		// The friendly and opponent target circles are 60 × 60, the same size as
		// TARGET_CIRCLE_SUPPORT near the end of the list.
		hashtable.Add ("TARGET_CIRCLE_FRIENDLY", new UnityEngine.Rect (1307f, 913f, 60f, 60f));
		hashtable.Add ("TARGET_CIRCLE_OPPONENT", new UnityEngine.Rect (1024f, 943f, 60f, 60f));
		hashtable.Add ("POI_RUIN1_SELECTED", new UnityEngine.Rect (1975f, 741f, 69f, 51f));
		hashtable.Add ("CHECKMARK", new UnityEngine.Rect (1582f, 587f, 60f, 50f));
		hashtable.Add ("POI_RUIN2_NORMAL", new UnityEngine.Rect (1084f, 943f, 73f, 38f));
		hashtable.Add ("POI_RUIN2_SELECTED", new UnityEngine.Rect (1157f, 943f, 71f, 38f));
		// From x 2049 onward, entries are separated by a one-unit gap. For example,
		// IDS_STATS_RIBBON covers y 1 to 117 and IDS_SPELL_SELECTION starts at 118; that one ends
		// at 246, and IDS_SCROLL_DOWN starts at 247.
		hashtable.Add ("IDS_STATS_RIBBON", new UnityEngine.Rect (2049f, 1f, 554f, 116f));
		hashtable.Add ("IDS_SPELL_SELECTION", new UnityEngine.Rect (2049f, 118f, 477f, 128f));
		// The scroll-down and scroll-up bars share 556 × 61 and stack at y 247 and 247 + 61 + 1 =
		// 309.
		hashtable.Add ("IDS_SCROLL_DOWN", new UnityEngine.Rect (2049f, 247f, 556f, 61f));
		hashtable.Add ("IDS_SCROLL_UP", new UnityEngine.Rect (2049f, 309f, 556f, 61f));
		// x 2604 = 2049 + 554 + 1, right of IDS_STATS_RIBBON with the one-unit gap.
		hashtable.Add ("IDS_DIVIDER", new UnityEngine.Rect (2604f, 1f, 401f, 17f));
		// The six icon and ribbon entries are all 54 × 102. Five of them step 55 along y 19, from
		// x 2604 to 2824. This one sits at (3006, 1), right of IDS_DIVIDER (2604 + 401 + 1).
		hashtable.Add ("IDS_ICON_SPELLS_SELECTED", new UnityEngine.Rect (3006f, 1f, 54f, 102f));
		hashtable.Add ("IDS_ICON_SPELLS_UNSELECTED", new UnityEngine.Rect (2604f, 19f, 54f, 102f));
		hashtable.Add ("IDS_ICON_UNIT_SELECTED", new UnityEngine.Rect (2659f, 19f, 54f, 102f));
		hashtable.Add ("IDS_ICON_UNIT_UNSELECTED", new UnityEngine.Rect (2714f, 19f, 54f, 102f));
		hashtable.Add ("IDS_RIBBON_SELECTED", new UnityEngine.Rect (2769f, 19f, 54f, 102f));
		hashtable.Add ("IDS_RIBBON_UNSELECTED", new UnityEngine.Rect (2824f, 19f, 54f, 102f));
		hashtable.Add ("DIALOG_NAMEPLATE", new UnityEngine.Rect (3073f, 1f, 304f, 61f));
		// PORTRAIT_BACKGROUND uses the same 108 × 108 size as the PORTRAIT_ entries above.
		hashtable.Add ("PORTRAIT_BACKGROUND", new UnityEngine.Rect (3378f, 1f, 108f, 108f));
		// The 60 × 60 tiles step 61 in x, starting at 3487 = 3378 + 108 + 1, right of
		// PORTRAIT_BACKGROUND.
		hashtable.Add ("BASE_HERO_BLUE_NORMAL", new UnityEngine.Rect (3487f, 1f, 60f, 60f));
		hashtable.Add ("BASE_HERO_RED_NORMAL", new UnityEngine.Rect (3548f, 1f, 60f, 60f));
		hashtable.Add ("BASE_UNIT_BLUE_NORMAL", new UnityEngine.Rect (3609f, 1f, 60f, 60f));
		hashtable.Add ("BASE_UNIT_RED_NORMAL", new UnityEngine.Rect (3670f, 1f, 60f, 60f));
		hashtable.Add ("FRAME_CLEAR", new UnityEngine.Rect (3731f, 1f, 60f, 60f));
		hashtable.Add ("FRAME_FOREST", new UnityEngine.Rect (3792f, 1f, 60f, 60f));
		hashtable.Add ("FRAME_GRAY", new UnityEngine.Rect (3853f, 1f, 60f, 60f));
		hashtable.Add ("FRAME_ROUGH", new UnityEngine.Rect (3914f, 1f, 60f, 60f));
		hashtable.Add ("FRAME_SWAMP", new UnityEngine.Rect (3975f, 1f, 60f, 60f));
		// The second tile row starts at y 62 = 1 + 60 + 1, under the first row.
		hashtable.Add ("SQUARE_CLEAR", new UnityEngine.Rect (3487f, 62f, 60f, 60f));
		hashtable.Add ("SQUARE_FOREST", new UnityEngine.Rect (3548f, 62f, 60f, 60f));
		hashtable.Add ("SQUARE_ROUGH", new UnityEngine.Rect (3609f, 62f, 60f, 60f));
		hashtable.Add ("SQUARE_SWAMP", new UnityEngine.Rect (3670f, 62f, 60f, 60f));
		hashtable.Add ("TARGET_CIRCLE_SUPPORT", new UnityEngine.Rect (3731f, 62f, 60f, 60f));
		// TEXT_BOX sits at 3975 + 60 + 1 = 4036, right of FRAME_SWAMP, and its right edge, 4076,
		// is the largest x used in this table.
		hashtable.Add ("TEXT_BOX", new UnityEngine.Rect (4036f, 1f, 40f, 82f));
		// TOKEN_SHADOW, 64 × 40, sits in the second tile row at x 3792, under FRAME_FOREST.
		hashtable.Add ("TOKEN_SHADOW", new UnityEngine.Rect (3792f, 62f, 64f, 40f));
	}
}
