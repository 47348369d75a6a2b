/*
 * Plays generic UI sounds for exact IDs and a startup sound; the static flag is shared by every
 * instance, so only the first instance to start in a run plays it.
 */
using UnityEngine;

public class UIAudioPackage : AudioPackage 
{
	public string startupSoundFile;
	public string buttonPressFile;
	public string inviteSentFile;
	
	private static bool _alreadyPlayedStartupSound = false;
	
	/// <summary>
	/// Unknown IDs are ignored, and false is returned even for IDs that were played; 0 as data is
	/// MISC's value.
	/// </summary>
	public override bool PlayClip(string clip)
	{
		switch(clip)
		{
			case "BUTTON_PRESS":
			PlayClip(buttonPressFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, 0);
			break;

			case "INVITE_SENT":
			PlayClip(inviteSentFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, 0);
			break;
		}
		
		return false;
	}
	
	private void Start()
	{
		AudioMgr.GetInstance().AddAudioPackage(this);
		if(!_alreadyPlayedStartupSound)
		{
			AudioMgr.GetInstance().PlayFile(startupSoundFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, 0);
			_alreadyPlayedStartupSound = true;
		}
	}
}
