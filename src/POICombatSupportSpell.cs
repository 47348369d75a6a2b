/*
 * Support effect that plays a combat spell on a target squad. StartSupport clones spellPrefab, has
 * it play its visuals using the target's enemySquad, the target and the target's living
 * combatants, and plays a sound. When the spell reports completion, the stored callback runs and
 * this object destroys itself. That callback is invoked without a null check, so a non-null
 * callback is required.
 */
using UnityEngine;

public class POICombatSupportSpell : POICombatSupport
{
	// ------------------------
	// PUBLIC VARIABLES
	// ------------------------
	public CombatSpell spellPrefab;
	public string soundFile;

	// ------------------------
	// PRIVATE VARIABLES
	// ------------------------
	private CombatSpell _spellInstance;
	private SupportCompleteCallback _onSupportComplete = null;

	// ------------------------
	// PROPERTIES
	// ------------------------

	// ------------------------
	// PUBLIC SUPPORT METHODS
	// ------------------------
	public override POICombatSupport CreateInstance()
	{
		return (POICombatSupport)((GameObject)GameObject.Instantiate(gameObject)).GetComponent(typeof(POICombatSupportSpell));
	}
	
	public override void StartSupport(CombatSquad target, SupportCompleteCallback onSupportComplete)
	{
		_onSupportComplete = onSupportComplete;
		_spellInstance = spellPrefab.CreateInstance();
		_spellInstance.PlayVFX(target.enemySquad, target, target.livingCombatants, new CombatSpell.SpellPlayoutCompleteCallback(OnSpellComplete));

		AudioMgr.GetInstance().PlayFile(soundFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);	
	}

	// ------------------------
	// PRIVATE SUPPORT METHODS
	// ------------------------

	// ------------------------
	// CALLBACKS
	// ------------------------
	private void OnSpellComplete()
	{
		OnFinished();
	}

	private void OnFinished()
	{
		_onSupportComplete();
		GameObject.Destroy(gameObject);
	}

} // class POICombatSupportSpell
