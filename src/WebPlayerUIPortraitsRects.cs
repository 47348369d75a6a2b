/// <summary>
/// Fills the inherited hashtable at construction so that each of 22 string keys maps to a
/// sub-rectangle of one atlas image. Every rectangle is 151 by 148, laid out six to a row, with x
/// stepping by 152 and y by 149 from 1, which leaves a one-unit gap between cells.
/// </summary>
public class WebPlayerUIPortraitsRects : GeneratedSpriteAtlas {
    public WebPlayerUIPortraitsRects() {
        // Rect arguments are x, y, width, height, so the sixth cell of this row lands at x = 1 + 5
        // × 152 = 761.
        hashtable.Add("ALCHEMIST_01", new UnityEngine.Rect(1f, 1f, 151f, 148f));
        hashtable.Add("BLOCKER", new UnityEngine.Rect(153f, 1f, 151f, 148f));
        hashtable.Add("BOG_BEAST_01", new UnityEngine.Rect(305f, 1f, 151f, 148f));
        hashtable.Add("CASTLE_DECAY", new UnityEngine.Rect(457f, 1f, 151f, 148f));
        hashtable.Add("CASTLE_HIGHBORN", new UnityEngine.Rect(609f, 1f, 151f, 148f));
        hashtable.Add("CHASO_SPAWN_01", new UnityEngine.Rect(761f, 1f, 151f, 148f));
        // The seventh entry starts a new row: x returns to 1 and y becomes 1 + 149 = 150.
        hashtable.Add("DRAGON_01", new UnityEngine.Rect(1f, 150f, 151f, 148f));
        hashtable.Add("DRAGON_02", new UnityEngine.Rect(153f, 150f, 151f, 148f));
        hashtable.Add("GORGON_ELDER_01", new UnityEngine.Rect(305f, 150f, 151f, 148f));
        hashtable.Add("HUNTER_01", new UnityEngine.Rect(457f, 150f, 151f, 148f));
        hashtable.Add("KEEP", new UnityEngine.Rect(609f, 150f, 151f, 148f));
        hashtable.Add("LICH_01", new UnityEngine.Rect(761f, 150f, 151f, 148f));
        hashtable.Add("MAGE_01", new UnityEngine.Rect(1f, 299f, 151f, 148f));
        hashtable.Add("MONASTERY", new UnityEngine.Rect(153f, 299f, 151f, 148f));
        hashtable.Add("MONOLITH", new UnityEngine.Rect(305f, 299f, 151f, 148f));
        hashtable.Add("PALADIN_01", new UnityEngine.Rect(457f, 299f, 151f, 148f));
        hashtable.Add("PORT", new UnityEngine.Rect(609f, 299f, 151f, 148f));
        hashtable.Add("ROGUE_01", new UnityEngine.Rect(761f, 299f, 151f, 148f));
        // The last row holds only four cells, at y = 1 + 3 × 149 = 448.
        hashtable.Add("RUIN", new UnityEngine.Rect(1f, 448f, 151f, 148f));
        hashtable.Add("TOWER", new UnityEngine.Rect(153f, 448f, 151f, 148f));
        hashtable.Add("TOWN", new UnityEngine.Rect(305f, 448f, 151f, 148f));
        hashtable.Add("WRAITH_LORD_01", new UnityEngine.Rect(457f, 448f, 151f, 148f));
    }
}
