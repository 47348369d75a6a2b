/*
 * Removes a fifth of the enemy squad's maximum health, then runs three minotaur copies across the
 * enemy with a trail effect. Setup builds the copies hidden, and entering the playing state shows,
 * textures and places them. Each update moves them and the effect along straight lines, attacks
 * every enemy combatant once at hitPoint and ends the spell when the run completes. Exit destroys
 * all four objects.
 */
using UnityEngine;

[AddComponentMenu( "Combat Mode/Spells/Trample" )]
public class CombatSpellTrample : CombatSpell
{
  public override eSpell ID { get { return eSpell.TRAMPLE; } }

  public int damageAmount = 80;

  public GameObject minotaurCombatantPrefab;
  public Texture texture;

  public float runSpeed = 1.0f;
  public float hitPoint = 0.5f;
  
  public GameObject trampleVFXPrefab;

  // transient data
  private GameObject VFXObject;
  private GameObject _minotaur;
  private GameObject _minotaur2;
  private GameObject _minotaur3;
  private Vector3 _targetPos;
  private Vector3 _startPos;
  private Vector3 _targetPos2;
  private Vector3 _startPos2;
  private Vector3 _targetPos3;
  private Vector3 _startPos3;
  private bool _reachedTarget = false;
  private float _runPct; // 0-1

  public override int[] ApplyPreEffects(CombatSquad friendly, CombatSquad enemy)
  {
    // E.g. maxHealth 50 gives RoundToInt(10.0) = 10, whatever the enemy's defenses.
    int squadHealthRemoved = Mathf.RoundToInt( enemy.properties.maxHealth * 0.2f ); 
    return new int[]{ 0, squadHealthRemoved }; // Enemy loses health
  }

  //////////////
  /// STATES ///
  //////////////
  protected override void Setup()
  {
    _minotaur = Instantiate( minotaurCombatantPrefab ) as GameObject;
    MeleeCombatantActor meleeAnimator = _minotaur.GetComponent( typeof( MeleeCombatantActor ) ) as MeleeCombatantActor;
    // Subtracting 0.3 per axis shrinks a scale of 1 to 0.7.
    _minotaur.transform.localScale -= new Vector3( 0.3f, 0.3f, 0.3f );
    // The copies stay hidden until Enter_StatePlaying reactivates them.
    _minotaur.SetActiveRecursively( false );

    _minotaur2 = Instantiate( minotaurCombatantPrefab ) as GameObject;
    MeleeCombatantActor meleeAnimator2 = _minotaur2.GetComponent( typeof( MeleeCombatantActor ) ) as MeleeCombatantActor;
    _minotaur2.transform.localScale -= new Vector3( 0.3f, 0.3f, 0.3f );
    _minotaur2.SetActiveRecursively( false );

    _minotaur3 = Instantiate( minotaurCombatantPrefab ) as GameObject;
    MeleeCombatantActor meleeAnimator3 = _minotaur3.GetComponent( typeof( MeleeCombatantActor ) ) as MeleeCombatantActor;
    _minotaur3.transform.localScale -= new Vector3( 0.3f, 0.3f, 0.3f );
    _minotaur3.SetActiveRecursively( false );

    // Disabling the combatant script means that component does not run on the copies, whose
    // positions this spell sets directly.
    meleeAnimator.enabled = false;
    meleeAnimator2.enabled = false;
    meleeAnimator3.enabled = false;
  }

  protected override void Enter_StatePlaying()
  {
    _minotaur.SetActiveRecursively(true);
    _minotaur2.SetActiveRecursively( true );
    _minotaur3.SetActiveRecursively( true );

    Vector3 effectPos = _enemy.transform.forward * 20.0f + _enemy.transform.right * 20.0f;
    VFXObject = Instantiate(trampleVFXPrefab, effectPos, Quaternion.identity) as GameObject;

    _minotaur.animation.Play("Run");
    // Looping keeps the run cycle going for the whole run instead of stopping after one pass.
    _minotaur.animation["Run"].wrapMode = WrapMode.Loop;
    _minotaur2.animation.Play("Run");
    _minotaur2.animation["Run"].wrapMode = WrapMode.Loop;
    _minotaur3.animation.Play("Run");
    _minotaur3.animation["Run"].wrapMode = WrapMode.Loop;

    Component[] mrs = _minotaur.GetComponentsInChildren(typeof(Renderer));
    foreach (Renderer mr in mrs)
    {
      // Every renderer of each copy gets the same texture.
      mr.material.mainTexture = texture;
    }

    Component[] mrs2 = _minotaur2.GetComponentsInChildren( typeof( Renderer ) );
    foreach( Renderer mr in mrs2 )
    {
      mr.material.mainTexture = texture;
    }

    Component[] mrs3 = _minotaur3.GetComponentsInChildren( typeof( Renderer ) );
    foreach( Renderer mr in mrs3 )
    {
      mr.material.mainTexture = texture;
    }

    // Positions use only the enemy's forward and right axes, not its position, so they are offsets
    // from the world origin; the trail effect starts at the first copy's start.
    _startPos = _enemy.transform.forward * 20.0f + _enemy.transform.right * 20.0f;
    _startPos2 = _enemy.transform.forward * 17.0f + _enemy.transform.right * 17.0f;
    _startPos3 = _enemy.transform.forward * 17.0f + _enemy.transform.right * 23.0f;

    _minotaur.transform.position = _startPos;
    _minotaur2.transform.position = _startPos2;
    _minotaur3.transform.position = _startPos3;

    // Each copy travels the same displacement, 54 units back along forward and 70 back along right
    // (e.g. -34 - 20 and -50 - 20), so the three keep their formation.
    _targetPos = _enemy.transform.forward * -34.0f + _enemy.transform.right * -50.0f;
    _targetPos2 = _enemy.transform.forward * -37.0f + _enemy.transform.right * -53.0f;
    _targetPos3 = _enemy.transform.forward * -37.0f + _enemy.transform.right * -47.0f;

    _minotaur.transform.LookAt( _enemy.transform );
    _minotaur2.transform.LookAt( _enemy.transform );
    _minotaur3.transform.LookAt( _enemy.transform );
    _reachedTarget = false;
  }

  protected override void Update_StatePlaying()
  {
    // Positions use _runPct before it grows, so each frame shows the previous step; Vector3.Lerp
    // clamps at 1.
    _minotaur.transform.position = Vector3.Lerp( _startPos, _targetPos, _runPct );
    _minotaur2.transform.position = Vector3.Lerp( _startPos2, _targetPos2, _runPct );
    _minotaur3.transform.position = Vector3.Lerp( _startPos3, _targetPos3, _runPct );

    VFXObject.transform.position = Vector3.Lerp( _startPos, _targetPos, _runPct );
    // runSpeed is run fractions per second: at 1.0 the run lasts one second, and with hitPoint 0.5
    // the hit lands at half a second.
    _runPct += _combatManager.deltaTime * runSpeed;

    if ( !_reachedTarget && _runPct >= hitPoint )
    {
      // _reachedTarget makes this happen once, attacking every enemy combatant.
      foreach ( CombatantActor combatant in _enemy.combatants )
      {
        _combatManager.OnAttack( combatant );
      }
      _reachedTarget = true;
    }
    if (_runPct >= 1)
    {
      Done();
    }
  }

  protected override void Exit_StatePlaying()
  {
    // Destroys the three copies and the trail effect that Setup and Enter_StatePlaying created.
    Destroy( _minotaur );
    Destroy( _minotaur2 );
    Destroy( _minotaur3 );
    Destroy( VFXObject );
  }
}
