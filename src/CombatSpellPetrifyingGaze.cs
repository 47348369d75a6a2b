/*
 * Stops the enemy squad's attack runs and fades each enemy combatant's color toward petrifyColor
 * over petrifyTime seconds, freezing its animation halfway through. Starting colors are captured
 * on entry in the same order the update loop later reads them.
 */
using UnityEngine;

[AddComponentMenu( "Combat Mode/Spells/Petrifying Gaze" )]
public class CombatSpellPetrifyingGaze : CombatSpell
{
  public override eSpell ID { get { return eSpell.PETRIFYING_GAZE; } }
  public float petrifyTime = 2.0f;
  public Color petrifyColor = new Color( 0.2f, 0.2f, 0.3f, 1.0f );

  private float _timePetrifying = 0.0f;
  private Color[] _startColors = null;
  private bool _stoppedAnim = false;

  public override int[] ApplyPreEffects( CombatSquad friendly, CombatSquad enemy )
  {
    // Changes only the enemy's attack run count; no health is removed.
    enemy.numAttackRuns = 0;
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
    _timePetrifying = 0.0f;
    _stoppedAnim = false;
    _startColors = new Color[_enemy.combatants.Length];
    int i = 0;
    foreach ( CombatantActor combatant in _enemy.combatants )
    {
      // Keeps only the first renderer's color per combatant, while SetColorRecursively later
      // applies the blend to all of its renderers.
      _startColors[i++] = GetColorRecursively( combatant );
    }
  }
  
  protected override void Update_StatePlaying()
  {
    _timePetrifying += _combatManager.deltaTime;
    // With petrifyTime 2, pct is 0.5 after one second, which freezes animation, and reaches 1 at
    // two seconds, which ends the spell; Color.Lerp clamps any pct above 1.
    float pct = _timePetrifying / petrifyTime;
    int colorIndex = 0;
    foreach ( CombatantActor combatant in _enemy.combatants )
    {
      Color color = Color.Lerp( _startColors[colorIndex++], petrifyColor, pct );
      SetColorRecursively( combatant, color );
    }

    // _stoppedAnim makes the animation switch-off happen once.
    if ( !_stoppedAnim && pct >= 0.5f )
    {
      _stoppedAnim = true;
      foreach ( CombatantActor combatant in _enemy.combatants )
      {
        combatant.animate = false;
      }
    }

    if (pct >= 1)
    {
      Done();
    }
  }
  
  protected override void Exit_StatePlaying()
  {
  }
  
  private void SetColorRecursively( CombatantActor go, Color color )
  {
    Component[] mrs = go.GetComponentsInChildren( typeof( Renderer ) );
    foreach ( Renderer mr in mrs )
    {
      mr.material.SetColor( "_Color", color );
    }
  }
  
  private Color GetColorRecursively( CombatantActor go )
  {
    Renderer mr = go.GetComponentInChildren( typeof( Renderer ) ) as Renderer;
    return mr.material.color;
  }
}
