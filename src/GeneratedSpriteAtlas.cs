using System.Collections;

/// <summary>
/// Base of the generated atlas rect tables: each subclass fills hashtable with sprite name -> Rect
/// in its constructor, and UIAtlasGenRects / UIPortraitsRects look names up in it.
/// </summary>
public class GeneratedSpriteAtlas
{
	public Hashtable hashtable = new Hashtable();
}
