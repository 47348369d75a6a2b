using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioMgrWeb : AudioMgr
{
  Object[] _audioClips;
  AudioSource[] _audioSources;

  public AudioMgrWeb()
  {

  }

  protected override void Initialize()
  {
    _audioSources = new AudioSource[MAX_CLIPS_AT_ONCE];
    
      //Initialize Audio Sources
      for(int i=0; i<_audioSources.Length; i++)
      {
        GameObject source = new GameObject("AudioSource"+i);
        _audioSources[i] = source.AddComponent(typeof(AudioSource)) as AudioSource;
        source.transform.parent = LevelManager.GetInstance().transform.parent;
        DontDestroyOnLoad(source);
      }
      
      // All clips are loaded once up front; lookups then scan them by name without the extension.
      _audioClips = Resources.LoadAll("Audio", typeof(AudioClip));
  }

  protected override bool PlaySoundForPlatform(string filename, float volume)
  {
    // A filename without "." throws here.
    string clipName = filename.Substring(0, filename.LastIndexOf("."));

    foreach (AudioClip clip in _audioClips)
    {
      if (clip.name == clipName)
      {
        return PlayClipOnEmptySource(clip, volume);
      }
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

        // Completion is reported by a timer of the clip's length and matched by name in
        // OnSoundFinished.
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
