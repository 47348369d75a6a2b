/*
 * Makes the enemy squad sturdier before the exchange, then plays the effect over it and ends the
 * spell when the effect completes. The returned pair is all zeros.
 */
using UnityEngine;
using static Constants;

/// <summary>
/// Crippling Ray
/// 
/// </summary>
/// 
[AddComponentMenu("Combat Mode/Spells/Crippling Ray")]
public class CombatSpellCripplingRay : CombatSpell
{
	public VFX vfxPrefab = null;

	public override eSpell ID
	{ 
		get { return eSpell.CRIPPLING_RAY; }
	}
	
	public override int[] ApplyPreEffects(CombatSquad friendly, CombatSquad enemy)
	{
		// increase physical and magical defense of enemy squad
		enemy.properties.physicalDefense += enemy.properties.physicalDefense * 0.2f;
		// Each defense is multiplied by 1.2, so 10 becomes 12. These are float fields, so nothing
		// is rounded.
		enemy.properties.magicalDefense  += enemy.properties.magicalDefense * 0.2f;
		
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
