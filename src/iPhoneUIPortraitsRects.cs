/*
 * Supplies the iPhone portrait atlas. The constructor fills the inherited hashtable with sprite
 * names mapped to pixel rects. UIPortraitsRects chooses this class on the iPhone platform, reads
 * its table once and caches it for Rectangle lookups, which log an error and return an empty rect
 * for any name not added here.
 */
using UnityEngine;

// This is a calss for a generated sprite atlas, Coded in a way to be readily used as a Hash Table.   
public class iPhoneUIPortraitsRects : GeneratedSpriteAtlas
{
  public iPhoneUIPortraitsRects ()
  {
    // Each portrait is a 151x148 cell on a grid that steps 152 in x and 149 in y, six to a row.
    // For example, TOWN, the 31st entry, sits in row 5, column 0, at y = 1 + 5*149 = 746.
    hashtable.Add("ALCHEMIST_01",new Rect( 1f,1f,151f,148f));
    hashtable.Add("BLOCKER",new Rect( 153f,1f,151f,148f));
    hashtable.Add("BOG_BEAST_01",new Rect( 305f,1f,151f,148f));
    hashtable.Add("CASTLE_DECAY",new Rect( 457f,1f,151f,148f));
    hashtable.Add("CASTLE_HIGHBORN",new Rect( 609f,1f,151f,148f));
    hashtable.Add("CHASO_SPAWN_01",new Rect( 761f,1f,151f,148f));
    hashtable.Add("CRYSTAL",new Rect( 1f,150f,151f,148f));
    hashtable.Add("DOOR_01",new Rect( 153f,150f,151f,148f));
    hashtable.Add("DRAGON_01",new Rect( 305f,150f,151f,148f));
    hashtable.Add("DRAGON_02",new Rect( 457f,150f,151f,148f));
    hashtable.Add("FACTORY",new Rect( 609f,150f,151f,148f));
    hashtable.Add("FOOZLE_01",new Rect( 761f,150f,151f,148f));
    hashtable.Add("GORGON_ELDER_01",new Rect( 1f,299f,151f,148f));
    hashtable.Add("HUNTER_01",new Rect( 153f,299f,151f,148f));
    hashtable.Add("JESSICA_01",new Rect( 305f,299f,151f,148f));
    hashtable.Add("KEEP",new Rect( 457f,299f,151f,148f));
    hashtable.Add("LEVER_01",new Rect( 609f,299f,151f,148f));
    hashtable.Add("LICH_01",new Rect( 761f,299f,151f,148f));
    hashtable.Add("LOLA_01",new Rect( 1f,448f,151f,148f));
    hashtable.Add("MAGE_01",new Rect( 153f,448f,151f,148f));
    hashtable.Add("MINOWIFE_01",new Rect( 305f,448f,151f,148f));
    hashtable.Add("MONASTERY",new Rect( 457f,448f,151f,148f));
    hashtable.Add("MONOLITH",new Rect( 609f,448f,151f,148f));
    hashtable.Add("NEST",new Rect( 761f,448f,151f,148f));
    hashtable.Add("PALADIN_01",new Rect( 1f,597f,151f,148f));
    hashtable.Add("PORT",new Rect( 153f,597f,151f,148f));
    hashtable.Add("PORTAL",new Rect( 305f,597f,151f,148f));
    hashtable.Add("ROGUE_01",new Rect( 457f,597f,151f,148f));
    hashtable.Add("RUIN",new Rect( 609f,597f,151f,148f));
    hashtable.Add("TOWER",new Rect( 761f,597f,151f,148f));
    hashtable.Add("TOWN",new Rect( 1f,746f,151f,148f));
    hashtable.Add("WRAITH_LORD_01",new Rect( 153f,746f,151f,148f));
    // These 17x21 glyphs sit in the top row, right of the sixth column: 913 = 761 + 151 + 1.
    // Hashtable.Add throws on a repeated key, so names must stay unique.
    hashtable.Add("NUMBER_MINUS",new Rect( 913f,1f,17f,21f));
    hashtable.Add("NUMBER_PLUS",new Rect( 931f,1f,17f,21f));
  }
}
