/*
 * Base for the modes the audio manager consults: every hook does nothing by default and
 * ShouldPlayFile allows each file, so a subclass overrides only what it needs.
 */
using UnityEngine;

public abstract class AudioMode : MonoBehaviour
{
  protected AudioMode()
  {

  }
  
  public virtual void OnClipFinished(string clip, AudioMgr.CLIP_TYPES type, object data)
  {

  }
  
  public virtual void OnAllClipsFinished()
  {
    
  }

  public virtual void PlayClip(string clip)
  {

  }

  public virtual void OnActivated()
  {
    
  }
  
  public virtual void OnDeactivated()
  {
    
  }

  public virtual bool ShouldPlayFile(string clip, AudioMgr.CLIP_TYPES type, object data)
  {
    return true;
  }
}
