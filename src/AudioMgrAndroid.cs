/*
 * Plays audio by loading clips from Resources on demand and playing them on a small pool of
 * AudioSource objects, one per slot of the base manager. PlaySoundForPlatform hands a loaded clip
 * to the first idle source, which starts a coroutine that waits the clip's length and then reports
 * the finish to the base through OnSoundFinished. StopSoundForPlatform stops the matching sources
 * and bumps their play counters, so the waiting coroutine for that play reports nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioMgrAndroid : AudioMgr
{
  AudioSource[] _audioSources;
  // Counts each source's plays, so the timer of a play that was stopped reports nothing.
  int[] _plays;

  public AudioMgrAndroid()
  {
      
  }

  protected override void Initialize()
  {
    _audioSources = new AudioSource[MAX_CLIPS_AT_ONCE];
    _plays = new int[MAX_CLIPS_AT_ONCE];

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
    // Everything from the last dot on is dropped, so "hit.wav" loads Audio/hit; a filename with no
    // dot makes LastIndexOf return -1, and Substring throws.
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
        _audioSources[i].clip = clip;
        _audioSources[i].PlayOneShot(clip, volume);

        // ++_plays[i] gives this play its own number; if the source is stopped or reused before
        // the wait ends, the counter has moved on and this coroutine stays silent.
        StartCoroutine(NotifyClipFinished(clip.name,clip.length,i,++_plays[i]));
        return true;
      }
    }

    return false;
  }

  protected override void StopSoundForPlatform(string filename)
  {
    string clipName = filename.Substring(0, filename.LastIndexOf("."));

    for (int i=0; i<_audioSources.Length; i++)
    {
      if (_audioSources[i].isPlaying && _audioSources[i].clip.name == clipName)
      {
        _audioSources[i].Stop();
        _plays[i]++;
      }
    }
  }

  IEnumerator NotifyClipFinished(string clipName, float waitTime, int source, int play)
  {
    yield return new WaitForSeconds(waitTime);
    if (_plays[source] == play)
    {
      OnSoundFinished(clipName);
    }
  }
}
