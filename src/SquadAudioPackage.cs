/*
 * Holds one unit type's sounds: it registers with AudioMgr in Start, and PlayClip plays the file
 * matching a "<unit type name>_<ACTION>" ID. It returns false when the prefix differs, the action
 * is unknown or the matching file or pool is empty.
 */
using UnityEngine;

public class SquadAudioPackage : AudioPackage 
{
	public Constants.UNIT_TYPES squad;
	public string selectedFile;
	public string weaponFile;
	public string weaponHitFile;
	public string[] hurtsFiles;
	public string[] deathsFiles;
	
	/// <summary>
	/// Pitch range for hurt and death sounds; both default to 1.0, so pitch does not vary unless
	/// they are set on the component.
	/// </summary>
	public float minHurtDeathPitch = 1.0f;
	public float maxHurtDeathPitch = 1.0f;
	
	private AudioMgr _audioMgr;
	
	/// <summary>
	/// After the prefix and underscore, the rest must match a case exactly, so "WEAPON" and
	/// "WEAPON_HIT" are separate cases; for example "WEAPON_HIT" has chopped equal to "WEAPON_HIT",
	/// not "WEAPON".
	/// </summary>
	public override bool PlayClip(string clip)
	{
		string actualNameOfSquad = squad.ToString();
		if(clip.IndexOf(actualNameOfSquad) != 0)
			return false;
		
		// +1 cuz of the undersocre
		int chopIndex = actualNameOfSquad.Length + 1;
		
		string chopped = clip.Substring(chopIndex, clip.Length - chopIndex);
		
		switch(chopped)
		{
			case "SELECTED":
			if(selectedFile == string.Empty)
				return false;
			
			PlayClip(selectedFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
			
			break;
			
			case "WEAPON":
			if(weaponFile == string.Empty)
				return false;
			
			PlayClip(weaponFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
			
			break;
			
			case "WEAPON_HIT":
			if(weaponHitFile == string.Empty)
				return false;
			
			PlayClip(weaponHitFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
			break;
			
			// Returns true as soon as the delayed call is scheduled. The sound starts 0 to 0.25 s
			// later via Invoke by method name, and PlayHurtSound checks the pool again before
			// picking from it.
			case "HURT":
			{
				if(hurtsFiles.Length == 0)
					return false;
				
				Invoke("PlayHurtSound", UnityEngine.Random.Range(0.0f, 0.25f));
				
				return true;
			}
			
			case "DEATH":
			{
				if(deathsFiles.Length == 0)
					return false;
				
				Invoke("PlayDeathSound", UnityEngine.Random.Range(0.0f, 0.25f));
				
				return true;
			}
			
			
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
	
	private void PlayHurtSound()
	{
		if(hurtsFiles.Length == 0)
			return;
		
		// Picks a random file and a pitch between minHurtDeathPitch and maxHurtDeathPitch.
		PlayClip(hurtsFiles[UnityEngine.Random.Range(0, hurtsFiles.Length)], UnityEngine.Random.Range(minHurtDeathPitch, maxHurtDeathPitch), false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
	}
	
	private void PlayDeathSound()
	{
		if(deathsFiles.Length == 0)
			return;
		
		PlayClip(deathsFiles[UnityEngine.Random.Range(0, deathsFiles.Length)], UnityEngine.Random.Range(minHurtDeathPitch, maxHurtDeathPitch), false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
	}
}
