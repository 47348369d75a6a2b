/*
 * Keeps the player's music and sound-effect volumes and six on/off preferences in one lazily
 * created shared instance, stored as a single comma-separated key=value string under one
 * PlayerPrefs entry. The constructor reads and parses that string once. Every property setter
 * updates its field and then rewrites all eight values, and the two volume setters also pass the
 * new level to AudioMgr. Saving does nothing until loading has finished, so the defaults cannot
 * overwrite stored values before they have been read.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Text;
using Bridaro.Communications.Http;

public class GameOptions
{
    /// <summary>
    /// The one PlayerPrefs entry that holds every option together.
    /// </summary>
    private const string PLAYERPREFS_KEY = "Options";

    /// <summary>
    /// Key names inside the stored string; LoadGameOption matches them exactly, so renaming one
    /// leaves a previously stored value unread.
    /// </summary>
    private const string MUSIC_KEY = "music";
    private const string SFX_KEY = "sfx";
    private const string FBMSG_CHAPTER_KEY = "fbMsgChapter";
    private const string FBMSG_CHALLENGE_KEY = "fbMsgChallenge";
    private const string FBMSG_MPRESULT_KEY = "fbMsgMultiplayerResult";
    private const string FBMSG_DLC_KEY = "fbMsgDLC";
    private const string REPLAY_KEY = "showEnemyInstigatedCombat";
    private const string SPELL_KEY = "showSpellsIfNoneAvailable";

    /// <summary>
    /// Set to true only after LoadGameOptions has parsed the stored string; SaveGameOptions writes
    /// nothing while it is false.
    /// </summary>
    private bool _loadedGameOptions;

    /// <summary>
    /// These defaults remain whenever the stored string has no entry for the key, as on a first run
    /// when the string is empty.
    /// </summary>
    private float _musicVolume = 1f;
    private float _sfxVolume = 1f;
    private bool _fbMsgChapter = true;
    private bool _fbMsgChallenge = true;
    private bool _fbMsgMultiplayerResult = true;
    private bool _fbMsgDLC = true;
    private bool _showEnemyInstigatedCombat = true;
    private bool _showSpellsIfNoneAvailable = true;

    private GameOptions()
    {
        LoadGameOptions();
    }

    private static GameOptions _instance = null;
    /// <summary>
    /// The first call builds the instance, and the constructor loads the stored options; later
    /// calls return that same object.
    /// </summary>
    public static GameOptions GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameOptions();
        }

        return _instance;
    }

    /// <summary>
    /// Writes the current values once more when the garbage collector finalizes the object.
    /// </summary>
    ~GameOptions()
    {
        SaveGameOptions();
    }

    private void SaveGameOptions()
    {
        if (_loadedGameOptions)
        {
            // Invariant culture keeps the decimal point as '.', so a value can never contain the
            // ',' separator; e.g. "music=0.5,sfx=1,fbMsgChapter=True,...". Booleans are written as
            // "True"/"False", which bool.Parse reads back.
            string s = MUSIC_KEY + "=" + _musicVolume.ToString(CultureInfo.InvariantCulture);
            s += "," + SFX_KEY + "=" + _sfxVolume.ToString(CultureInfo.InvariantCulture);
            s += "," + FBMSG_CHAPTER_KEY + "=" + _fbMsgChapter;
            s += "," + FBMSG_CHALLENGE_KEY + "=" + _fbMsgChallenge;
            s += "," + FBMSG_MPRESULT_KEY + "=" + _fbMsgMultiplayerResult;
            s += "," + FBMSG_DLC_KEY + "=" + _fbMsgDLC;
            s += "," + REPLAY_KEY + "=" + _showEnemyInstigatedCombat;
            s += "," + SPELL_KEY + "=" + _showSpellsIfNoneAvailable;

            PlayerPrefs.SetString(PLAYERPREFS_KEY, s);
        }
    }

    public float musicVolume
    {
        get
        {
            return _musicVolume;
        }
        set
        {
            // Setting the same volume again skips both the AudioMgr call and the save; the flag
            // setters below save even when the value is unchanged.
            if (value != _musicVolume)
            {
                _musicVolume = value;

                AudioMgr audioMgr = AudioMgr.GetInstance();
                // With no AudioMgr instance, the volume is still stored and saved, only not
                // applied.
                if (audioMgr != null)
                {
                    audioMgr.SetVolume(AudioMgr.CLIP_TYPES.MUSIC, _musicVolume);
                }

                SaveGameOptions();
            }
        }
    }

    public float sfxVolume
    {
        get
        {
            return _sfxVolume;
        }
        set
        {
            if (value != _sfxVolume)
            {
                _sfxVolume = value;

                AudioMgr audioMgr = AudioMgr.GetInstance();
                if (audioMgr != null)
                {
                    audioMgr.SetVolume(AudioMgr.CLIP_TYPES.SFX, _sfxVolume);
                }

                SaveGameOptions();
            }
        }
    }

    public bool fbMsgChapter
    {
        get
        {
            return _fbMsgChapter;
        }
        set
        {
            _fbMsgChapter = value;
            SaveGameOptions();
        }
    }

    public bool fbMsgChallenge
    {
        get
        {
            return _fbMsgChallenge;
        }
        set
        {
            _fbMsgChallenge = value;
            SaveGameOptions();
        }
    }

    public bool fbMsgMultiplayerResult
    {
        get
        {
            return _fbMsgMultiplayerResult;
        }
        set
        {
            _fbMsgMultiplayerResult = value;
            SaveGameOptions();
        }
    }

    public bool fbMsgDLC
    {
        get
        {
            return _fbMsgDLC;
        }
        set
        {
            _fbMsgDLC = value;
            SaveGameOptions();
        }
    }

    public bool showEnemyInstigatedCombat
    {
        get
        {
            return _showEnemyInstigatedCombat;
        }
        set
        {
            _showEnemyInstigatedCombat = value;
            SaveGameOptions();
        }
    }

    public bool showSpellsIfNoneAvailable
    {
        get
        {
            return _showSpellsIfNoneAvailable;
        }
        set
        {
            _showSpellsIfNoneAvailable = value;
            SaveGameOptions();
        }
    }

    private void LoadGameOptions()
    {
        if (!_loadedGameOptions)
        {
            // load options
            string s  = PlayerPrefs.GetString(PLAYERPREFS_KEY, string.Empty);
            // An empty stored string splits into one empty entry, which fails the length check
            // below, so every default stays.
            string[] options = s.Split(',');
            foreach (string option in options)
            {
                string[] keyValue = option.Split('=');
                // Entries without exactly one '=' are skipped silently.
                if (keyValue.Length == 2)
                {
                    LoadGameOption(keyValue[0], keyValue[1]);
                }
            }

            // Set only after all entries are parsed, which allows the setters to save from then
            // on.
            _loadedGameOptions = true;
        }
    }

    private void LoadGameOption(string key, string value)
    {
        // Unknown keys match no case and are ignored.
        switch (key)
        {
            case MUSIC_KEY:
                    // A value that does not parse throws a FormatException that leaves the
                    // constructor, so GetInstance never assigns the instance.
                    this._musicVolume = float.Parse(value, CultureInfo.InvariantCulture);
                    break;
            case SFX_KEY:
                    this._sfxVolume = float.Parse(value, CultureInfo.InvariantCulture);
                    break;
            case FBMSG_CHAPTER_KEY:
                    this._fbMsgChapter = bool.Parse(value);
                    break;
            case FBMSG_CHALLENGE_KEY:
                    this._fbMsgChallenge = bool.Parse(value);
                    break;
            case FBMSG_MPRESULT_KEY:
                    this._fbMsgMultiplayerResult = bool.Parse(value);
                    break;
            case FBMSG_DLC_KEY:
                this._fbMsgDLC = bool.Parse(value);
                break;
            case REPLAY_KEY:
                this._showEnemyInstigatedCombat = bool.Parse(value);
                break;
            case SPELL_KEY:
                this._showSpellsIfNoneAvailable = bool.Parse(value);
                break;
        }
    }

}
