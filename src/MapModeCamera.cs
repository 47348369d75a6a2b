/*
 * Moves an orthographic map camera over the ground plane, driven by a small state machine with
 * four states: idle with inertial gliding, finger dragging, timed auto-panning and following a
 * queue of entities. Touch handlers switch into and out of dragging, and PanTo and TrackEntity
 * start the other two states. PausableUpdate runs the current state's update on each call. Idle,
 * dragging and tracking share RestrictCamera, which pulls the camera back inside the map bounds.
 * Tracking requests queue up, and the head of the queue is the entity being followed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapModeCamera : PausableBehaviour
{	
	public float orthographicSize
	{
		set
		{
			// The cached half-extents depend on the orthographic size, so they are recomputed on
			// every change.
			camera.orthographicSize = value;
			CalculateViewportDimensions();
		}
		get
		{
			return camera.orthographicSize;
		}
	}
	
	public float cameraPanSpeed = 0.02f;
	public float panFriction = 8f;
	public float panInertia = 15f;
	public float trackingSpeed = 8f;
	public float edgePadding = 0.75f;

	enum MapModeCameraState
	{
		None,
		DraggingMap,
		TrackingSquad,
		AutoPanning
	}

	static Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("MapModeCamera::PausableUpdate()");
	
	class TrackingInfo
	{
		public MapEntity entity;
		
		public Vector3 pos;
		
		public int id;
		
		public float pauseTime;
		
		public bool stopWhenAtTarget;
	}
	
	private Queue _trackingQueue = new Queue();
	
	private SimpleStateMachine _stateMachine;
	
	private float _viewportWidth;
	
	private float _viewportHeight;
	
	/// <summary>
	/// The padded bounds grow as spriteScale drops below 1. For example, spriteScale 0.5 with
	/// orthographic size 4.8 gives _map.left + 0.375 + 2.0. At spriteScale 1 this is _map.left +
	/// 0.75. The other three bounds use the same terms with their signs flipped.
	/// </summary>
	private float _left
	{
		get
		{
			if(UnityEngine.Camera.main == null)
			{
				return 0;
			}
			
			return _map.left + edgePadding * Platform.GetInstance().spriteScale + 4.0f * (1.0f - Platform.GetInstance().spriteScale) * UnityEngine.Camera.main.orthographicSize / 4.8f;
		}
	}
	
	private float _right
	{
		get
		{
			if(UnityEngine.Camera.main == null)
			{
				return 0;
			}
			
			return _map.right - edgePadding * Platform.GetInstance().spriteScale - 4.0f * (1.0f - Platform.GetInstance().spriteScale) * UnityEngine.Camera.main.orthographicSize / 4.8f;
		}
	}
	
	private float _top
	{
		get
		{
			if(UnityEngine.Camera.main == null)
			{
				return 0;
			}
			
			return _map.top - edgePadding * Platform.GetInstance().spriteScale - 4.0f * (1.0f - Platform.GetInstance().spriteScale) * UnityEngine.Camera.main.orthographicSize / 4.8f;
		}
	}
	private float _bottom
	{
		get
		{
			if(UnityEngine.Camera.main == null)
			{
				return 0;
			}
			
			return _map.bottom + edgePadding * Platform.GetInstance().spriteScale + 4.0f * (1.0f - Platform.GetInstance().spriteScale) * UnityEngine.Camera.main.orthographicSize / 4.8f;
		}
	}
	
	private Map _map;
	
	/// <summary>
	/// The tracked entity is always the head of _trackingQueue. When the queue is empty this
	/// returns null, and _trackingID returns -1.
	/// </summary>
	private MapEntity _trackingSquad
	{
		get
		{
			if(_trackingQueue.Count == 0)
			{
				return null;
			}
			
			return ((TrackingInfo)_trackingQueue.Peek()).entity;
		}
	}
	
	private int _trackingID
	{
		get
		{
			if(_trackingQueue.Count == 0)
			{
				return -1;
			}
			
			return ((TrackingInfo)_trackingQueue.Peek()).id;
		}
	}
	
	private Vector3 _oldPosition;
	
	private Vector3 _targetPosition;
	
	private float _panChangePct;
	
	private Vector3 _panVelocity;
	
	private Vector2 _avgDelta;
	
	private void Awake()
	{
		// Each state is registered with its handlers. DraggingMap has none, because the drag
		// callbacks move the camera directly.
		_stateMachine = new SimpleStateMachine((int)MapModeCameraState.None);
		_stateMachine.AddKnownState((int)MapModeCameraState.None, null, Update_None, Exiting_None);
		_stateMachine.AddKnownState((int)MapModeCameraState.DraggingMap, null, null, null);
		_stateMachine.AddKnownState((int)MapModeCameraState.AutoPanning, null, Update_Panning, null);
		_stateMachine.AddKnownState((int)MapModeCameraState.TrackingSquad, Enter_Tracking, Update_Tracking, null);
		_stateMachine.SetState((int)MapModeCameraState.None);
	}
	
	private void Start()
	{
		_map = MapModeManager.GetInstance().groundMap;
		CalculateViewportDimensions();
	}

	bool _holdRestriction;
	/// <summary>
	/// While this flag is set, RestrictCamera makes no adjustment, so the camera may leave the map
	/// bounds.
	/// </summary>
	public void SetInBoat(bool isInBoat)
	{
		_holdRestriction = isInBoat;
	}

	protected override void PausableUpdate()
	{
		_pfPausableUpdate.Start();
		_stateMachine.CycleStateMachine();
		_pfPausableUpdate.End();
	}

	public void TrackEntity(MapEntity squad)
	{
		TrackEntity(squad, 0, 0f, true);
	}

	public void TrackEntity(MapEntity squad, int id, float pauseTime, bool stopWhenReachedTarget)
	{
		// Only the entity at the head of the queue is rejected as a duplicate. An entity already
		// queued further back can be added again.
		if(squad == null || squad == _trackingSquad)
		{
			return;
		}
		
		TrackingInfo info = new TrackingInfo();
		
		info.entity = squad;
		info.pos = squad.spritePosition;
		info.id = id;
		info.pauseTime = pauseTime;
		info.stopWhenAtTarget = stopWhenReachedTarget;
		_trackingQueue.Enqueue(info);

		_stateMachine.SetState((int)MapModeCameraState.TrackingSquad);
	}
	
	public void StopTracking()
	{
		if(_stateMachine.CurrentState == (int)MapModeCameraState.TrackingSquad)
		{
			_stateMachine.SetState((int)MapModeCameraState.None);
		}
		
		// Each queued entry is drained through FinishCurrentTracking, so every one of them still
		// sends TRACKING_COMPLETE before the queue is cleared.
		while(_trackingSquad != null)
		{
			FinishCurrentTracking();
		}
		
		_trackingQueue.Clear();
	}
	
	/// <summary>
	/// Removes tracking to the specified squad
	/// </summary>
	/// <param name='squad'>
	/// The squad to stop tracking.
	/// </param>
	public void StopTracking(MapEntity squad)
	{
		if(_trackingSquad == squad)
		{
			FinishCurrentTracking();
		}
	}
	
	public void StopTrackingWhenDone()
	{ }
	
	public void PanTo(Vector3 position)
	{
		_oldPosition = transform.position;
		_targetPosition = position;
		_panChangePct = 0f;
		// Update_Panning covers the move in 1/5 of a second of frame time, because the lerp
		// fraction grows by 5 * deltaTime.
		_stateMachine.SetState((int)MapModeCameraState.AutoPanning);
	}

	public void MoveTo(Vector3 position)
	{
		// Keeps the camera's current height and moves it only in the XZ plane.
		position.y = transform.position.y;
		transform.position = position;
	}
	
	public bool OnDragBegan(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		// A drag cancels all tracking, and each pending entry sends its completion event.
		StopTracking();
		_stateMachine.SetState((int)MapModeCameraState.DraggingMap);
		_avgDelta.x = touchDeltas[0].x;
		_avgDelta.y = touchDeltas[0].y;
		return true;		
	}
	
	public bool UpdateDrag(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		if(_stateMachine.CurrentState != (int)MapModeCameraState.DraggingMap)
		{
			return false;
		}
		
		// This is an exponential average in which each older sample counts half as much. For
		// example, an average of (10,0) with a new delta of (20,0) gives (15,0).
		_avgDelta += touchDeltas[0];
		_avgDelta /= 2.0f;
		// Both touch points are projected at depth 10. Their world-space difference moves the map
		// under the finger, and y is zeroed so the camera keeps its height.
		Vector3 oldP = camera.ScreenToWorldPoint(new Vector3(touchPositions[0].x - touchDeltas[0].x, touchPositions[0].y - touchDeltas[0].y, 10.0f));
		Vector3 newP = camera.ScreenToWorldPoint(new Vector3(touchPositions[0].x, touchPositions[0].y, 10.0f));
		Vector3 dif = (oldP - newP); 
		dif.y = 0;
		
		float offset = 0f;
		
		Vector3 damper = new Vector3(1f, 0f, 1f);
		// Past a bound, movement shrinks as 1/exp(spriteScale * overshoot). With spriteScale 1, an
		// overshoot of 1 keeps about 37% of the drag. These checks use the raw map edges, not the
		// padded _left and _right.
		if(transform.position.x + _viewportWidth > _map.left + offset)
		{
			damper.x = 1.0f / Mathf.Exp(Platform.GetInstance().spriteScale * (transform.position.x + _viewportWidth - (_map.left + offset)));
		}
		else if(transform.position.x - _viewportWidth < _map.right - offset)
		{
			damper.x = 1.0f / Mathf.Exp(Platform.GetInstance().spriteScale * ((_map.right - offset) - transform.position.x + _viewportWidth));
		}
		
		if(transform.position.z - _viewportHeight < _map.top - offset)
		{
			damper.z = 1.0f / Mathf.Exp(Platform.GetInstance().spriteScale * ((_map.top - offset) - transform.position.z + _viewportHeight));
		}
		if(transform.position.z + _viewportHeight > _map.bottom + offset)
		{
			damper.z = 1.0f / Mathf.Exp(Platform.GetInstance().spriteScale * (transform.position.z + _viewportHeight - (_map.bottom + offset)));
		}
		
		dif.x *= damper.x;
		dif.z *= damper.z;
		
		transform.position += dif;
		
		return true;
	}

	public bool OnDragEnded(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		if(_stateMachine.CurrentState != (int)MapModeCameraState.DraggingMap)
		{
			return false;
		}
		
		// Screen y maps to world z. With panInertia 15, an averaged delta of (10,4) gives a
		// velocity of (1.5, 0, 0.6), which Update_None then lets glide out.
		_panVelocity = new Vector3(_avgDelta.x * 0.01f * panInertia, 0f, _avgDelta.y * 0.01f * panInertia);
		
		_stateMachine.SetState((int)MapModeCameraState.None);
		
		return true;
	}
	
	public bool OnDragCanceled()
	{
		if(_stateMachine.CurrentState != (int)MapModeCameraState.DraggingMap)
		{
			return false;
		}
		
		_stateMachine.SetState((int)MapModeCameraState.None);
		
		return true;
	}
	
	private Vector3 RestrictCamera()
	{
		return RestrictCamera(_stateMachine.CurrentState == (int)MapModeCameraState.DraggingMap, false);
	}
	
	private Vector3 _adjust = new Vector3();
	
	/// <summary>
	/// Returns the correction that was applied. _adjust is reused between calls and is copied out
	/// as a Vector3 value.
	/// </summary>
	private Vector3 RestrictCamera(bool isDraggingMap, bool strict)
	{		
		_adjust.x = _adjust.y = _adjust.z = 0;

		if(_holdRestriction)
		{
			return _adjust;
		}
				
		// Dragging gets an extra 1.75 of slack beyond the padded bounds. Idle and tracking clamp
		// to the bounds exactly.
		float padding = 1.75f;
		
		if(!isDraggingMap)
		{
			padding = 0.0f;
		}

		if(transform.position.x + _viewportWidth > _left + padding)
		{
			_adjust.x = -1f * (transform.position.x + _viewportWidth - (_left + padding));
		}
		else if(transform.position.x - _viewportWidth < _right - padding)
		{
			_adjust.x = ((_right - padding) - transform.position.x + _viewportWidth);
		}
		
		if(transform.position.z - _viewportHeight < (_top - padding))
		{
			_adjust.z = (_top - padding) - (transform.position.z) + _viewportHeight;
		}
		if(transform.position.z + _viewportHeight > (_bottom + padding))
		{
			_adjust.z = -1f * (transform.position.z + _viewportHeight - (_bottom + padding));
		}

		// Any glide velocity on a clamped axis is dropped so the glide does not keep pushing into
		// the edge.
		if(_adjust.x != 0f)
		{
			_panVelocity.x = 0f;
		}
		if(_adjust.z != 0f)
		{
			_panVelocity.z = 0f;
		}
				
		// In idle, the camera eases back rather than snapping. With deltaTime 0.02, each frame
		// recovers 14% of the overshoot. Tracking passes strict so the correction applies at once.
		if(!isDraggingMap && !strict)
		{
			_adjust *= Time.deltaTime * 7f;
		}
		
		transform.position += _adjust;

		return _adjust;
	}
	
	private void CalculateViewportDimensions()
	{
		// These are the viewport corners (0,1) and (1,0). Half their world-space distance on each
		// axis gives the half-width and half-height used by the bound checks.
		Vector3 topLeft = camera.ViewportToWorldPoint(Vector3.up);
		Vector3 topRight = camera.ViewportToWorldPoint(Vector3.right);
		
		_viewportWidth = Mathf.Abs(topRight.x - topLeft.x) / 2f;
		_viewportHeight = Mathf.Abs(topRight.z - topLeft.z) / 2f;
	}

	void Entering_DraggingMap()
	{

	}

	void Update_Panning()
	{
		float newX = Mathf.Lerp(_oldPosition.x, _targetPosition.x, _panChangePct);
		float newZ = Mathf.Lerp(_oldPosition.z, _targetPosition.z, _panChangePct);
		
		transform.position = new Vector3(newX, transform.position.y, newZ);
		
		_panChangePct += 5f * Time.deltaTime;

		// When the fraction reaches 1, the camera stops where the last lerp placed it.
		if(_panChangePct >= 1.0f)
		{
			_panChangePct = 0f;
			_stateMachine.SetState((int)MapModeCameraState.None);
		}


	}

	void Enter_Tracking()
	{ }
	
	void Update_Tracking()
	{
		if(_trackingSquad == null)
		{
			_stateMachine.SetState((int)MapModeCameraState.None);
			return;
		}
		
		TrackingInfo info = _trackingQueue.Peek() as TrackingInfo;
		
		Vector3 targetPos = info.pos;

		// The entity's current sprite position is used each frame, so a moving entity is followed
		// as it moves.
		targetPos = info.entity.spritePosition;
		
		Vector2 push;
		push.x = targetPos.x - transform.position.x;
		push.y = targetPos.z - transform.position.z;
		
		float magnitude = push.magnitude;
		
		float moveAmount = (Time.deltaTime * trackingSpeed);
		
		// The step is capped at trackingSpeed * deltaTime. With speed 8 and deltaTime 0.02, that
		// is at most 0.16 per frame, and a closer target is reached in one step.
		if(moveAmount < magnitude)
		{
			push = push * moveAmount / magnitude;
		}
		
		camera.transform.Translate(push.x, 0f, push.y, Space.World);

		Vector3 adjustment = RestrictCamera(false, true);

		// An axis stopped by the map bounds counts as settled. This lets a target near the edge
		// still be reached.
		if(adjustment.x != 0f)
		{
			info.pos.x = camera.transform.position.x;
			push.x = 0f;
		}

		if(adjustment.z != 0f)
		{
			info.pos.z = camera.transform.position.z;
			push.y = 0f;
		}

		magnitude = push.magnitude;
		
		// Once the camera has settled, pauseTime counts down first. Only then is the entry
		// finished, and only if stopWhenAtTarget is set. Otherwise the camera keeps following.
		if(magnitude <= 0.01f)
		{
			if(info.pauseTime > 0f)
			{
				info.pauseTime -= Time.deltaTime;
			}
			else if(info.stopWhenAtTarget)
			{
				FinishCurrentTracking();
			}
		}
	}

	private void FinishCurrentTracking()
	{
		if(_trackingSquad != null)
		{
			TrackingInfo oldInfo = (TrackingInfo)_trackingQueue.Dequeue();
			
			// The event payload goes into a shared hashtable from EventManager. It carries the
			// finished entry's id and entity.
			System.Collections.Hashtable hash = EventManager.GetInstance().tempHashtable;
			hash["id"] = oldInfo.id;
			hash["entity"] = oldInfo.entity;
			Event evt = new Event(EVENT_TYPES.TRACKING_COMPLETE, this, hash);
			evt.Send();
		}
		
		// If more entries remain, tracking carries on with the next head. Otherwise the camera
		// returns to idle.
		if(_trackingSquad == null)
		{
			_stateMachine.SetState((int)MapModeCameraState.None);
		}
	}

	void Update_None()
	{
		if(_panVelocity.sqrMagnitude != 0f)
		{
			transform.position += Time.deltaTime * _panVelocity;
			
			float xSign = Mathf.Sign(_panVelocity.x);
			float zSign = Mathf.Sign(_panVelocity.z);
			
			if(_panVelocity.x != 0f)
			{
				// Friction lowers each axis toward zero by panFriction * deltaTime. With velocity
				// 1.5, friction 8 and deltaTime 0.02, that is 0.16 per frame. An axis is zeroed
				// once its sign flips, so it never reverses.
				_panVelocity.x -= Time.deltaTime * panFriction * xSign;
				if(Mathf.Sign(_panVelocity.x) != xSign)
				{
					_panVelocity.x = 0f;
				}
			}
			
			if(_panVelocity.z != 0f)
			{
				_panVelocity.z -= Time.deltaTime * panFriction * zSign;
				if(Mathf.Sign(_panVelocity.z) != zSign)
				{
					_panVelocity.z = 0f;
				}
			}
		}

		// Runs every idle frame, even with no glide, so the camera keeps being eased back inside
		// the bounds.
		RestrictCamera();
	}

	void Exiting_None()
	{
		// Runs when leaving idle, so any leftover glide is cleared before dragging, panning or
		// tracking.
		_panVelocity = new Vector3(0f, 0f, 0f);
	}
}
