using UnityEngine;

/// <summary>
/// Wraps static methods of the Java class com.unity3d.Plugin.OpenFeintFacade (the Android
/// OpenFeint sign-in, dashboard, friends and achievements). One instance holds the Java class
/// reference for the whole session.
/// </summary>
public class OpenFeintFacade
{
	private static OpenFeintFacade _instance = null;

	private AndroidJavaClass cls_OpenFeintFacade = new AndroidJavaClass("com.unity3d.Plugin.OpenFeintFacade");

	public static OpenFeintFacade GetInstance()
	{
		if (_instance == null)
		{
			_instance = new OpenFeintFacade();
		}
		return _instance;
	}

	/// <summary>
	/// Starts OpenFeint with the game's keys; it passes the current Android activity. The user is
	/// logged in later, so callers poll isInitialized and isUserLoggedIn.
	/// </summary>
	public void Init(string gameName, string clientKey, string clientSecret, string gameID)
	{
		using( AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer") ) {
			using( AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity") ) {
				cls_OpenFeintFacade.CallStatic("Init", ca, gameName, clientKey, clientSecret, gameID);
			}
		}
	}

	public bool isInitialized() {
		return cls_OpenFeintFacade.CallStatic<bool>("isInitialized");
	}

	public bool isUserLoggedIn() {
		return cls_OpenFeintFacade.CallStatic<bool>("isUserLoggedIn");
	}

	public string GetCurrentUserName() {
		return cls_OpenFeintFacade.CallStatic<string>("GetCurrentUserName");
	}

	public string GetUserId() {
		return cls_OpenFeintFacade.CallStatic<string>("GetUserId");
	}

	public void OpenDashboard() {
		cls_OpenFeintFacade.CallStatic("OpenDashboard");
	}

	/// <summary>
	/// The friends list arrives asynchronously: poll AreFriendsFetched, then FinishFetchFriends
	/// returns it as entries "name|AnotherStupidDivider|id" joined by "|BIGSTUPIDSTRINGDIVIDER|".
	/// </summary>
	public void StartFetchFriends() {
		cls_OpenFeintFacade.CallStatic("StartFetchFriends");
	}

	public bool AreFriendsFetched() {
		return cls_OpenFeintFacade.CallStatic<bool>("AreFriendsFetched");
	}

	public string FinishFetchFriends() {
		return cls_OpenFeintFacade.CallStatic<string>("FinishFetchFriends");
	}

	public void SubmitAchievement(int achievementID) {
		cls_OpenFeintFacade.CallStatic("SubmitAchievement", achievementID);
	}
}
