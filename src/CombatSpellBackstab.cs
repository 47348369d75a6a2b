/*
 * Raises the casting squad's minimum and maximum damage by a percentage before the exchange. It
 * then plays its effect over the enemy squad and ends the spell when that effect completes. The
 * returned pair is all zeros.
 */
using UnityEngine;
using static Constants;

/// <summary>
/// Backstab
/// 
/// </summary>
/// 
[AddComponentMenu("Combat Mode/Spells/Backstab")]
public class CombatSpellBackstab : CombatSpell
{
	public int damageIncreasePercent = 50;

	public VFX vfxPrefab = null;
	
	public override eSpell ID
	{ 
		get { return eSpell.BACKSTAB; }
	}
	
	public override int[] ApplyPreEffects(CombatSquad friendly, CombatSquad enemy)
	{
		// With the default 50, a minDamage of 8 becomes RoundToInt(8 * 1.5) = 12.
		friendly.properties.minDamage = Mathf.RoundToInt(friendly.properties.minDamage * (1 + damageIncreasePercent/100.0f));
		friendly.properties.maxDamage = Mathf.RoundToInt(friendly.properties.maxDamage * (1 + damageIncreasePercent/100.0f));
		
		return new int[2];
	}
	
	protected override void Setup()
	{
	}

	protected override void Enter_StatePlaying()
	{
		VFX.PlayVFX(vfxPrefab.gameObject, _enemy.gameObject, OnVFXComplete);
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
