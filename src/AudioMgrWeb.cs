/*
 * Loads every AudioClip under the Resources folder "Audio" once in Initialize, then plays clips
 * found by name on a small pool of AudioSources. A play takes the first idle source and starts a
 * coroutine that waits the clip's length before reporting the finish to the base manager. Stopping
 * a clip bumps that source's play counter so the waiting coroutine stays silent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioMgrWeb : AudioMgr
{
  Object[] _audioClips;
  AudioSource[] _audioSources;
  // Counts each source's plays, so the timer of a play that was stopped reports nothing.
  int[] _plays;

  public AudioMgrWeb()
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
      
      _audioClips = Resources.LoadAll("Audio", typeof(AudioClip));
  }

  protected override bool PlaySoundForPlatform(string filename, float volume)
  {
    string clipName = filename.Substring(0, filename.LastIndexOf("."));

    // The search is linear over all loaded clips and the first whose name equals the filename
    // without its extension wins; no match returns false, so the base leaves its slot free.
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
        _audioSources[i].clip = clip;
        _audioSources[i].PlayOneShot(clip, volume);

        // ++_plays[i] numbers this play so that only its own coroutine may report it.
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
    // Only the latest play on this source may report; e.g. play 3 is stopped, the counter becomes
    // 4, and the coroutine sees 4 != 3 and returns without calling OnSoundFinished.
    if (_plays[source] == play)
    {
      OnSoundFinished(clipName);
    }
  }
}
