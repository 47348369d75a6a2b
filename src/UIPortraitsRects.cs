using System.Collections;
using UnityEngine;

public class UIPortraitsRects
{
    static GeneratedSpriteAtlas _atlas;
    static Hashtable _hashtable = null;
  // The default getter for hashbale.  It should be the IPhone version if it is for IPhone ,IPad for IPad and etc.  
  private static Hashtable hashtable
  {
    get{
      // The table is built once and never rebuilt; there is no regenerate method, so the platform
      // is read only on first lookup.
      if(_hashtable==null){
        switch(Platform.GetInstance().platform) {
        case Platform.PLATFORM.IPHONE :
          _atlas = new iPhoneUIPortraitsRects();
          break;
        case Platform.PLATFORM.IPAD :
          _atlas = new iPadUIPortraitsRects();
          break;
        case Platform.PLATFORM.WEBPLAYER:
          _atlas = new WebPlayerUIPortraitsRects();
          break;
        case Platform.PLATFORM.ANDROID:
          _atlas = new AndroidUIPortraitsRects();
          break;
        case Platform.PLATFORM.APPUP:
            _atlas = new AppUpUIPortraitsRects();
            break;
        }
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
    return new Rect(0, 0, 0, 0);
  }

  // Same function, but it is the one to set up the root  Rect
  public static Rect Rectangle(string name, ref Rect src) 
  {
    // A rect with zero height counts as unset; once filled, later calls return the cached src
    // without a lookup.
    if(src.height==0)
      src = Rectangle(name);
    return src;
  }
}
