/*
 * Strikes every enemy combatant with a projectile, launching one every timeBetweenTargets seconds
 * in array order. ApplyPreEffects leaves the caster unchanged and returns enemy damage equal to
 * physical defense times damageAmount, floored. Launches advance _curTarget, while each finished
 * projectile calls OnAttack on the next combatant through _nextToBeHit. The spell ends when as
 * many projectiles have finished as there are combatants.
 */
using UnityEngine;
using static Constants;

[AddComponentMenu("Combat Mode/Spells/Ice Storm")]
public class CombatSpellIceStorm : CombatSpell
{
	public Projectile projectilePrefab;
	
	public int damageAmount = 1;
	public float timeBetweenTargets = 0.25f;
	
	private int _curTarget = 0;
	private float _timeSinceLaunched = 0.0f;
	private int _nextToBeHit = 0;
	private bool _done = false;
	
	public override eSpell ID
	{ 
		get { return eSpell.ICE_STORM; }
	}
	
	public override int[] ApplyPreEffects(CombatSquad friendly, CombatSquad enemy)
	{
		// Example: a physical defense of 2.5 with damageAmount 1 gives floor(2.5) = 2.
		return new int[] { 0, (int)Mathf.Floor(enemy.properties.physicalDefense * damageAmount) };
	}

	protected override void Setup()
	{
		
	}

	protected override void Enter_StatePlaying()
	{
		_curTarget = 0;
		_timeSinceLaunched = 0.0f;
		_done = false;
	}

	protected override void Update_StatePlaying()
	{	
		if(_done)
		{
			// Wait until the last projectile has hit
			return;
		}
		
		// The first launch waits a full interval. With 0.25 s and four targets, launches come at
		// about 0.25, 0.5, 0.75 and 1.0 s.
		_timeSinceLaunched += _combatManager.deltaTime;
		if(_timeSinceLaunched >= timeBetweenTargets)
		{
			LaunchProjectile(_enemy.combatants[_curTarget]);
			_curTarget++;
			if(_curTarget >= _enemy.combatants.Length)
			{
				// Done launching projectiles, but still need to wait
				// until the last ones have hit to end the spell
				_done = true;
			}
		}
	}

	protected override void Exit_StatePlaying()
	{

	}
	

	private void LaunchProjectile(CombatantActor target)
	{
		_timeSinceLaunched = 0.0f;
		
		Spline path = new Spline();
		path.curveType = Curve.CURVE_TYPES.LINEAR;
		
		// The linear path starts 30 units along the target's up direction plus 20 along its
		// forward direction, and ends at the target's position. Each end point is added twice.
		path.AddControlPoint(target.transform.up * 30.0f + target.transform.forward * 20.0f);
		path.AddControlPoint(target.transform.up * 30.0f + target.transform.forward * 20.0f);
		path.AddControlPoint(target.transform.position);
		path.AddControlPoint(target.transform.position);
		
		Projectile projectile = (((GameObject)(Instantiate(projectilePrefab.gameObject)))
			.GetComponent(typeof(Projectile))) as Projectile;
		// Without a Projectile component the spell ends at once, instead of waiting for impacts
		// that would not come.
		if(projectile == null)
		{
			Debug.LogWarning("Ice storm: projectile prefab does not have a Projectile component");
			Done();
			return;
		}
		
		projectile.Launch(path, OnProjectileFinished);
	}
	
	private void OnProjectileFinished()
	{
		_combatManager.OnAttack(_enemy.combatants[_nextToBeHit]);
		_nextToBeHit++;
		
		// Reaching the combatant count here, not in Update_StatePlaying, is what ends the spell.
		if(_nextToBeHit >= _enemy.combatants.Length)
		{
			// Last one is done, so we're done with the whole spell
			_done = true;
			Done();
		}
	}
}
