/*
 * Removes a mix of defense-scaled and flat health from the enemy, then shows a balloon effect with
 * a sound at the enemy squad for playTime seconds.
 */
using UnityEngine;

[AddComponentMenu( "Combat Mode/Spells/Victory Balloons" )]
public class CombatSpellVictoryBalloons : CombatSpell
{
  public override eSpell ID { get { return eSpell.VICTORY_BALLOONS; } }
  public GameObject effectPrefab;       // VFX
  public float playTime = 4.0f;         // seconds
  public float physicalDamage = 0.0f;   // physicalDefense multiplier
  public float magicalDamage = 0.0f;    // magicalDefense multiplier
  public float rawDamage = 0.0f;        // flat

  private float _timeElapsed = 0.0f;    // seconds
  private GameObject _effectInstance = null; // VFX

  public override int[] ApplyPreEffects( CombatSquad friendly, CombatSquad enemy )
  {
    // Solo-enemy
    int physicalHealthRemoved = (int)Mathf.Floor( enemy.properties.physicalDefense * physicalDamage );
    int magicalHealthRemoved = (int)Mathf.Floor( enemy.properties.magicalDefense * magicalDamage );
    // Each part is floored or truncated on its own: physicalDefense 0.5 times 10 gives 5,
    // magicalDefense 0.25 times 8 gives 2 and rawDamage 2.7 gives 2, for 9 in all; with the zero
    // defaults nothing is removed.
    return new int[] { 0, physicalHealthRemoved + magicalHealthRemoved + (int)rawDamage }; // Enemy loses health
  }

  //////////////
  /// STATES ///
  //////////////

  protected override void Setup()
  {
  }

  protected override void Enter_StatePlaying()
  {
    _timeElapsed = 0.0f;
    _effectInstance = Instantiate( effectPrefab ) as GameObject;
    _effectInstance.transform.position = _enemy.transform.position;
    AudioMgr.GetInstance().PlayFile("spell_foozle_balloon_01.wav", 1.0f, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
  }

  protected override void Update_StatePlaying()
  {
    _timeElapsed += CombatManager.GetInstance().deltaTime;
    // The comparison is strictly greater, so the spell ends on the first update after playTime
    // seconds.
    if ( _timeElapsed > playTime )
    {
      Done();
    }
  }

  protected override void Exit_StatePlaying()
  {
    // Removes the effect instance created on entry.
    Destroy( _effectInstance );
  }
}
