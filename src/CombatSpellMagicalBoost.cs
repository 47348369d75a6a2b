/*
 * Lowers the caster squad's magical damage multiplier and raises magical attackers' damage before
 * combat, then plays one effect on the caster and ends the spell when that effect finishes.
 */
using UnityEngine;

[AddComponentMenu( "Combat Mode/Spells/Magical Boost" )]
public class CombatSpellMagicalBoost : CombatSpell
{
  public override eSpell ID { get { return eSpell.MAGICAL_BOOST; } }
  public int increasePercent = 15;
  public VFX vfxPrefab;

  public override int[] ApplyPreEffects( CombatSquad friendly, CombatSquad enemy )
  {
    // Only multipliers above 0.25 drop by 0.25, e.g. 0.6 becomes 0.35 while 0.2 is left as is.
    if ( friendly.properties.magicalDefense > 0.25f )
    {
      friendly.properties.magicalDefense -= 0.25f; 
    }

    if ( friendly.properties.damageType == Constants.CombatMode.DAMAGE_TYPE.MAGICAL )
    {
      // Only magical-damage squads get 1.5 times their damage range, rounded, e.g. 4 becomes 6.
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
