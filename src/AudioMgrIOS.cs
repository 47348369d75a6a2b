/*
 * Gives the base manager a platform layer that plays nothing: on the iPhone player PlayFile
 * returns at once, and elsewhere the base bookkeeping runs while no sound is produced.
 */
using UnityEngine;

public class AudioMgrIOS : AudioMgr
{
  public AudioMgrIOS()
  {
      
  }

  public override void PlayFile(string filename, float pitch, bool loop, CLIP_TYPES type, object data)
  {
    //sound on IPhone crashes right now
    if (Application.platform == RuntimePlatform.IPhonePlayer)
    {
      return;
    }
    else
    {
      base.PlayFile(filename, pitch, loop, type, data);
    }
  }

  protected override void Initialize()
  {

  }
  
  protected override bool PlaySoundForPlatform(string filename, float volume)
  {
    // Returning true lets the base mark a slot as playing; this class never calls OnSoundFinished,
    // so such slots are freed only by StopClip.
    return true;
  }
  
  /// <summary>
  /// Nothing plays, so nothing is stopped.
  /// </summary>
  protected override void StopSoundForPlatform(string filename)
  {
  }

  private bool PlayClipOnEmptySource(AudioClip clip, float volume)
  {
    return true;
  }
}
