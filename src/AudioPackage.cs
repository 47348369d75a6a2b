/*
 * Sound sources register with the audio manager in Start and unregister in OnDisable, and their
 * plays go through the manager's ShouldPlayFile check before PlayFile is called.
 */
using UnityEngine;

public abstract class AudioPackage : MonoBehaviour
{
  private bool _shuttingDown = false;

  protected AudioPackage()
  {
    
  }

  public virtual bool PlayClip(string clip)
  {
    return false;
  }

  private void OnApplicationQuit()
  {
    // Set on quit so that OnDisable does not reach for the manager while the application shuts
    // down.
    _shuttingDown = true;
  }

  private void OnDisable()
  {
    if(!_shuttingDown)
    {
      AudioMgr.GetInstance().RemoveAudioPackage(this);
    }
  }

  private void Start()
  {
    AudioMgr.GetInstance().AddAudioPackage(this);
  }

  protected void PlayClip(string filename, float pitch, bool loop, AudioMgr.CLIP_TYPES type, object data)
  {
    if(AudioMgr.GetInstance().ShouldPlayFile(filename, type, data))
    {
      AudioMgr.GetInstance().PlayFile(filename, pitch, loop, type, data);
    }
  }
}
