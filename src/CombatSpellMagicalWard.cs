/*
 * Sets the caster squad's magical damage multiplier before combat and ends the spell when its
 * effect on the caster completes.
 */
using UnityEngine;

[AddComponentMenu( "Combat Mode/Spells/Magical Ward" )]
public class CombatSpellMagicalWard : CombatSpell
{
  public override eSpell ID { get { return eSpell.MAGICAL_WARD; } }
  public float magicalDefenseIncreasePercent = 40.0f;
  public VFX vfxPrefab;

  public override int[] ApplyPreEffects( CombatSquad friendly, CombatSquad enemy )
  {
    // Overwrites rather than scales, so any earlier value, higher or lower, becomes 0.25.
    friendly.properties.magicalDefense = 0.25f;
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
    VFX.PlayVFX( vfxPrefab.gameObject, _friendly.gameObject, OnVFXComplete );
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
