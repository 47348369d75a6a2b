/*
 * Raises the caster squad's damage and lowers its damage multipliers before combat. It then shows
 * a speech effect near the caster and ends after effectTime seconds.
 */
using UnityEngine;

[AddComponentMenu( "Combat Mode/Spells/Motivational Speech" )]
public class CombatSpellMotivationalSpeech : CombatSpell
{
  public override eSpell ID { get { return eSpell.MOTIVATIONAL_SPEECH; } }
  public int damageIncreasePercent = 25;
  public int defenseIncreasePercent = 25;
  public float effectTime = 2.0f;
  public GameObject _motivationVFXPrefab;
  private float _elapsedTime;

  public override int[] ApplyPreEffects( CombatSquad friendly, CombatSquad enemy )
  {
    // Both percentages act as factors: 25 gives damage times 1.25 (8 becomes 10) and defense
    // multipliers times 0.75 (0.8 becomes 0.6), so the squad deals more and takes less.
    friendly.properties.maxDamage = Mathf.RoundToInt( friendly.properties.maxDamage * ( 1.0f + damageIncreasePercent / 100.0f ) );
    friendly.properties.minDamage = Mathf.RoundToInt( friendly.properties.minDamage * ( 1.0f + damageIncreasePercent / 100.0f ) );
    friendly.properties.physicalDefense *= ( 1.0f - defenseIncreasePercent / 100.0f );
    friendly.properties.magicalDefense *= ( 1.0f - defenseIncreasePercent / 100.0f );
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
    Vector3 pos;

    // The effect goes 3 units up and 3 back from the squad, then 2 to the left for the local
    // player's faction or 2 to the right for any other.
    if(_friendly.faction == MapModeManager.GetInstance().localPlayerFaction.faction)
      pos = _friendly.transform.position + Vector3.up * 3.0f + Vector3.forward * -3.0f + Vector3.right * -2f;
    else
      pos = _friendly.transform.position + Vector3.up * 3.0f + Vector3.forward * -3.0f + Vector3.right * 2f;

    Instantiate(_motivationVFXPrefab, pos, Quaternion.identity);

    // The timer restarts on each entry, and Update_StatePlaying ends the spell on the first update
    // after it passes effectTime.
    _elapsedTime = 0.0f;
  }
  
  protected override void Update_StatePlaying()
  {
    _elapsedTime += _combatManager.deltaTime;
    if ( _elapsedTime > effectTime )
    {
      Done();
    }
  }
  
  protected override void Exit_StatePlaying()
  {
  }
}
