/*
 * Keeps one shared registry of partial game states and saves their indexed string values as
 * XML-like text in PlayerPrefs, then loads them back. Saving walks the registered states in order
 * and writes each name with values indexed from zero. Loading reads the text with TinyXmlReader,
 * finds each state by name and hands it its values by index. States must be registered before a
 * load, because values for unregistered names are skipped.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameStateManager
{
    private ArrayList _partialGameStates;
    private ArrayList _deadPGSs;

    private static GameStateManager _instance;

    /// <summary>
    /// Text from the last save and the key it goes under, held until WriteImmediate stores it;
    /// empty means nothing is pending.
    /// </summary>
    string _pendingState = String.Empty;
    string _pendingStateFile = String.Empty;

    private GameStateManager() {
        _partialGameStates = new ArrayList();
        _deadPGSs = new ArrayList();
    }
    private static Profiler.ProfiledFunction _pfSaveGameState = new Profiler.ProfiledFunction("GameStateManager::SaveGameState()");

    /// <summary>
    /// Creates the manager on the first call; after ClearInstance, the next call makes a fresh one
    /// with no states.
    /// </summary>
    public static GameStateManager GetInstance() {
        if (_instance == null) {
            _instance = new GameStateManager();
        }

        return _instance;
    }

    public static void ClearInstance() {
        _instance = null;
    }

    public bool LoadGameState() { // level specific
        return LoadGameState(LevelManager.SaveNameForLevel());
    }

    /// <summary>
    /// Returns false if the first two elements are missing; the second element's content is the
    /// version, and int.Parse throws if it is not numeric.
    /// </summary>
    private bool _Load(string xml) { // level independent
        TinyXmlReader reader = new TinyXmlReader(xml);

        if (!reader.Read())
            return false;

        if (!reader.Read())
            return false;

        int version = ParseInt(reader.content);
        // On a mismatch, single player returns false, while multiplayer asks for the level select
        // screen and still reads the groups below.
        if (version != 5) {
            string error = "Save file version mismatch. Save version: " + version + " local version: " + 5;
            Debug.LogError(error);

            if ( MapModeManager.GetInstance().isMultiplayer ) {
                LevelManager.GetInstance().LoadLevelSelectScreen();
            }
            else {
                return false;
            }
        }

        // Each group gives its state's name first; a name with no registered state has its values
        // passed over.
        while(reader.Read("GS")) {
            reader.Read();
            string name = reader.content;

            IPartialGameState pgs = FindPartialGameState(name);
            reader.Read();
            while (reader.Read("G")) {
                if (pgs == null) {
                    continue;
                }
                // The key is the tag name after its first character, so "P3" sets index 3.
                int key = int.Parse(reader.tagName.Substring(1));
                string value = reader.content;
                pgs.SetValue(key, value);
                if (!reader.Read("G")) {
                    break;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// A fixed group comes before any registered state. A state named Door with values "1" and "0"
    /// adds &lt;G&gt;&lt;N&gt;Door&lt;/N&gt;&lt;P0&gt;1&lt;/P0&gt;&lt;P1&gt;0&lt;/P1&gt;&lt;/G&gt;.
    /// </summary>
    private string _Save() {
        string result = "<GS><V>" + 5 + "</V><G><N>!N@RPGS!</N><P0>a</P0></G>";
        foreach (IPartialGameState pgs in _partialGameStates) {
            result += "<G>";
            result = result + "<N>" + pgs.GetName() + "</N>";
            for (int i = 0; i < pgs.GetKeyCount(); i++) {
                result = result + "<P" + i + ">" + pgs.GetValue(i) + "</P" + i + ">";
            }
            result += "</G>";
        }
        result += "</GS>";

        return result;
    }

    /// <summary>
    /// Returns false when the key holds an empty string or is absent, since PlayerPrefs.GetString
    /// then returns empty.
    /// </summary>
    public bool LoadGameState(string savefileName) {
        string xml = PlayerPrefs.GetString(savefileName);
        if (xml == String.Empty) {
            return false;
        }
        return _Load(xml);
    }

    public void SaveGameState() { // level specific
        SaveGameState(false);
    }

    public void SaveGameState(bool writeImmediately) { // level specific
        SaveGameState(LevelManager.SaveNameForLevel(), writeImmediately);
    }

    /// <summary>
    /// Stores the pending text and clears it, returning what was written, or empty if nothing was
    /// pending.
    /// </summary>
    public string WriteImmediate() {
        if (_pendingState == string.Empty) return string.Empty;

        PlayerPrefs.SetString(_pendingStateFile, _pendingState);

        string result = _pendingState;

        _pendingState = _pendingStateFile = string.Empty;

        return result;
    }

    public void SaveGameState(string savefileName, bool writeImmediately) { // level independent
        string result = _Save();
        _pendingState = result;
        _pendingStateFile = savefileName;

        WriteImmediate();


        _pfSaveGameState.End();
    }

    /// <summary>
    /// Clearing the pending text stops a later WriteImmediate from writing the deleted save back.
    /// </summary>
    public void ClearGameState() {
        _pendingStateFile = string.Empty;
        _pendingState = string.Empty;
        PlayerPrefs.DeleteKey(LevelManager.SaveNameForLevel());
    }

    public void ClearCheckpoint() {
        _pendingStateFile = string.Empty;
        _pendingState = string.Empty;
        PlayerPrefs.DeleteKey(LevelManager.CheckpointNameForLevel());
    }

    /// <summary>
    /// Returns the first state with that name, or null.
    /// </summary>
    public IPartialGameState FindPartialGameState(string name) {
        foreach (IPartialGameState pgs in _partialGameStates) {
            if (pgs != null && pgs.GetName() == name)
                return pgs;
        }
        return null;

    }

    public void AddPartialGameState(IPartialGameState pgs) {
        _partialGameStates.Add(pgs);
    }

    public void RemovePartialGameState(IPartialGameState pgs) {
        _partialGameStates.Remove(pgs);
    }

    /// <summary>
    /// Every registered state, including the killed one, gets OnPGSKilled, because removal comes
    /// after the loop.
    /// </summary>
    public void KillPartialGameState(IPartialGameState pgs) {
        if (pgs == null) return;

        string name = pgs.GetName();

        foreach (IPartialGameState aPGS in _partialGameStates)
            aPGS.OnPGSKilled(name);

        _deadPGSs.Add(name);
        RemovePartialGameState(pgs);
    }


    // Could I have done this in a smarter way? Sure, but I felt that this way makes sense even though it generates garbage.
    public static Vector3 ParseVector3(string str) {   //  "(100.2, 232.2, -34.2)"
        int start = str.IndexOf('(') + 1;
        int end = str.IndexOf(')');

        str = str.Substring(start, end - start);  //  "100.2, 232.2, -34.2"

        string[] arr = str.Split(',');

        return new Vector3(float.Parse(arr[0]), float.Parse(arr[1]), float.Parse(arr[2]));
    }

    /// <summary>
    /// Returns a zero vector when either bracket is missing.
    /// </summary>
    public static Vector2 ParseVector2(string str) {
        int start = str.IndexOf('(') + 1;
        int end = str.IndexOf(')');

        if (start == 0 || end == -1)
            return new Vector2();

        str = str.Substring(start, end - start);

        string[] arr = str.Split(',');

        return new Vector2(float.Parse(arr[0]), float.Parse(arr[1]));
    }

    /// <summary>
    /// Only "false" and "no" in any case, and "0", give false; "2" gives true.
    /// </summary>
    public static bool ParseBool(string str) {
        return !(str.ToLower() == "false" || str == "0" || str.ToLower() == "no");
    }

    public static int ParseInt(string str) {
        return int.Parse(str);
    }
    //very unsafe function, probably breaks when any strings contain a comma
    public static string[] ParseArray(string array) {
        string[] items = new string[]{};
        items = array.Split(',');
        return items;
    }
    /// <summary>
    /// {"a","b"} becomes "a,b," and then "a,b" after the last character is cut; an empty array
    /// gives empty.
    /// </summary>
    public static string ArrayToString(string[] array) {
        string retVal = string.Empty;
        foreach(string s in array) {
            retVal += s + ",";
        }
        retVal = retVal.Substring(0, Mathf.Max(0, retVal.Length - 1));
        return retVal;
    }
}
