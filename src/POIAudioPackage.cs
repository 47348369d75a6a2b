/*
 * Plays sounds for one POI type: it registers itself with AudioMgr in Start, accepts IDs shaped
 * "<POI type name>_<ACTION>", and returns true only after it has played something.
 */
using UnityEngine;

public class POIAudioPackage : AudioPackage 
{
	public Constants.MapMode.POI_TYPE poi;
	public string selectedFile;
	
	private AudioMgr _audioMgr;
	
	/// <summary>
	/// Example: with poi set to RUIN and clip "RUIN_SELECTED", IndexOf is 0, chopIndex is 5 and
	/// chopped is "SELECTED"; IDs that do not start with the name return false.
	/// </summary>
	public override bool PlayClip(string clip)
	{
		string actualNameOfSquad = poi.ToString();
		if(clip.IndexOf(actualNameOfSquad) != 0)
			return false;
		
		// +1 cuz of the undersocre
		int chopIndex = actualNameOfSquad.Length + 1;
		
		string chopped = clip.Substring(chopIndex, clip.Length - chopIndex);
		
		switch(chopped)
		{
			case "SELECTED":
			PlayClip(selectedFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
			break;
			
			default:
			return false;
		}
		
		return true;
	}
	
	private void Start()
	{
		_audioMgr = AudioMgr.GetInstance();
		_audioMgr.AddAudioPackage(this);
	}
}
