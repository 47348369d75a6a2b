// Plain stand-in for the Java sign-in plug-in com.unity3d.Plugin.OpenFeintFacade that the game's
// OpenFeintFacade reaches through AndroidJavaClass. It talks to no service: after Init it is
// initialised but nobody is logged in until the host or a test calls LogIn(id, name); it records the
// dashboard openings and the achievements submitted, and hands out the friends then given to AddFriend.
using System.Collections.Generic;

namespace com.unity3d.Plugin
{
	public static class OpenFeintFacade
	{
		public const string ENTRY_DIVIDER = "|BIGSTUPIDSTRINGDIVIDER|";
		public const string FIELD_DIVIDER = "|AnotherStupidDivider|";

		public static bool initialized;
		public static string userName;		// null while nobody is logged in
		public static string userId;
		public static int dashboardOpenCount;
		public static readonly List<int> submittedAchievements = new List<int>();
		public static readonly List<KeyValuePair<string, string>> friends = new List<KeyValuePair<string, string>>();	// id, name
		static bool _friendsFetched;

		// the host's and tests' hooks: the signed-in user, then their friends
		public static void LogIn(string id, string name) { userId = id; userName = name; friends.Clear(); }

		public static void AddFriend(string id, string name) { friends.Add(new KeyValuePair<string, string>(id, name)); }

		public static void LogOut() { userName = null; userId = null; friends.Clear(); }

		public static void Reset()
		{
			initialized = false;
			LogOut();
			dashboardOpenCount = 0;
			submittedAchievements.Clear();
			_friendsFetched = false;
		}

		// called by the game
		public static void Init(object activity, string gameName, string clientKey, string clientSecret, string gameID) { initialized = true; }

		public static bool isInitialized() { return initialized; }

		public static bool isUserLoggedIn() { return userName != null; }

		public static string GetCurrentUserName() { return userName ?? string.Empty; }

		public static string GetUserId() { return userId ?? string.Empty; }

		public static void OpenDashboard() { dashboardOpenCount++; }

		// the list is at hand at once, but only for a logged-in user
		public static void StartFetchFriends() { _friendsFetched = isUserLoggedIn(); }

		public static bool AreFriendsFetched() { return _friendsFetched; }

		// each friend as name, then id: the game reads the first as the name and the second as the id
		public static string FinishFetchFriends()
		{
			_friendsFetched = false;
			List<string> entries = new List<string>();
			foreach (KeyValuePair<string, string> friend in friends)
				entries.Add(friend.Value + FIELD_DIVIDER + friend.Key);
			return string.Join(ENTRY_DIVIDER, entries);
		}

		public static void SubmitAchievement(int achievementID) { submittedAchievements.Add(achievementID); }
	}
}
