using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton base for audio. The first GetInstance adds the platform subclass to the level
/// manager's object; subclasses supply the actual playback.
/// </summary>
public abstract class AudioMgr : MonoBehaviour
{
  public enum CLIP_TYPES
  {
    SFX,
    MUSIC,
    COUNT
  }

  protected const float UPDATE_FREQUENCY = 0.4f;

  /// <summary>
  /// Sets both the concurrent-clip cap and the number of source slots.
  /// </summary>
  protected const int MAX_CLIPS_AT_ONCE = 3;

  private class AudioSourceData
  {
    public string filename;
    public bool isPlaying;
    public CLIP_TYPES type;
    public object data;
  }

  private static AudioMgr _instance;

  private AudioSourceData[] _audioSources;
  protected float[] _volumes;

  protected AudioMode _mode;

  private List<AudioPackage> _audioPackages = new List<AudioPackage>();

  private int _numPlaying = 0;

  //Method defined in your platform class
  protected abstract void Initialize();
  protected abstract bool PlaySoundForPlatform(string filename, float volume);
  protected abstract void StopSoundForPlatform(string filename);

  protected AudioMgr()
  {

  }

  public static AudioMgr GetInstance()
  {
    if (_instance == null)
    {
      //Confirm AudioMgr GameObject is attached to persistant object
      GameObject persistantObject = LevelManager.GetInstance().gameObject;

      // Platforms not listed leave _instance null, and GetInstance returns null.
      switch (Platform.GetInstance().platform)
      {
        case Platform.PLATFORM.IPHONE:
        case Platform.PLATFORM.IPAD:
		  _instance = persistantObject.AddComponent(typeof(AudioMgrAndroid)) as AudioMgr;
          break;
        case Platform.PLATFORM.WEBPLAYER:
          _instance = persistantObject.AddComponent(typeof(AudioMgrWeb)) as AudioMgr;
          break;
        case Platform.PLATFORM.ANDROID:
          _instance = persistantObject.AddComponent(typeof(AudioMgrAndroid)) as AudioMgr;
          break;
        case Platform.PLATFORM.APPUP:
          _instance = persistantObject.AddComponent(typeof(AudioMgrAndroid)) as AudioMgr;
          break;
      }
    }

    return _instance;
  }

  /// <summary>
  /// ShouldPlayFile is used by Audio Packages to play sound.
  /// If three or more sounds are currently playing, no sound will play.
  /// If the current audio mode decides a sound should not be played the sound will not play.
  /// </summary>
  /// <param name="clip">Full Filename of the clip</param>
  /// <param name="type">Clip type CLIP_TYPES</param>
  /// <param name="data">Cached data relating to this clip</param>
  public bool ShouldPlayFile(string clip, CLIP_TYPES type, object data)
  {
    // The cap is skipped in the editor. With no mode set, any file may play.
    if (!Application.isEditor && _numPlaying >= MAX_CLIPS_AT_ONCE)
    {
      return false;
    }

    if(_mode == null || _mode.ShouldPlayFile(clip, type, data))
    {
      return true;
    }

    return false;
  }

  public void PlayClip(string clip)
  {
    //check through all the packages first
    foreach(AudioPackage package in _audioPackages)
    {
      // The first package that accepts the clip wins; the mode plays it only when no package does.
      if(package.PlayClip(clip))
      {
        //package was able to play it, return
        return;
      }
    }

    //play the sound on the mode
    if(_mode != null)
    {
      _mode.PlayClip(clip);
    }
      
  }

  public virtual void PlayFile(string filename, float pitch, bool loop, CLIP_TYPES type, object data)
  {
      Debug.Log("Playfile AudioMgrBase");
    if (filename == string.Empty) return;

    AudioSourceData currentSource = FindOpenSource();

    // With all slots busy, the request is dropped silently.
    if (currentSource == null) return;

    // At zero volume nothing plays and the slot stays free.
    if (_volumes[(int)type] > 0f)
    {
      if (PlaySoundForPlatform(filename, _volumes[(int)type]))
      {
        currentSource.filename = filename;
        currentSource.isPlaying = true;
        currentSource.type = type;
        currentSource.data = data;
        // Only successful plays are counted; OnClipFinished decrements the count.
        _numPlaying++;
      }
    }
  }

  private void OnClipFinished(string clip, CLIP_TYPES type, object data)
  {
    if(_mode != null)
    {
      _mode.OnClipFinished(clip, type, data);
    }
      _numPlaying--;
    // Nothing plays any more, so the mode may start its background again.
    if(_numPlaying == 0 && _mode != null)
    {
      _mode.OnAllClipsFinished();
    }
  }

  /// <summary>
  /// Frees the slots that play the clip and stops it on the platform. A stop reports nothing to the
  /// mode: neither the clip's finish nor all finished.
  /// </summary>
  public void StopClip(string clip)
  {
    foreach (AudioSourceData data in _audioSources)
    {
      if (data.isPlaying && data.filename == clip)
      {
        data.isPlaying = false;
        _numPlaying--;
        StopSoundForPlatform(clip);
      }
    }
  }

  public void StopAll()
  {
  }

  /// <summary>
  /// type must be SFX or MUSIC; COUNT is outside the array.
  /// </summary>
  public void SetVolume(CLIP_TYPES type, float volume)
  {
    _volumes[(int)type] = volume;
  }

  /// <summary>
  /// The mode replaced is deactivated first; null, as a level goes, leaves no mode.
  /// </summary>
  public void SetMode(AudioMode mode)
  {
    if (_mode != null)
    {
      _mode.OnDeactivated();
    }
    _mode = mode;
    if (_mode != null)
    {
      _mode.OnActivated();
    }
  }

  public void AddAudioPackage(AudioPackage package)
  {
    _audioPackages.Add(package);
  }

  public void RemoveAudioPackage(AudioPackage package)
  {
    _audioPackages.Remove(package);
  }

  private void Awake()
  {
    // Volumes default to 1 and then take the saved options. Initialize runs last so subclasses see
    // them.
    _audioSources = new AudioSourceData[MAX_CLIPS_AT_ONCE];

    for (int i = 0; i < MAX_CLIPS_AT_ONCE; i++)
    {
      _audioSources[i] = new AudioSourceData();
    }

    _volumes = new float[(int)CLIP_TYPES.COUNT];

    for (int i = 0; i < _volumes.Length; i++)
    {
      _volumes[i] = 1f;
    }

    _volumes[(int)CLIP_TYPES.SFX] = GameOptions.GetInstance().sfxVolume;
    _volumes[(int)CLIP_TYPES.MUSIC] = GameOptions.GetInstance().musicVolume;

    Initialize();
  }

  /// <summary>
  /// Platform timers report the clip name without its extension, so "hit.wav" in a slot matches
  /// "hit" through the second branch. Stored filenames need a "." or Substring throws.
  /// </summary>
  protected void OnSoundFinished(string filename)
  {
    foreach (AudioSourceData data in _audioSources)
    {
      if (data.isPlaying && data.filename == filename)
      {
        data.isPlaying = false;
        OnClipFinished(filename, data.type, data.data);
      }
      else if (data.isPlaying && data.filename != null && data.filename.Substring(0, data.filename.LastIndexOf(".")) == filename)
      {
        data.isPlaying = false;
        OnClipFinished(filename, data.type, data.data);
      }
    }
  }

  private AudioSourceData FindOpenSource()
  {
    for (int i = 0; i < MAX_CLIPS_AT_ONCE; i++)
    {
      if (!_audioSources[i].isPlaying)
      {
        return _audioSources[i];
      }
    }

    return null;
  }
}
