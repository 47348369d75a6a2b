using System.Collections;
using UnityEngine;

public class UIAtlasGenRects
{
    /// <summary>
    /// The atlas and its table are cached for the whole session; RegenerateHashtable must be called
    /// for a platform or atlas version change to take effect.
    /// </summary>
    static GeneratedSpriteAtlas _atlas;
    static Hashtable _hashtable = null;
    public static void RegenerateHashtable() {
        _hashtable = null;
    }

  // The default getter for hashbale.  It should be the IPhone version if it is for IPhone ,IPad for IPad and etc.  
  private static Hashtable hashtable
  {
        get{
            if (_hashtable == null) {
                // Platforms that support two atlas versions pick one from the map mode manager's
                // spriteAtlasVersion.
                switch (Platform.GetInstance().platform) {
                    case Platform.PLATFORM.IPHONE:
                        // A version other than 1 or 2 leaves _atlas unchanged, so the previously
                        // built atlas (or null, on first use) is used.
                        switch (MapModeManager.GetInstance().spriteAtlasVersion) {
                        case 1:
                            _atlas = new iPhoneUIAtlasGenRects ();
                            break;
                        case 2:
                            _atlas = new iPhoneUIAtlasGen2Rects ();
                            break;
                        }
                        break;
                    case Platform.PLATFORM.IPAD:
                        switch (MapModeManager.GetInstance().spriteAtlasVersion) {
                        case 1:
                            _atlas = new iPadUIAtlasGenRects ();
                            break;
                        case 2:
                            _atlas = new iPadUIAtlasGen2Rects ();
                            break;
                        }
                        break;
                    case Platform.PLATFORM.WEBPLAYER:
                        _atlas = new WebPlayerUIAtlasGenRects ();
                        break;
                    case Platform.PLATFORM.ANDROID:
                        // A scene without a map-mode manager (the combat simulator's) uses the first atlas.
                        switch(MapModeManager.GetInstance() != null ? MapModeManager.GetInstance().spriteAtlasVersion : 1) {
                        case 1:
                            _atlas = new AndroidUIAtlasGenRects ();
                            break;
                        case 2:
                            _atlas = new AndroidUIAtlasGen2Rects ();
                            break;
                        }
                        break;
                    case Platform.PLATFORM.APPUP:
                        _atlas = new AppUpUIAtlasGenRects ();
                        break;
                }
                // _atlas is null here if nothing matched above and no atlas was built before, and
                // this dereference then throws.
                _hashtable = _atlas.hashtable;
            }

            return _hashtable;
        }
    }

    // Gets the Rectangle for specific scale and name.  The one without scama can be used in a normal case.  The one abouve should be 
    // used for getting the Rect for the root of some hirarchical 2D sprite that has several children with proper scal
    public static Rect Rectangle(string name) {
      // If we have the key for the name in the hashtable. 
      if (hashtable.ContainsKey(name)) 
      {
        // Cast the found value to acutal Rect.
        return (Rect)hashtable[name];
      }
      // Log to indicate we did not find the entry with name in our dictionary.  
      Debug.LogError("SpriteRect " + name + " not found");
      // An unknown name returns a zero rect rather than throwing, so callers get an invisible
      // sprite and a logged error.
      return new Rect(0, 0, 0, 0);
    }

    // Same function, but it is the one to set up the root  Rect
    public static Rect Rectangle(string name, ref Rect src) 
    {
      // Always overwrites src, unlike the portrait version which keeps an already filled rect.
      src = Rectangle(name);
      return src;
    }
  

}
