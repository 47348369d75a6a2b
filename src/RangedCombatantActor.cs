/*
 * Replaces the base attack with a ranged one run by a nested state machine. Shooting plays the
 * attack animation and, after launchPoint seconds, fires a projectile along a curved path to the
 * first target. The projectile's arrival callback applies the attack and switches to a pause of
 * postAttackDelay seconds, after which OnAttackRunComplete is called. Update_StateAttacking cycles
 * the substate each frame and plays the idle animation whenever no clip is playing.
 */
using UnityEngine;
using static Constants;

[AddComponentMenu("Combat Mode/Ranged Combatant Actor")]
public class RangedCombatantActor : CombatantActor
{
	public GameObject	projectilePrefab = null;
	public Vector3		projectileLaunchOffset = new Vector3();

	public float		projectileHeight = 0.0f;
	public float		launchPoint = 0.75f;
	public float		postAttackDelay = 1.0f;
	
	private enum ATTACK_SUBSTATE { NOT_ATTACKING, SHOOTING, WAITING_FOR_HIT, PAUSING_AFTER_HIT };
	private SimpleStateMachine _attackSubstate = null;
	
	private float _attackTime = 0.0f;
	private bool _launched = false;
	private float _pauseTimeRemaining = 0.0f;
	

	protected override void Setup()
	{
		base.Setup();
		_attackSubstate = new SimpleStateMachine((int)ATTACK_SUBSTATE.NOT_ATTACKING);
		
		_attackSubstate.AddKnownState((int)ATTACK_SUBSTATE.SHOOTING,		Enter_StateShooting,	Update_StateShooting,	Exit_StateShooting);
		_attackSubstate.AddKnownState((int)ATTACK_SUBSTATE.WAITING_FOR_HIT,	Enter_StateWaiting,		Update_StateWaiting,	Exit_StateWaiting);
		_attackSubstate.AddKnownState((int)ATTACK_SUBSTATE.PAUSING_AFTER_HIT,Enter_StatePausing,	Update_StatePausing,	Exit_StatePausing);
	}
	
	protected override void Enter_StateAttacking()	// don't start animating here
	{
		// Only the substate starts here, and Enter_StateShooting plays the attack clip.
		_attackSubstate.SetState((int)ATTACK_SUBSTATE.SHOOTING);
	}
	
	protected override void Update_StateAttacking()
	{
		_attackSubstate.CycleStateMachine();
		// Once the attack clip ends, idle plays while the projectile flies or the pause runs.
		if(!anim.isPlaying)
		{
			PlayAnimation("Idle");
		}
	}
	
	protected override void Exit_StateAttacking()
	{
	}
	
	
	void OnProjectileFinished()
	{
		AttackTargets();

		// The clip name is the upper-cased squad type plus a suffix, so a type X gives
		// X_WEAPON_HIT.
		AudioMgr.GetInstance().PlayClip(squad.properties.squadType.ToString().ToUpper()+"_WEAPON_HIT");

		_attackSubstate.SetState((int)ATTACK_SUBSTATE.PAUSING_AFTER_HIT);
	}

	// Shooting
	void Enter_StateShooting()
	{
		PlayAnimation("Attack");
		_attackTime = 0.0f;
		_launched = false;
	}
	
	void Update_StateShooting()
	{
		_attackTime += _combatManager.deltaTime;
		// _launched limits each attack to one projectile, even though the timer keeps running.
		if(!_launched && _attackTime >= launchPoint)
		{
			AudioMgr.GetInstance().PlayClip(squad.properties.squadType.ToString().ToUpper()+"_WEAPON");

			_launched = true;
			
			Spline path = new Spline();
			path.curveType = Curve.CURVE_TYPES.BEZIER;
			
			// The launch offset is in the actor's local axes: x forward, y up, z right.
			Vector3 _start = transform.position + transform.up * projectileLaunchOffset.y + transform.forward * projectileLaunchOffset.x + transform.right * projectileLaunchOffset.z;	
			path.AddControlPoint(_start);
			path.AddControlPoint(_start);
			// The middle control point lies halfway to the first target horizontally. It is offset
			// upward by the actor's own height plus half meleeRange plus projectileHeight, which
			// forms the arc. Repeated end points pin the Bezier to its start and end.
			path.AddControlPoint(transform.position +
								 new Vector3((_attackTargets[0].transform.position.x - transform.position.x)/2, transform.position.y + meleeRange/2 + projectileHeight, (_attackTargets[0].transform.position.z - transform.position.z)/2));

			// The end is raised half the target's meleeRange along the target's up axis.
			Vector3 _end = _attackTargets[0].transform.position + _attackTargets[0].transform.up * _attackTargets[0].meleeRange/2;
			path.AddControlPoint(_end);
			path.AddControlPoint(_end);
			path.AddControlPoint(_end);
			
			GameObject projectileGO = (GameObject)Object.Instantiate(projectilePrefab);
			Projectile projectile   = (Projectile)projectileGO.GetComponent(typeof(Projectile));
			projectile.transform.position = _start;
			// OnProjectileFinished runs on arrival, so the attack lands only when the projectile
			// does.
			projectile.Launch(path, OnProjectileFinished);
		}
	}
	
	void Exit_StateShooting()
	{
	}
	
	
	// Waiting
	void Enter_StateWaiting()
	{
	}
	
	void Update_StateWaiting()
	{
	}
	
	void Exit_StateWaiting()
	{
	}
	
	
	// Pausing
	void Enter_StatePausing()
	{
		// The pause counts down by the combat manager's deltaTime before the run is reported
		// complete.
		_pauseTimeRemaining = postAttackDelay;
	}
	
	void Update_StatePausing()
	{
		_pauseTimeRemaining -= _combatManager.deltaTime;
		if(_pauseTimeRemaining <= 0.0f)
		{
			OnAttackRunComplete();
		}
	}
	
	void Exit_StatePausing()
	{
	}
}
