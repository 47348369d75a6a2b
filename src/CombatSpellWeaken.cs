/*
 * Cuts the enemy squad's damage range before combat and ends the spell when its effect on the
 * enemy completes.
 */
using UnityEngine;

[AddComponentMenu( "Combat Mode/Spells/Weaken" )]
public class CombatSpellWeaken : CombatSpell
{
  public override eSpell ID { get { return eSpell.WEAKEN; } }
  public int enemyDamageDecreasePercent = 50;
  public VFX vfxPrefab;

  public override int[] ApplyPreEffects( CombatSquad friendly, CombatSquad enemy )
  {
    // Both bounds are scaled by 0.4 and rounded, e.g. 10 becomes 4 and 7 becomes 3.
    enemy.properties.minDamage = Mathf.RoundToInt ( enemy.properties.minDamage * 0.4f );
    enemy.properties.maxDamage = Mathf.RoundToInt( enemy.properties.maxDamage * 0.4f );
    return new int[] { 0, 0 };
  }

  //////////////
  /// STATES ///
  //////////////

  protected override void Setup()
  {
  }
  
  protected override void Enter_StatePlaying()
  {
    VFX.PlayVFX( vfxPrefab.gameObject, _enemy.gameObject, OnVFXComplete );
  }

  protected override void Update_StatePlaying()
  {
  }

  protected override void Exit_StatePlaying()
  {
  }

  private void OnVFXComplete()
  {
    Done();
  }
}
