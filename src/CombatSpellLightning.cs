/*
 * Stages a lightning spell in three timed substates held in a SimpleStateMachine that runs inside
 * the base class's playing state. First it waits after a cloud appears above the enemy. Then it
 * strikes each enemy combatant in array order at a fixed interval, and finally it waits while
 * particle emitters stop. ApplyPreEffects sets the health loss apart from the visuals, and each
 * bolt only calls OnAttack on its target. Setup must run before Enter_StatePlaying, which uses the
 * machine Setup builds, and the cloud spawned on entry anchors every bolt.
 */
using UnityEngine;

[AddComponentMenu( "Combat Mode/Spells/Lightning" )]
public class CombatSpellLightning : CombatSpell
{
  private enum PLAYING_SUBSTATE
  {
    NOT_PLAYING = 0,
    PRE_DELAY,
    BOLTING,
    POST_DELAY
  }
  
  public override eSpell ID { get { return eSpell.LIGHTNING; } }
  public int damageAmount = 4;
  public float cloudHeight = 3.0f;
  public float boltYOffset = 1.0f;
  public float boltingTime = 5.0f;
  public float predelayTime = 2.0f;
  public float postdelayTime = 3.0f;
  public GameObject cloudPrefab;
  public GameObject boltPrefab;
  public GameObject impactPrefab;
  
  public override int[] ApplyPreEffects( CombatSquad friendly, CombatSquad enemy )
  {
    // Hit all enemies with magic against defense
    int enemyHealthRemoved = (int)Mathf.Floor( enemy.properties.magicalDefense * damageAmount );
    return new int[] { 0, enemyHealthRemoved }; // Enemy loses health
  }

  private VFX _cloud = null;
  private SimpleStateMachine _playingSubstate = null;
  private float _preDelayRemaining = 0.0f;
  private float _timeSinceBolt = 0.0f;
  private int _nextBolt = 0;
  private bool _done = false;
  private float _postDelayRemaining = 0.0f;
  
  private void OnCloudsComplete()
  {
  }

  private void OnBoltComplete()
  {
  }

  //////////////
  /// STATES ///
  //////////////

  protected override void Setup()
  {
    _playingSubstate = new SimpleStateMachine( (int)PLAYING_SUBSTATE.NOT_PLAYING );
    _playingSubstate.AddKnownState( (int)PLAYING_SUBSTATE.PRE_DELAY,
      Enter_PlayingSubstate_PreDelay, Update_PlayingSubstate_PreDelay, Exit_PlayingSubstate_PreDelay );
    _playingSubstate.AddKnownState( (int)PLAYING_SUBSTATE.BOLTING,
      Enter_PlayingSubstate_Bolting, Update_PlayingSubstate_Bolting, Exit_PlayingSubstate_Bolting );
    _playingSubstate.AddKnownState( (int)PLAYING_SUBSTATE.POST_DELAY,
      Enter_PlayingSubstate_PostDelay, Update_PlayingSubstate_PostDelay, Exit_PlayingSubstate_PostDelay );
  }

  protected override void Enter_StatePlaying()
  {
    // Entering PRE_DELAY runs its registered enter method, which loads the countdown from
    // predelayTime.
    _playingSubstate.SetState( (int)PLAYING_SUBSTATE.PRE_DELAY );

    // Cloud
    _cloud = VFX.PlayVFX( cloudPrefab, this.gameObject, OnCloudsComplete );
    // The cloud sits cloudHeight units straight above the enemy squad's position, 3 units with the
    // default.
    _cloud.transform.position = _enemy.transform.position + Vector3.up * cloudHeight;
  }

  protected override void Update_StatePlaying()
  {
    _playingSubstate.CycleStateMachine();
  }

  protected override void Exit_StatePlaying()
  {
    base.Exit_StatePlaying();
  }

  private void Enter_PlayingSubstate_PreDelay()
  {
    _preDelayRemaining = predelayTime;
  }

  private void Update_PlayingSubstate_PreDelay()
  {
    // Time comes from the combat manager's deltaTime, so every delay in this spell follows the
    // clock the combat manager keeps.
    _preDelayRemaining -= _combatManager.deltaTime;
    if ( _preDelayRemaining <= 0.0f )
    {
      _playingSubstate.SetState( (int)PLAYING_SUBSTATE.BOLTING );
    }
  }
  
  private void Exit_PlayingSubstate_PreDelay()
  {
  }

  private void Enter_PlayingSubstate_Bolting()
  {
    _timeSinceBolt = 0.0f;
    _nextBolt = 0;
    _done = false;
  }

  private void Update_PlayingSubstate_Bolting()
  {
    if ( _done == true )
    {
      return;
    }

    // boltingTime is the gap before each bolt, not the total: with 5 seconds and three combatants,
    // bolts fire 5, 10 and 15 seconds after this substate starts.
    _timeSinceBolt += _combatManager.deltaTime;
    if ( _timeSinceBolt >= boltingTime )
    {
      // Expects at least one enemy combatant, since the first bolt reads index 0.
      FireBolt( _enemy.combatants[ _nextBolt ] );
      ++_nextBolt;

      if ( _nextBolt >= _enemy.combatants.Length )
      {
        // _done blocks further bolts, so _nextBolt cannot index past the array if this update runs
        // again before the state change takes effect.
        _done = true;
        _playingSubstate.SetState( (int)PLAYING_SUBSTATE.POST_DELAY );
      }
    }
  }
  
  private void Exit_PlayingSubstate_Bolting()
  {
  }

  private void FireBolt( CombatantActor combatant )
  {
    // Resetting here restarts the interval for the next bolt.
    _timeSinceBolt = 0.0f;
    _combatManager.OnAttack( combatant );

    // Bolt
    VFX bolt = VFX.PlayVFX( boltPrefab, _cloud.gameObject, OnBoltComplete );
    // The bolt is placed boltYOffset units above the struck combatant, with the cloud's object
    // passed to PlayVFX.
    bolt.gameObject.transform.position = combatant.transform.position + Vector3.up * boltYOffset;
  }

  private void Enter_PlayingSubstate_PostDelay()
  {
    _postDelayRemaining = postdelayTime;

    // Stop particles
    ParticleEmitter pe;
    // Turns off emission on every legacy ParticleEmitter in this spell's object and its children,
    // so no new particles appear during the post delay.
    Component[] particleEmitters = GetComponentsInChildren( typeof( ParticleEmitter ) );
    for ( int i = 0; i < particleEmitters.Length; ++i )
    {
      pe = (ParticleEmitter)particleEmitters[i];
      pe.emit = false;
    }
  }
  
  private void Update_PlayingSubstate_PostDelay()
  {
    _postDelayRemaining -= _combatManager.deltaTime;
    if ( _postDelayRemaining <= 0.0f )
    {
      // Ends the spell once postdelayTime has run out after the last bolt.
      Done();
    }
  }
  
  private void Exit_PlayingSubstate_PostDelay()
  {
  }
}
