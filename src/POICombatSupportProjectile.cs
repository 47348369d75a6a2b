/*
 * Support effect that rains projectiles on a target squad's combatants. StartSupport records the
 * target and callback, launches a batch of Projectile instances along randomised Bezier splines
 * with staggered delays, and plays a sound. Each projectile's arrival calls OnProjectileFinished,
 * which applies an attack to the next combatant in rotation. When the finished count reaches the
 * launched count, the completion callback runs and this instance destroys its own GameObject, so
 * StartSupport belongs on a clone from CreateInstance rather than on the prefab.
 */
using UnityEngine;

public class POICombatSupportProjectile : POICombatSupport
{
	// ------------------------
	// PUBLIC VARIABLES
	// ------------------------
	public Projectile projectilePrefab;
	public float timePerCombatant = 0.3f;
	public string soundFile;

	// ------------------------
	// PRIVATE VARIABLES
	// ------------------------
	private int _projectilesLaunched = 0;
	private int _projectilesFinished = 0;
	private int _combatantIndex = 0;
	private SupportCompleteCallback _onSupportComplete = null;
	private CombatSquad _target = null;

	// ------------------------
	// PROPERTIES
	// ------------------------

	// ------------------------
	// PUBLIC SUPPORT METHODS
	// ------------------------
	public override POICombatSupport CreateInstance()
	{
		return (POICombatSupport)((GameObject)GameObject.Instantiate(gameObject)).GetComponent(typeof(POICombatSupportProjectile));	
	}
	
	public override void StartSupport(CombatSquad target, SupportCompleteCallback onSupportComplete)
	{
		_target = target;
		_onSupportComplete = onSupportComplete;
		_projectilesLaunched = 0;
		_projectilesFinished = 0;

		int launchedIndex = 0;
		// At least five projectiles are launched even against a smaller squad; with three
		// combatants, five go out aimed at indices 0, 1, 2, 0, 1.
		int max = Mathf.Max(_target.combatants.Length, 5);

		_projectilesLaunched = 0;
		while( _projectilesLaunched < max )
		{
			// The delay is the launch index times timePerCombatant plus jitter of up to half a
			// step either way; with 0.3, the shot at index 2 starts between 0.45 and 0.75.
			LaunchProjectile(target.combatants[launchedIndex], (timePerCombatant*_projectilesLaunched) + Random.Range( -1.0f*timePerCombatant/2.0f, timePerCombatant/2.0f ));
			launchedIndex = (launchedIndex+1) % target.combatants.Length;
			_projectilesLaunched++;
		}

		AudioMgr.GetInstance().PlayFile(soundFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
	}

	// ------------------------
	// PRIVATE SUPPORT METHODS
	// ------------------------
	private void LaunchProjectile(CombatantActor target, float delay)
	{
		Spline projectileSpline = new Spline();

		projectileSpline.curveType = Curve.CURVE_TYPES.BEZIER;
		
		float invert = 1.0f;
		if(target.invertFwd)
			invert = -1.0f;
		
		// The start point is built from the combatant's forward and up vectors alone: 25 units
		// along forward (flipped when invertFwd is set) plus 5 up, then a random shift of up to 1
		// in z.
		Vector3 until = (invert * target.transform.forward * 25.0f) + (target.transform.up * 5.0f);
		until = new Vector3(until.x, until.y, until.z + Random.Range(-1.0f, 1.0f));

		Vector3 behind = until - invert * target.transform.forward * 10.0f + target.transform.up * 10.0f;
		
		// The landing point is 1.5 units behind the combatant relative to its facing, scattered by
		// up to 2.5 in x and z.
		Vector3 stop = target.transform.position - (invert * target.transform.forward * 1.5f);
		stop.z += Random.Range(-2.5f, 2.5f);
		stop.x += Random.Range(-2.5f, 2.5f);
		
		projectileSpline.AddControlPoint(until);
		projectileSpline.AddControlPoint(until);
		projectileSpline.AddControlPoint(behind);
		projectileSpline.AddControlPoint(stop);
		projectileSpline.AddControlPoint(stop);
		
		Projectile projectile = (Projectile)((GameObject)GameObject.Instantiate(projectilePrefab.gameObject)).GetComponent(typeof(Projectile));
		projectile.Launch(projectileSpline, OnProjectileFinished, delay);		
	}

	// ------------------------
	// CALLBACKS
	// ------------------------
	private void OnProjectileFinished()
	{
		CombatManager.GetInstance().OnAttack(_target.combatants[_combatantIndex]);

		_projectilesFinished++;
		// Hits go to combatants in rotation by finish order, independent of which combatant each
		// projectile was aimed at.
		_combatantIndex = (_combatantIndex+1)%_target.combatants.Length;
		if(_projectilesFinished >= _projectilesLaunched)
			OnFinished();	
	}

	private void OnFinished()
	{
		_onSupportComplete();
		GameObject.Destroy(gameObject);
	}

} // class POICombatSupportProjectile
