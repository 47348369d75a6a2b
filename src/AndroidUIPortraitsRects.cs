/*
 * Fills the inherited hashtable with one Rect per sprite name, so each name maps to the pixel area
 * of that sprite in the atlas. All entries are added in the constructor, so lookups work as soon
 * as an instance exists.
 */
using UnityEngine;

#region Atlas Rects Collection
#pragma warning disable 1591
///<summary>
///A collection of rects used by the GAME-&gt;AndroidUIPortraits sprite atlas
///</summary>
public class AndroidUIPortraitsRects : GeneratedSpriteAtlas
{
    #region Constructor
    ///<summary>
    ///Creates a collection of rects used by the GAME-&gt;AndroidUIPortraits sprite atlas
    ///</summary>    
    public AndroidUIPortraitsRects ()
    {
        // Rects sit on a grid of 151 by 148 cells with a one-pixel gap, so x steps by 152 (1, 153,
        // 305, ..., 761), giving six per row.
        hashtable.Add("ALCHEMIST_01", new Rect(1.0f, 1.0f, 151.0f, 148.0f));
        hashtable.Add("BLOCKER", new Rect(153.0f, 1.0f, 151.0f, 148.0f));
        hashtable.Add("BOG_BEAST_01", new Rect(305.0f, 1.0f, 151.0f, 148.0f));
        hashtable.Add("CASTLE_DECAY", new Rect(457.0f, 1.0f, 151.0f, 148.0f));
        hashtable.Add("CASTLE_HIGHBORN", new Rect(609.0f, 1.0f, 151.0f, 148.0f));
        hashtable.Add("CHASO_SPAWN_01", new Rect(761.0f, 1.0f, 151.0f, 148.0f));
        // Second row: y steps by 149, so 1 + 148 + 1 gap gives 150.
        hashtable.Add("DRAGON_01", new Rect(1.0f, 150.0f, 151.0f, 148.0f));
        hashtable.Add("DRAGON_02", new Rect(153.0f, 150.0f, 151.0f, 148.0f));
        hashtable.Add("GORGON_ELDER_01", new Rect(305.0f, 150.0f, 151.0f, 148.0f));
        hashtable.Add("HUNTER_01", new Rect(457.0f, 150.0f, 151.0f, 148.0f));
        hashtable.Add("KEEP", new Rect(609.0f, 150.0f, 151.0f, 148.0f));
        hashtable.Add("LICH_01", new Rect(761.0f, 150.0f, 151.0f, 148.0f));
        hashtable.Add("MAGE_01", new Rect(1.0f, 299.0f, 151.0f, 148.0f));
        hashtable.Add("MONASTERY", new Rect(153.0f, 299.0f, 151.0f, 148.0f));
        hashtable.Add("MONOLITH", new Rect(305.0f, 299.0f, 151.0f, 148.0f));
        hashtable.Add("PALADIN_01", new Rect(457.0f, 299.0f, 151.0f, 148.0f));
        hashtable.Add("PORT", new Rect(609.0f, 299.0f, 151.0f, 148.0f));
        hashtable.Add("ROGUE_01", new Rect(761.0f, 299.0f, 151.0f, 148.0f));
        // The fourth row, at y 448, holds only four entries, ending at x 457 + 151 = 608.
        hashtable.Add("RUIN", new Rect(1.0f, 448.0f, 151.0f, 148.0f));
        hashtable.Add("TOWER", new Rect(153.0f, 448.0f, 151.0f, 148.0f));
        hashtable.Add("TOWN", new Rect(305.0f, 448.0f, 151.0f, 148.0f));
        hashtable.Add("WRAITH_LORD_01", new Rect(457.0f, 448.0f, 151.0f, 148.0f));
    }
    #endregion
}
#pragma warning restore 1591
#endregion
