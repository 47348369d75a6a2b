/*
 * Keeps per-player activity counters and flags in a string table that is persisted as one
 * PlayerPrefs string, and reports events with parameters through Platform's flurry object. The
 * static constructor loads the table once, and every method that changes it calls _UpdateUserLog,
 * which rewrites the whole string. Counters are stored as strings and parsed on each read; each is
 * keyed either by a fixed name or by a prefix joined to a mission or map name. Challenge events
 * are only reported and never stored.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Logs user interactions into the game, anonymously
/// </summary>
public class UserActivityLog {
    #region Constants
    /// <summary>
    /// The stored string is key=value pairs joined by commas, for example
    /// TimesLaunched=4,CompletedAlpha=2.
    /// </summary>
    private const string PLAYERPREFS_KEY = "Activity";

    /// <summary>
    /// KEY_RESTART_PREFIX, KEY_COMPLETED_PREFIX and KEY_UNITS_LOST are joined to a mission or map
    /// name to form table keys; the rest name event parameters or fixed table entries.
    /// </summary>
    private const string
        KEY_TIMESLAUNCHED = "TimesLaunched",
        KEY_AUTH_FACEBOOK = "AuthToFacebook",
        KEY_MISSION_NAME = "MissionName",
        KEY_RESTART_PREFIX = "Restarted",
        KEY_TIMES_RESTARTED = "TimesRestarted",
        KEY_COMPLETED_PREFIX = "Completed",
        KEY_TIMES_COMPLETED = "TimesCompleted",
        KEY_TIME_ELAPSED = "TimeElapsed",
        KEY_UNITS_LOST = "UnitsLost",
        KEY_CHALLENGE_SENT_PREFIX = "ChallengesSent",
        KEY_CHALLENGE_ACC_PREFIX = "ChallengesAccepted",
        KEY_CHALLENGE_COMP_PREFIX = "ChallengesCompleted",
        KEY_CHALLENGE_FORF_PREFIX = "ChallengesForfeited",
        KEY_NUM_CHALLENGES = "ChallengeCount",
        KEY_TURNS_PLAYED = "TurnsPlayed",
        KEY_MAP_NAME = "MapName",
        KEY_FRIEND_COUNT = "FriendCount",
        KEY_LOGIN_SPAN = "LastLoginTimespan",
        KEY_SPECIAL_UNLOCK_MP04 = "SpecialUnlock_MP04",
        KEY_REVIEW_PROMPT_DISPLAYED = "PromptedForReview";
    #endregion

    /// <summary>
    /// Static, so the launch is counted at most once per run of the game.
    /// </summary>
    private static bool _launchedMainMenu;
    /// <summary>
    /// Every value is a string; counters are read with int.Parse and flags with bool.Parse.
    /// </summary>
    private static Hashtable _activity;
    
    /// <summary>
    /// Runs before the first use of the class. PlayerPrefs is read only here, so later changes made
    /// to it elsewhere are not seen, and the next save writes this table back over them.
    /// </summary>
    static UserActivityLog() {
        _ParseUserLog();
    }
    #region Public Methods

    /// <summary>
    /// Log the event of the game launching. Only called from the main menu, and then only once
    /// </summary>
    public static void LogHighbornLaunched() {
        if(!_launchedMainMenu) {
            _launchedMainMenu = true;
            // A stored "3" becomes "4", which is saved, and the event reports 4.
            int numLaunches = _activity.ContainsKey(KEY_TIMESLAUNCHED) ?
                int.Parse((string)_activity[KEY_TIMESLAUNCHED]) : 0;
            _activity[KEY_TIMESLAUNCHED] = (numLaunches+1).ToString();
            _UpdateUserLog();

            Hashtable values = new Hashtable();
            values.Add(KEY_TIMESLAUNCHED, _activity[KEY_TIMESLAUNCHED].ToString());
            Platform.GetInstance().flurry.LogEventWithParameters("GameLaunched", values);
        }
    }

    /// <summary>
    /// Log the information collected in a mission
    /// </summary>
    public static void LogMissionCompleted(string missionName, int secondsInPlay) {
        // For missionName "Alpha", the table key and the event name are both "CompletedAlpha".
        string timesCompletedKey = KEY_COMPLETED_PREFIX + missionName;
        int numCompletes = _activity.ContainsKey(timesCompletedKey) ?
            int.Parse((string)_activity[timesCompletedKey]) : 0;
        _activity[timesCompletedKey] = (numCompletes+1).ToString();
        _UpdateUserLog();

        // Read without change: units lost are counted by LocalUnitKilled under the same key, so
        // the mission name must equal the map name used there for the count to be reported.
        string unitsLostKey = KEY_UNITS_LOST + missionName;
        int numUnitsLost = _activity.ContainsKey(unitsLostKey) ?
            int.Parse((string)_activity[unitsLostKey]) : 0;

        Hashtable values = new Hashtable();
        values.Add(KEY_TIMES_COMPLETED, _activity[timesCompletedKey].ToString());
        values.Add(KEY_TIME_ELAPSED, secondsInPlay.ToString());
        values.Add(KEY_UNITS_LOST, numUnitsLost.ToString());
        Platform.GetInstance().flurry.LogEventWithParameters(timesCompletedKey, values);
    }

    public static void LogMissionRestarted(string missionName) {
        string restartKey = KEY_RESTART_PREFIX + missionName;
        // A first restart of "Alpha" stores RestartedAlpha=1 and sends an event named
        // RestartedAlpha with TimesRestarted set to 1.
        int numRestarts = _activity.ContainsKey(restartKey) ?
                int.Parse((string)_activity[restartKey]) : 0;
        _activity[restartKey] = (numRestarts+1).ToString();
        _UpdateUserLog();

        Hashtable values = new Hashtable();
        values.Add(KEY_TIMES_RESTARTED, _activity[restartKey].ToString());
        Platform.GetInstance().flurry.LogEventWithParameters(restartKey, values);
    }

    /// <summary>
    /// The challenge methods send the map name straight to the event without touching the table;
    /// for completion or forfeit they also send the turns and seconds.
    /// </summary>
    public static void LogMultiplayerChallengeSent(string mapName) {
        Hashtable values = new Hashtable();
        values.Add(KEY_MAP_NAME, mapName);
        Platform.GetInstance().flurry.LogEventWithParameters("MultiplayerChallengeSent", values);
    }

    public static void LogMultiplayerChallengeAccepted(string mapName) {
        Hashtable values = new Hashtable();
        values.Add(KEY_MAP_NAME, mapName);
        Platform.GetInstance().flurry.LogEventWithParameters("MultiplayerChallengeAccepted", values);
    }

    public static void LogMultiplayerChallengeCompleted(string mapName, int turnsPlayed, int secondsInPlay) {
        Hashtable values = new Hashtable();
        values.Add(KEY_MAP_NAME, mapName);
        values.Add(KEY_TIME_ELAPSED, secondsInPlay.ToString());
        values.Add(KEY_TURNS_PLAYED, turnsPlayed.ToString());
        Platform.GetInstance().flurry.LogEventWithParameters("MultiplayerChallengeCompleted", values);
    }

    public static void LogMultiplayerChallengeForfeited(string mapName, int turnsPlayed, int secondsInPlay) {
        Hashtable values = new Hashtable();
        values.Add(KEY_MAP_NAME, mapName);
        values.Add(KEY_TIME_ELAPSED, secondsInPlay.ToString());
        values.Add(KEY_TURNS_PLAYED, turnsPlayed.ToString());
        Platform.GetInstance().flurry.LogEventWithParameters("MultiplayerChallengeForfeited", values);
    }

	public static void LogDidLoginToFacebook(int numFriends) {
		// On the first login there is no stored time, so now is used and the reported span is
		// about 0 minutes.
		DateTime lastLogin = _activity.ContainsKey(KEY_LOGIN_SPAN) ? DateTime.Parse((string)_activity[KEY_LOGIN_SPAN]) : DateTime.Now;
		_activity[KEY_LOGIN_SPAN] = DateTime.Now.ToString();
        _UpdateUserLog();

        // The timestamp is saved on every platform, but the event is sent only from the iPhone
        // player.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
			DateTime now = DateTime.Now;
			TimeSpan timespan = now - lastLogin;
            Hashtable values = new Hashtable();
            values.Add(KEY_FRIEND_COUNT, numFriends.ToString());
            // TimeSpan.TotalMinutes is the whole span in minutes; a gap of 2h05m reports "125".
            values.Add(KEY_LOGIN_SPAN, ((int)timespan.TotalMinutes).ToString());
            Platform.GetInstance().flurry.LogEventWithParameters("DidLoginToFacebook", values);
        }
    }

    /// <summary>
    /// Log the killing of a hero unit
    /// </summary>
    public static void LocalUnitKilled(string mapName) {
        if(_activity == null) {
            return;
        }
        // Counts under UnitsLost plus the map name, the same key that LogMissionCompleted reports
        // and ResetUnitsKilled zeroes.
        string unitsLostKey = KEY_UNITS_LOST + mapName;
        int numUnitsLost = _activity.ContainsKey(unitsLostKey) ?
            int.Parse((string)_activity[unitsLostKey]) : 0;
        _activity[unitsLostKey] = (numUnitsLost + 1).ToString();
        _UpdateUserLog();
    }

    /// <summary>
    /// Keep struggling players from have units die when they re-attempt the
    /// current mission by clearing units killed as recorded to this point
    /// </summary>
    public static void ResetUnitsKilled(string mapName) {
        if(_activity == null) {
            return;
        }
        string unitsLostKey = KEY_UNITS_LOST + mapName;
        // Stores "0" instead of removing the key, so a later completion reports 0 units lost.
        _activity[unitsLostKey] = "0";
        _UpdateUserLog();
    }
    #endregion
    #region MP04 Special Unlock
    /// <summary>
    /// Used to determine latency between MP02 victory and being able to download MP04.
    /// </summary>
    public static bool HasSpecialUnlockMp04() {
        string key = KEY_SPECIAL_UNLOCK_MP04;
        // Writing the value back stores "False" on the first query, so the key exists from then
        // on.
        bool hasIt = (_activity.ContainsKey(key)) ? bool.Parse((string)_activity[key]) : false;
        _activity[key] = hasIt.ToString();
        _UpdateUserLog();
        return hasIt;
    }

    public static void EnableSpecialUnlockMp04() {
        string key = KEY_SPECIAL_UNLOCK_MP04;
        _activity[key] = true.ToString();
        _UpdateUserLog();
        // Level locks are refreshed only after the flag is saved.
        LevelManager.GetInstance().RefreshLevelLocks();
    }
    #endregion
    #region Review Prompted

    public static bool HasBeenReviewPrompted() {
        string key = KEY_REVIEW_PROMPT_DISPLAYED;
        // Same read-then-write-back pattern as HasSpecialUnlockMp04: the first call stores
        // "False", and calls return false until SetReviewPrompted runs.
        bool prompted = (_activity.ContainsKey(key)) ? bool.Parse((string)_activity[key]) : false;
        _activity[key] = prompted.ToString();
        _UpdateUserLog();
        return prompted;
    }

    public static void SetReviewPrompted() {
        string key = KEY_REVIEW_PROMPT_DISPLAYED;
        _activity[key] = true.ToString();
        _UpdateUserLog();
    }

    #endregion

    #region Base-Building-Mod Support
    public static void NotifyMissionCompleted(LevelManager.LevelInfo level) {
        if(Constants.DEMO_BUILD) {
            return;
        }
    }

    public static void NotifySentChallenge(string challengedPlayerName) {
    }
	
    public static void NotifyChallengeEnded(string challengerName, bool isWinner) {
    }
	
    private static string BuildAttachmentString(string message) {
        string attachment = "{"
                + "\"name\":\"" + message + "\","
                + "\"href\":\"http://www.facebook.com/apps/application.php?id=YOUR_FACEBOOK_APP_ID\","
                + "\"description\":\"" + StringTable.GetString("FBWALL.DESCRIPTION") + "\","
                + "\"media\":[{\"type\":\"image\",\"src\":\"http://studio.example/hbIconTransparent.png\","
                + "\"href\":\"http://www.facebook.com/apps/application.php?id=YOUR_FACEBOOK_APP_ID\"}],"
                + "\"properties\":{\"Brought to you by\":{\"text\":\"Example Studio, Inc.\","
                + "\"href\":\"http://www.facebook.com/ExampleStudio\"}}"
                + "}";
        return attachment;
    }

    private static string BuildLinksString() {
        string links = "[{ \"text\": \"" + StringTable.GetString("FBWALL.GET_HIGHBORN") +
            "\", \"href\": \"http://studio.example/highborn_redirect.php\"}]";
        return links;
    }
    #endregion
    #region Private Methods

    private static void _ParseUserLog() {
        // Builds a fresh table on each call; with no stored string, PlayerPrefs returns an empty
        // string, which yields no pairs.
        _activity = new Hashtable();
        string userLog = PlayerPrefs.GetString(PLAYERPREFS_KEY);
        string[] keyValuePairs = userLog.Split(',');
        foreach(string pair in keyValuePairs) {
            string[] split = pair.Split('=');
            // A pair without exactly one '=' is skipped, and for a repeated key the first value
            // wins, so keys or values containing ',' or '=' do not survive a reload.
            if(split.Length == 2) {
                if(!_activity.ContainsKey(split[0])) {
                    _activity.Add(split[0], split[1]);
                }
            }
        }
    }

    private static void _UpdateUserLog() {
        string userLog = string.Empty;
        // The whole table is rewritten on every save, in Hashtable enumeration order, which is
        // unspecified.
        foreach(DictionaryEntry entry in _activity) {
            userLog += entry.Key +"=" + entry.Value + ",";
        }
        // Removes the trailing comma; an empty table saves an empty string.
        userLog = userLog.TrimEnd(',');
        PlayerPrefs.SetString(PLAYERPREFS_KEY, userLog);
    }
    #endregion
}
