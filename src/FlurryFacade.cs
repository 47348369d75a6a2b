/*
 * Forwards analytics session and event calls to static methods of a Java plugin class through
 * Unity's JNI bridge. Session start and end also pass the current Unity activity, which is looked
 * up fresh on each call and released by the using blocks. Call Dispose to release the Java class
 * handle.
 */
using UnityEngine;
using System.Collections;

public class FlurryFacade : System.IDisposable
{
	private AndroidJavaClass cls_OpenFeintFacade = new AndroidJavaClass("com.unity3d.Plugin.FlurryFacade");
	
	public void OnStartSession(string flurryID) {
		using( AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer") ) {
			using( AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity") ) {
				cls_OpenFeintFacade.CallStatic ("OnStartSession",ca, flurryID);
			}
		}
	}
	
	public void OnEvent(string eventID, Hashtable data) {
		// Keys and values become two parallel string arrays, with index i in each holding the same
		// entry; a non-string key or value makes the cast throw.
		string[] keys = new string[data.Count];
		string[] values = new string[data.Count];
		int i = 0;
		foreach (System.Collections.DictionaryEntry entry in data)
		{
		    keys[i] = (string)entry.Key;
			values[i] = (string)entry.Value;
			i++;
		}
		cls_OpenFeintFacade.CallStatic ("OnEvent",eventID,keys,values);
	}
	
	public void OnEvent(string eventID) {
		cls_OpenFeintFacade.CallStatic ("OnEventNoParams",eventID);
	}
	
	public void OnEndSession() {
		using( AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer") ) {
			using( AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity") ) {
				cls_OpenFeintFacade.CallStatic ("OnEndSession",ca);
			}
		}
	}
	
	public void Dispose() {
		cls_OpenFeintFacade.Dispose();
	}
}
