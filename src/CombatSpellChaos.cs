/*
 * Rescales both squads' damage ranges the same way before the exchange: minimum by
 * minDamagePercent and maximum by maxDamagePercent. It then plays the same effect on both squads,
 * and the completion callback calls Done. The returned pair is all zeros.
 */
using UnityEngine;
using static Constants;

/// <summary>
/// Chaos
/// 
/// </summary>
/// 
[AddComponentMenu("Combat Mode/Spells/Chaos")]
public class CombatSpellChaos : CombatSpell
{
	public int minDamagePercent = 0;
	public int maxDamagePercent = 200;
	
	public VFX vfxPrefab = null;

	public override eSpell ID
	{ 
		get { return eSpell.CHAOS; }
	}
	
	public override int[] ApplyPreEffects(CombatSquad friendly, CombatSquad enemy)
	{
		// Each new value is a percent of the old one, so with the defaults 0 and 200 a range of
		// 4–10 becomes 0–20.
		friendly.properties.minDamage = Mathf.RoundToInt(minDamagePercent*friendly.properties.minDamage/100.0f);
		friendly.properties.maxDamage = Mathf.RoundToInt(maxDamagePercent*friendly.properties.maxDamage/100.0f);
		// The enemy squad gets the identical percentages, so neither side gains an edge in
		// expected spread.
		enemy.properties.minDamage    = Mathf.RoundToInt(minDamagePercent*enemy.properties.minDamage/100.0f);
		enemy.properties.maxDamage    = Mathf.RoundToInt(maxDamagePercent*enemy.properties.maxDamage/100.0f);
		
		return new int[2];
	}
	
	protected override void Setup()
	{
	}

	protected override void Enter_StatePlaying()
	{
		VFX.PlayVFX(vfxPrefab.gameObject, _friendly.gameObject, OnVFXComplete);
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
