using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioMgrAndroid : AudioMgr
{
  AudioSource[] _audioSources;

  public AudioMgrAndroid()
  {
      
  }

  protected override void Initialize()
  {
    // Each slot gets its own AudioSource object, parented next to the level manager and kept
    // across scene loads.
    _audioSources = new AudioSource[MAX_CLIPS_AT_ONCE];

    //Initialize Audio Sources
    for(int i=0; i<_audioSources.Length; i++)
    {
      GameObject source = new GameObject("AudioSource"+i);
      _audioSources[i] = source.AddComponent(typeof(AudioSource)) as AudioSource;
      source.transform.parent = LevelManager.GetInstance().transform.parent;
      DontDestroyOnLoad(source);
    }
  }

  protected override bool PlaySoundForPlatform(string filename, float volume)
  {
    // Strips the extension and loads from Resources/Audio; a filename without "." throws here.
    string clipName = filename.Substring(0, filename.LastIndexOf("."));

    AudioClip clip = Resources.Load("Audio/"+clipName) as AudioClip;

    if (clip != null)
    {
      return PlayClipOnEmptySource(clip, volume);
    }
    else
    {
      Debug.LogWarning("Cannot find AudioClip "+clipName);
    }

    return false;
  }

  private bool PlayClipOnEmptySource(AudioClip clip, float volume)
  {
    for (int i=0; i<_audioSources.Length; i++)
    {
      if (!_audioSources[i].isPlaying)
      {
        _audioSources[i].PlayOneShot(clip, volume);

        // Completion is reported by a timer of the clip's length, since PlayOneShot gives no
        // callback.
        StartCoroutine(NotifyClipFinished(clip.name,clip.length));
        return true;
      }
    }

    return false;
  }

  IEnumerator NotifyClipFinished(string clipName, float waitTime)
  {
    yield return new WaitForSeconds(waitTime);
    OnSoundFinished(clipName);
  }
}
