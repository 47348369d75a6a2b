/*
 * Damages the enemy squad and plays a tentacle effect on one enemy combatant. If someone is in
 * _deathList that combatant is consumed, sinking into the effect and attacked at the end;
 * otherwise the first living combatant is attacked at consumePoint. The spell ends once playback
 * passes donePoint.
 */
using UnityEngine;

[AddComponentMenu( "Combat Mode/Spells/WrithingTentacles" )]
public class CombatSpellWrithingTentacles : CombatSpell
{
  public override eSpell ID { get { return eSpell.WRITHING_TENTACLES; } }

  public int heroDamage = 40;
  public GameObject vfxPrefab;

  public float consumePoint = 0.5f;
  public float donePoint = 2.0f;

  private GameObject vfxObject;
  private CombatantActor _victim;
  private bool _consume;
  private bool _consumed;
  private float _playTime;

  public override int[] ApplyPreEffects( CombatSquad friendly, CombatSquad enemy )
  {
    if ( enemy.properties.hero )
    {
      // A hero takes a defense-scaled amount, e.g. physicalDefense 0.5 times 40 gives 20.
      return new int[] { 0, (int)Mathf.Floor( enemy.properties.physicalDefense * heroDamage ) };
    }

    // Other squads lose one placeholder's share of max health, rounded up, e.g. 50 over 3 slots
    // gives 17.
    return new int[] { 0, (int)Mathf.Ceil( (float)enemy.properties.maxHealth / enemy.combatantPlaceholders.Length ) };
  }

  protected override void Setup()
  {
  }

  protected override void Enter_StatePlaying()
  {
    // pick the living target or pick a dead guy to consume
    if ( _deathList.Count == 0 )
    {
      _consume = false;
      // Takes the first living combatant, so one must exist whenever _deathList is empty.
      _victim = (CombatantActor)_enemy.livingCombatants[ 0 ];
    }
    else
    {
      _consume = true;
      _victim = (CombatantActor)_deathList[ 0 ];
    }
    _consumed = false;

    // start playback
    _playTime = 0;
    Vector3 pos = _victim.transform.position + Vector3.left * 0.5f;
    vfxObject = Instantiate( vfxPrefab, pos, Quaternion.identity ) as GameObject;
    vfxObject.animation[ "Take 001" ].speed = 0.6f;
  }

  protected override void Update_StatePlaying()
  {
    _playTime += _combatManager.deltaTime;
    // Past consumePoint the flag flips once, and a living victim is struck right then.
    if ( !_consumed && _playTime > consumePoint )
    {
      _consumed = true;

      // apply damage if they weren't consumed
      if ( !_consume )
      {
        _combatManager.OnAttack( _victim );
      }
    }

    // if they were consumed, fall into the tentacles
    if ( _consumed && _consume )
    {
      // While consumed, the victim drifts downward each frame at a vertical rate between -14 and
      // -4 units per second, with random sideways jitter up to 14 each way.
      Vector3 velo = Vector3.up * -14.0f;
      velo += Random.Range( 0.0f, 10.0f ) * Vector3.up + Random.Range( -14.0f, 14.0f ) * Vector3.forward + Random.Range( -14.0f, 14.0f ) * Vector3.left;
      _victim.transform.position += velo * _combatManager.deltaTime;
      // Cleanup runs on every frame of the fall.
      _victim.Cleanup();
    }

    if ( _playTime > donePoint )
    {
      // Done is called before the consumed victim's OnAttack, so that attack comes after the spell
      // reports completion.
      Done();

      // apply damage if they were consumed
      if ( _consume )
      {
        _combatManager.OnAttack( _victim );
      }
    }
  }

  protected override void Exit_StatePlaying()
  {
    Destroy( vfxObject );
  }
}
