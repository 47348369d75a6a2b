/*
 * Lowers the caster squad's physical damage multiplier and raises physical attackers' damage
 * before combat, then plays one effect on the caster and ends the spell when that effect finishes.
 */
using UnityEngine;

[AddComponentMenu( "Combat Mode/Spells/Physical Boost" )]
public class CombatSpellPhysicalBoost : CombatSpell
{
  public override eSpell ID { get { return eSpell.PHYSICAL_BOOST; } }
  public int increasePercent = 15;
  public VFX vfxPrefab;

  public override int[] ApplyPreEffects( CombatSquad friendly, CombatSquad enemy )
  {
    // Only multipliers above 0.25 drop by 0.25, e.g. 0.6 becomes 0.35 while 0.2 is left unchanged.
    if ( friendly.properties.physicalDefense > 0.25f )
    {
      friendly.properties.physicalDefense -= 0.25f; 
    }

    if ( friendly.properties.damageType == Constants.CombatMode.DAMAGE_TYPE.PHYSICAL )
    {
      // Only physical-damage squads get 1.5 times their damage range, rounded, e.g. 4 becomes 6.
      friendly.properties.minDamage = Mathf.RoundToInt( friendly.properties.minDamage * 1.5f );
      friendly.properties.maxDamage = Mathf.RoundToInt( friendly.properties.maxDamage * 1.5f );
    }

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
