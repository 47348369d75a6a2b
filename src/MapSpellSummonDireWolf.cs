using UnityEngine;
using System.Collections;

/// <summary>
/// Places every map object named Summon_DireWolf1, 2, and so on next to the caster at full health
/// and ready to act.
/// </summary>
public class MapSpellSummonDireWolf : MapSpell
{
	private ArrayList _wolves = new ArrayList();

	//-------------------------------------------------------------
	override public eSpell ID
	{
		get { return eSpell.SUMMON_DIREWOLF; }
	}

	//-------------------------------------------------------------
	override public bool setCinematic
	{
		get { return true; }
	}

	//-------------------------------------------------------------
	protected override void InitSpell()
	{
		base.InitSpell();
	}

	// Initiate the Visual Effect Sequence
	//-------------------------------------------------------------
	override protected void OnVFXStarted()
	{
		AudioMgr.GetInstance().PlayFile("spell_cabus_summonWolf_01.wav", 1, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
		// find the dire wolf in the map.
		_wolves.Clear();

		GameObject obj = null;
		// The search stops at the first missing number, so a gap in the numbering hides any wolves
		// after it.
		do
		{
			obj = GameObject.Find("Summon_DireWolf" + (_wolves.Count + 1));
			if(obj != null)
				_wolves.Add(obj.GetComponent(typeof(Squad)));
		} while(obj != null);

		// enable the wolfs, and heal them.
		foreach(Squad wolf in _wolves)
		{
			wolf.health = wolf.maxHealth;
			// put them at the nearest open cell to the summoner.
			wolf.cellPosition = wolf.map.FindNearestOpenCell(_castingSquad.cellPosition, wolf);
			wolf.isLocked = false;
			wolf.usedTurn = false;
		}

		// Visibility is recomputed because the wolves have moved.
		MapModeManager.GetInstance().forestManager.DetermineVisibility();

		FinishVFX();
	}
	
	// Update the Visual Effect
	//-------------------------------------------------------------
	override protected void UpdateVFX()
	{
		// do nothing
	}
} // END MapSpellSummonDireWolf CLASS
