/*
 * Moves a game object along a Spline and reports arrival through a callback. Launch stores the
 * path and callback and switches a three-state machine to flying, or to delaying first when a
 * delay is given. PausableUpdate cycles that machine each frame. Flying advances a 0–1 path
 * fraction by deltaTime times speed, so with speed 2 the trip takes half a second. On arrival the
 * callback runs, an optional impact effect plays with the object hidden, and the object then
 * destroys itself.
 */
using UnityEngine;

[AddComponentMenu("Combat Mode/Projectile")]
public class Projectile : PausableBehaviour
{
	public GameObject launchVFXPrefab = null;
	public GameObject impactVFXPrefab = null;
	public bool attachVFXtoProjectile = false;
	
	public float speed = 2.0f;
	public bool  rotateToFace = true;
	
	private CombatManager _combatManager = null;
	private Spline _path = null;
	private ProjectileFinishedCallback _finishedCallback = null;
	/// <summary>
	/// Created in Awake, and Launch relies on it already existing.
	/// </summary>
	private SimpleStateMachine _stateMachine = null;
	private float _delayRemaining = 0.0f;
	private float _flightPercent = 0.0f;
	
	public delegate void ProjectileFinishedCallback();
	private enum STATE { IDLE, DELAYING, FLYING };

	private static Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("Projectile::PausableUpdate()");

	public void Launch(Spline path, ProjectileFinishedCallback finishedCallback)
	{
		transform.position = path.ValueAt(0);
		// Only the root stays active, so child objects remain hidden until Enter_StateFlying
		// reactivates the whole hierarchy.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		
		_path = path;
		_finishedCallback = finishedCallback;
		
		_stateMachine.SetState((int)STATE.FLYING);
	}

	public void Launch(Spline path, ProjectileFinishedCallback finishedCallback, float delay)
	{
		transform.position = path.ValueAt(0);
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;

		_path = path;
		_finishedCallback = finishedCallback;
		// Counted down in Update_StateDelaying with the combat manager's deltaTime.
		_delayRemaining = delay;
		
		_stateMachine.SetState((int)STATE.DELAYING);
	}
	

	void Awake()
	{
		_stateMachine = new SimpleStateMachine((int)STATE.IDLE);
		
		_stateMachine.AddKnownState((int)STATE.IDLE, Enter_StateIdle, Update_StateIdle, Exit_StateIdle);
		_stateMachine.AddKnownState((int)STATE.DELAYING, Enter_StateDelaying, Update_StateDelaying, Exit_StateDelaying);
		_stateMachine.AddKnownState((int)STATE.FLYING, Enter_StateFlying, Update_StateFlying, Exit_StateFlying);
	}
	
	void Start()
	{
		_combatManager = CombatManager.GetInstance();
		// Reparents under the combat manager, whose deltaTime drives both the delay and the
		// flight.
		transform.parent = _combatManager.transform;
	}
	
	
	protected override void PausableUpdate()
	{
		_pfPausableUpdate.Start();
		
		_stateMachine.CycleStateMachine();
		
		_pfPausableUpdate.End();
	}
	

	void Finished()
	{
		// Returning to idle before the callback stops the flight update from advancing, even while
		// the impact effect keeps the object alive.
		_stateMachine.SetState((int)STATE.IDLE);
		
		if(_finishedCallback != null)
		{
			_finishedCallback();
		}
		
		if(impactVFXPrefab != null)
		{
			gameObject.SetActiveRecursively(false);
			VFX.PlayVFX(impactVFXPrefab, gameObject, OnImpactVFXComplete);
		}
		else
		{
			OnImpactVFXComplete();
		}
	}
	
	void OnImpactVFXComplete()
	{
		Destroy(gameObject);
	}
	
	
	void Enter_StateIdle()
	{
	}
	void Update_StateIdle()
	{
	}
	void Exit_StateIdle()
	{
	}
	

	void Enter_StateDelaying()
	{
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
	}
	
	void Update_StateDelaying()
	{
		_delayRemaining -= _combatManager.deltaTime;
		if(_delayRemaining <= 0.0f)
		{
			_stateMachine.SetState((int)STATE.FLYING);
		}
	}
	
	void Exit_StateDelaying()
	{
	}
	

	void Enter_StateFlying()
	{
		// A launch without a path falls back to idle, and the callback is never called.
		if(_path == null)
		{
			_stateMachine.SetState((int)STATE.IDLE);
			Debug.LogWarning("Attempted to launch a projectile with no path");
			return;
		}
		
		_flightPercent = 0;
		gameObject.SetActiveRecursively(true);
		
		if(launchVFXPrefab != null)
		{
			Vector3 fireDirection = _path.ValueAt(1) - _path.ValueAt(0);
	        Vector3 orthogonalReference = _path.ValueAt(0);
			

	        // Snap to projectile to launchpoint of VFX
	        transform.position = orthogonalReference;
	        
			VFX vfx = VFX.PlayVFX(launchVFXPrefab, CombatManager.GetInstance().gameObject, null);
			vfx.gameObject.transform.position = gameObject.transform.position;
		    // The launch effect is placed at the path start and oriented from the first path step
		    // adjusted by the start's height and depth, then turned 90 degrees about Y.
		    vfx.gameObject.transform.rotation = Quaternion.LookRotation(fireDirection - Vector3.up * orthogonalReference.y - Vector3.forward * (fireDirection.z - orthogonalReference.z));
		    vfx.gameObject.transform.Rotate(0, 90, 0);
		}
	}
	
	void Update_StateFlying()
	{
		
		_flightPercent += _combatManager.deltaTime * speed;
		transform.position = _path.ValueAt(_flightPercent);
		
		if(rotateToFace)
		{
			// Facing comes from a point 0.01 further along the path and is applied only as a roll
			// about Z. 57.29578 converts radians to degrees.
			Vector3 toPosition    = _path.ValueAt(_flightPercent+.01f);
			transform.rotation    = Quaternion.Euler(new Vector3(0, 0, 57.29578f*Mathf.Atan2(toPosition.y-transform.position.y, toPosition.x-transform.position.x)));
		}
		
		// Finished runs on the first frame the fraction reaches 1, after the position for that
		// fraction has been set.
		if(_flightPercent >= 1)
		{
			Finished();
		}
		

	}
	
	void Exit_StateFlying()
	{
	}
}
