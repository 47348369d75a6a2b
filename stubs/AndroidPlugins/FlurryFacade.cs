// Plain stand-in for the Java analytics plug-in com.unity3d.Plugin.FlurryFacade that the game's
// FlurryFacade reaches through AndroidJavaClass. It sends nothing anywhere: it records the sessions
// and events it is given, so a caller can read them back.
using System.Collections.Generic;

namespace com.unity3d.Plugin
{
	public static class FlurryFacade
	{
		public static readonly List<string> sessions = new List<string>();
		public static readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

		public static void OnStartSession(object activity, string flurryID) { sessions.Add("start " + flurryID); }

		public static void OnEndSession(object activity) { sessions.Add("end"); }

		public static void OnEventNoParams(string eventID) { OnEvent(eventID, new string[0], new string[0]); }

		public static void OnEvent(string eventID, string[] keys, string[] values)
		{
			var parameters = new Dictionary<string, string>();
			for (int i = 0; i < keys.Length; i++)
				parameters[keys[i]] = values[i];
			events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventID, parameters));
		}
	}
}
