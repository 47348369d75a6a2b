/*
 * Maps portrait names to pixel rectangles in one sprite sheet by filling the inherited hashtable
 * when the object is constructed, so name lookups depend on this constructor having run.
 */
using UnityEngine;

public class AppUpUIPortraitsRects : GeneratedSpriteAtlas {

	public AppUpUIPortraitsRects() {
		// Each Rect is x, y, width, height in a grid of 151 by 148 cells, six per row, stepping
		// 152 across. Column three, for example, starts at x = 1 + 2 × 152 = 305.
		hashtable.Add ("ALCHEMIST_01", new Rect(1, 1, 151, 148));
		hashtable.Add ("BLOCKER", new Rect(153, 1, 151, 148));
		hashtable.Add ("BOG_BEAST_01", new Rect(305, 1, 151, 148));
		hashtable.Add ("CASTLE_DECAY", new Rect(457, 1, 151, 148));
		hashtable.Add ("CASTLE_HIGHBORN", new Rect(609, 1, 151, 148));
		hashtable.Add ("CHASO_SPAWN_01", new Rect(761, 1, 151, 148));
		// A new row starts 149 lower, so the second row starts at y = 1 + 149 = 150.
		hashtable.Add ("DRAGON_01", new Rect(1, 150, 151, 148));
		hashtable.Add ("DRAGON_02", new Rect(153, 150, 151, 148));
		hashtable.Add ("GORGON_ELDER_01", new Rect(305, 150, 151, 148));
		hashtable.Add ("HUNTER_01", new Rect(457, 150, 151, 148));
		hashtable.Add ("KEEP", new Rect(609, 150, 151, 148));
		hashtable.Add ("LICH_01", new Rect(761, 150, 151, 148));
		hashtable.Add ("MAGE_01", new Rect(1, 299, 151, 148));
		hashtable.Add ("MONASTERY", new Rect(153, 299, 151, 148));
		hashtable.Add ("MONOLITH", new Rect(305, 299, 151, 148));
		hashtable.Add ("PALADIN_01", new Rect(457, 299, 151, 148));
		hashtable.Add ("PORT", new Rect(609, 299, 151, 148));
		hashtable.Add ("ROGUE_01", new Rect(761, 299, 151, 148));
		// The fourth row at y = 448 holds only four entries, ending at x = 457.
		hashtable.Add ("RUIN", new Rect(1, 448, 151, 148));
		hashtable.Add ("TOWER", new Rect(153, 448, 151, 148));
		hashtable.Add ("TOWN", new Rect(305, 448, 151, 148));
		hashtable.Add ("WRAITH_LORD_01", new Rect(457, 448, 151, 148));
	}
}
