/*
 * Maps portrait sprite names to their pixel rectangles within one atlas texture, filling the
 * inherited hashtable in the constructor so lookups by name work once an instance exists.
 */
using UnityEngine;

public class iPadUIPortraitsRects: GeneratedSpriteAtlas {
	public iPadUIPortraitsRects() {
		// Cells are 151 by 148 with a one-pixel gap, so x steps by 152 across six columns and y by
		// 149 per row; for example, DRAGON_01 in row 1, column 0 sits at (1, 150).
		hashtable.Add("ALCHEMIST_01", new Rect(1f, 1f, 151f, 148f));
		hashtable.Add("BLOCKER", new Rect(153f, 1f, 151f, 148f));
		hashtable.Add("BOG_BEAST_01", new Rect(305f, 1f, 151f, 148f));
		hashtable.Add("CASTLE_DECAY", new Rect(457f, 1f, 151f, 148f));
		hashtable.Add("CASTLE_HIGHBORN", new Rect(609f, 1f, 151f, 148f));
		hashtable.Add("CHASO_SPAWN_01", new Rect(761f, 1f, 151f, 148f));
		hashtable.Add("DRAGON_01", new Rect(1f, 150f, 151f, 148f));
		hashtable.Add("DRAGON_02", new Rect(153f, 150f, 151f, 148f));
		hashtable.Add("GORGON_ELDER_01", new Rect(305f, 150f, 151f, 148f));
		hashtable.Add("HUNTER_01", new Rect(457f, 150f, 151f, 148f));
		hashtable.Add("KEEP", new Rect(609f, 150f, 151f, 148f));
		hashtable.Add("LICH_01", new Rect(761f, 150f, 151f, 148f));
		hashtable.Add("MAGE_01", new Rect(1f, 299f, 151f, 148f));
		hashtable.Add("MONASTERY", new Rect(153f, 299f, 151f, 148f));
		hashtable.Add("MONOLITH", new Rect(305f, 299f, 151f, 148f));
		hashtable.Add("PALADIN_01", new Rect(457f, 299f, 151f, 148f));
		hashtable.Add("PORT", new Rect(609f, 299f, 151f, 148f));
		hashtable.Add("ROGUE_01", new Rect(761f, 299f, 151f, 148f));
		hashtable.Add("RUIN", new Rect(1f, 448f, 151f, 148f));
		hashtable.Add("TOWER", new Rect(153f, 448f, 151f, 148f));
		hashtable.Add("TOWN", new Rect(305f, 448f, 151f, 148f));
		// The last row holds only four entries, giving 22 portraits in all.
		hashtable.Add("WRAITH_LORD_01", new Rect(457f, 448f, 151f, 148f));
	}
}
