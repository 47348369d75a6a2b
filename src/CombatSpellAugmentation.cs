/*
 * Raises the casting squad's minimum and maximum damage by a percentage. It then plays an effect
 * on that squad and ends the spell when the effect completes. The returned pair is all zeros.
 */
using UnityEngine;
using static Constants;

/// <summary>
/// Augmentation
/// 
/// </summary>
/// 
[AddComponentMenu("Combat Mode/Spells/Augmentation")]
public class CombatSpellAugmentation : CombatSpell
{
	public int friendlyDamageIncreasePercent = 40;

	public VFX vfxPrefab = null;
	
	public override eSpell ID
	{ 
		get { return eSpell.AUGMENTATION; }
	}
	
	public override int[] ApplyPreEffects(CombatSquad friendly, CombatSquad enemy)
	{
		// With the default 40, a minDamage of 10 becomes RoundToInt(10 * 1.4) = 14, and maxDamage
		// is scaled by the same factor.
		friendly.properties.minDamage = Mathf.RoundToInt(friendly.properties.minDamage * (1 + friendlyDamageIncreasePercent/100.0f));
		friendly.properties.maxDamage = Mathf.RoundToInt(friendly.properties.maxDamage * (1 + friendlyDamageIncreasePercent/100.0f));
		
		return new int[2];
	}
	
	protected override void Setup()
	{
	}

	protected override void Enter_StatePlaying()
	{
		VFX.PlayVFX(vfxPrefab.gameObject, _friendly.gameObject, OnVFXComplete);
	}

	protected override void Update_StatePlaying()
	{

	}

	protected override void Exit_StatePlaying()
	{

	}
	
	void OnVFXComplete()
	{
		Done();
	}
}
