/*
 * Paired map location that moves a squad to its twin with a fade-out, a camera jump and a fade-in.
 * A state machine built in Awake and advanced each PausableUpdate runs NORMAL, FADING_SPLINE
 * (route arrow shown, then faded), FADING_OUT and FADING_IN. OnSquadEntered starts FADING_OUT. The
 * squad's fade callback then switches to FADING_IN, whose entry relocates the squad near the twin
 * and fades it back in. When that fade completes the state returns to NORMAL, and the FADING_IN
 * exit step sends the move events and ends the squad's turn.
 */
using UnityEngine;
using System.Collections;

public class Teleporter : POI
{
	// ------------------------
	// ENUMS
	// ------------------------
	private enum STATE
	{
		NORMAL = 0,
		FADING_SPLINE = 1,
		FADING_OUT = 2,
		FADING_IN = 3
	}
	
	// ------------------------
	// PUBLIC VARIABLES
	// ------------------------
	public Teleporter twin;
	public WaypointSet waypoints;
	public SplineRenderer splineRenderer;
	public float transportSpeed = 0.4f;
	public float fadeOutTime = 5.0f;
	
	// ------------------------
	// PRIVATE VARIABLES
	// ------------------------
	private SimpleStateMachine _stateMachine;
	private float _lastSelectedTime = -1.0f;
	private Squad _passenger = null;
	private MapModeCamera _mapModeCamera;
	private bool _reversePath;
	private Map.Cell _oldPos;
	
	LineRenderer lineRenderer;
	private Color fadeColor = new Color(1.0f,1.0f,1.0f,1.0f);
	
	// ------------------------
	// MONOBEHAVIOUR API
	// ------------------------
	// ------------------------
	// PUBLIC METHODS
	// ------------------------
	public override bool IsUnderTheControlOf (Faction faction)
	{
		// No forts on a teleporter
		return true;
	}
	
	// ------------------------
	// PRIVATE METHODS
	// ------------------------
	protected override void OnSelected ()
	{
		base.OnSelected();
		
		// The route preview is refused while a squad is fading out or in, or when either end is
		// locked.
		if( _stateMachine.CurrentState != (int)STATE.FADING_IN &&
			_stateMachine.CurrentState != (int)STATE.FADING_OUT &&
			isLocked == false && twin.isLocked == false)
		{
			_stateMachine.SetState((int)STATE.FADING_SPLINE);
		}
	}
	
	protected override void OnDeselected ()
	{
		base.OnDeselected();
	}
	
	public override bool OnSquadEntered (Squad s)
	{
		_passenger = s;
		// For a squad that is already hidden, no route is drawn.
		if(s.isHidden == false)
		{
			s.isHidden = true;
			splineRenderer.DrawSpline( waypoints.spline );
		}
		_stateMachine.SetState((int)STATE.FADING_OUT);

		// isInBoat is also set here; it is cleared, and usedTurn set, when FADING_IN is exited.
		s.usedTurn = false;
		s.isInBoat = true;
		
		AudioMgr.GetInstance().PlayClip("TELEPORT");
		
		//always return false because the override combat does the entire process.
		return false;
	}
	
	// ------------------------
	// MONOBEHAVIOUR METHODS
	// ------------------------
	protected override void Awake ()
	{
		base.Awake();
		
		_stateMachine = new SimpleStateMachine((int)STATE.NORMAL);
		_stateMachine.AddKnownState((int)STATE.NORMAL,
		                            null,
		                            null,
		                            null
		                            );
		_stateMachine.AddKnownState((int)STATE.FADING_IN,
		                            new SimpleStateMachine.StateMachineCallback(Enter_StateFadingIn),
		                            new SimpleStateMachine.StateMachineCallback(Update_StateFadingIn),
		                            new SimpleStateMachine.StateMachineCallback(Exit_StateFadingIn)
		                            );
		_stateMachine.AddKnownState((int)STATE.FADING_OUT,
		                            new SimpleStateMachine.StateMachineCallback(Enter_StateFadingOut),
		                            new SimpleStateMachine.StateMachineCallback(Update_StateFadingOut),
		                            new SimpleStateMachine.StateMachineCallback(Exit_StateFadingOut)
		                            );
		_stateMachine.AddKnownState((int)STATE.FADING_SPLINE,
		                            new SimpleStateMachine.StateMachineCallback(Enter_StateFadingSpline),
		                            new SimpleStateMachine.StateMachineCallback(Update_StateFadingSpline),
		                            new SimpleStateMachine.StateMachineCallback(Exit_StateFadingSpline)
		                            );
	}
	
	protected override void Start ()
	{
		base.Start ();
		
		lineRenderer = splineRenderer.GetComponent(typeof(LineRenderer)) as LineRenderer;

		// This works out which spline end belongs to this teleporter, and Enter_StateFadingSpline
		// uses it to orient the arrow.
		if(waypoints.waypoints[0] == transform)
		{
			_reversePath = false;
		}
		else
		{
			_reversePath = true;
		}
		
		_mapModeCamera = (MapModeCamera)Camera.main.gameObject.GetComponent(typeof(MapModeCamera));
	}
	
	private static Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("Teleporter::PausableUpdate()");
	protected override void PausableUpdate()
	{
		_pfPausableUpdate.Start();
		base.PausableUpdate ();
		
		_stateMachine.CycleStateMachine();
		_pfPausableUpdate.End();
	}
	
	protected void Enter_StateFadingSpline()
	{
		_lastSelectedTime = Time.time;
		splineRenderer.DrawSpline( waypoints.spline );
		
		//add these into the object
		Vector3 direction = waypoints.spline.ValueAt(0) - waypoints.spline.ValueAt(1);
		if(_reversePath)
		{
			direction = waypoints.spline.ValueAt(1) - waypoints.spline.ValueAt(0);
		}
		Vector3 pt = twin.transform.position;
		
		// headingAngle is the direction's angle in the x-z plane. The two arms below are unit
		// vectors 35 degrees either side of it, scaled by off = 0.55 and drawn out from the twin's
		// position to form an arrowhead there.
		float headingAngle = Mathf.Atan2(direction.z, direction.x);
		
		float s1 = Mathf.Cos(headingAngle - (35.0f * Mathf.Deg2Rad));
		float s2 = Mathf.Sin(headingAngle - (35.0f * Mathf.Deg2Rad));
		
		float s3 = Mathf.Cos(headingAngle + (35.0f * Mathf.Deg2Rad));
		float s4 = Mathf.Sin(headingAngle + (35.0f * Mathf.Deg2Rad));
		
		float off = 0.55f;
		int lineindex = 0;
		
		// On a reversed path six points are set: arm, tip, arm, tip, then this teleporter and the
		// twin. Otherwise the line runs from here to the twin and then draws arm, tip, arm, so the
		// vertex count is cut to the five points actually set.
		lineRenderer.SetVertexCount(6);
		
		if(_reversePath)
		{
			lineRenderer.SetPosition (lineindex++, pt + off * new Vector3(s1, 0, s2));
			lineRenderer.SetPosition (lineindex++, pt);
			lineRenderer.SetPosition (lineindex++, pt + off * new Vector3(s3, 0, s4));
			lineRenderer.SetPosition (lineindex++, pt);
		}
		
		lineRenderer.SetPosition (lineindex++, transform.position);
		lineRenderer.SetPosition (lineindex++, twin.transform.position);

		if(_reversePath == false)
		{
			lineRenderer.SetPosition (lineindex++, pt + off * new Vector3(s1, 0, s2));
			lineRenderer.SetPosition (lineindex++, pt);
			lineRenderer.SetPosition (lineindex++, pt + off * new Vector3(s3, 0, s4));
			lineRenderer.SetVertexCount(5);
		}
		
		fadeColor.r = fadeColor.g = fadeColor.b = fadeColor.a = 1.0f;
	}
	protected void Update_StateFadingSpline()
	{
		float delta = Time.time - _lastSelectedTime;
		if (delta < fadeOutTime)
		{
			// Alpha falls linearly from 1 to 0 over fadeOutTime; with 5 seconds it is 0.4 after 3
			// seconds. When the time is up the drawing is cleared and the state returns to NORMAL.
			float alpha = 1.0f - (Time.time - _lastSelectedTime) / fadeOutTime;
			
			fadeColor.a = alpha;
			lineRenderer.SetColors(fadeColor, fadeColor);
		}
		
		else
		{
			splineRenderer.Reset();
			_lastSelectedTime = -1;
			_stateMachine.SetState((int)STATE.NORMAL);
		}
	}
	protected void Exit_StateFadingSpline()
	{
	}
	
	protected void OnFinishedFadingOut()
	{
		_stateMachine.SetState((int)STATE.FADING_IN);
	}
	protected void Enter_StateFadingOut()
	{
		// This fades the squad from 1 to 0 with a 2.0 duration argument; its completion callback
		// moves the machine on to FADING_IN.
		_passenger.PlayFadeEffect(1.0f, 0.0f, 2.0f, OnFinishedFadingOut);
	}
	protected void Update_StateFadingOut()
	{
	}
	protected void Exit_StateFadingOut()
	{
	}
	
	protected void OnFinishedFadingIn()
	{
		_stateMachine.SetState((int)STATE.NORMAL);
	}
	protected void Enter_StateFadingIn()
	{
		Vector3 pos = twin.transform.position;
		// The camera jumps to the twin's x and z, at its current height, before the squad is
		// placed, so the fade-in happens in view.
		_mapModeCamera.MoveTo(new Vector3(pos.x, _mapModeCamera.transform.position.y, pos.z));
		// The squad goes to the open cell nearest the twin's cell. Its previous cell is kept in
		// _oldPos for the move events sent on exit.
		Map.Cell pos2 = _passenger.map.FindNearestOpenCell(twin.cellPosition, _passenger);
		_passenger.isHidden = false;
		
		_oldPos = _passenger.cellPosition;
		_passenger.cellPosition = pos2;


		_passenger.PlayFadeEffect(0.0f, 1.0f, 2.0f, OnFinishedFadingIn);
	}
	protected void Update_StateFadingIn()
	{
	}
	protected void Exit_StateFadingIn()
	{
		// This runs on leaving FADING_IN, after the fade-in completes. HERO_MOVE_FINISHED and then
		// HERO_MOVED are sent with the squad and _oldPos, the second flagged as not a replay.
		Hashtable moveDetails = EventManager.GetInstance().tempHashtable;
		moveDetails["squad"] = _passenger;
		moveDetails["oldPosition"] = _oldPos;
		Event moveFinishedEvent = new Event( EVENT_TYPES.HERO_MOVE_FINISHED, _passenger, moveDetails );
		moveFinishedEvent.Send();
		
		Hashtable eventDetails = EventManager.GetInstance().tempHashtable;
		eventDetails["oldPosition"] = _oldPos;
		eventDetails["squad"] = _passenger;
		eventDetails["replay"] = false;			
		Event moveEvent = new Event(EVENT_TYPES.HERO_MOVED, _passenger, eventDetails);
		moveEvent.Send();
		
		
		// Only now is the turn consumed and the boat flag cleared; the route drawing is then
		// cleared and forest visibility is refreshed for the new cell.
		_passenger.usedTurn = true;
		_passenger.isInBoat = false;
		
		splineRenderer.Reset();
		
		ForestManager forestManager = MapModeManager.GetInstance().forestManager;
		forestManager.DetermineVisibility(_passenger.cellPosition.forest);
	}
} // class Teleporter
