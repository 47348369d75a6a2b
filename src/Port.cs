/*
 * Paired map location that ferries a squad by boat to its twin port along a waypoint spline. A
 * state machine built in Awake and advanced each PausableUpdate moves between NORMAL,
 * FADING_SPLINE (route drawn, then faded out) and TRANSPORTING. OnSquadEntered hides the squad,
 * shows a boat sprite and starts TRANSPORTING. Each update then moves the boat and camera along
 * the spline until the trip completes. On arrival the squad is placed in the open cell nearest the
 * twin, move events are sent and its turn is marked used. Start creates the boat sprite and finds
 * the line renderer and camera that these steps use.
 */
using UnityEngine;
using System.Collections;

public class Port : POI
{
	// ------------------------
	// ENUMS
	// ------------------------
	private enum STATE
	{
		NORMAL = 0,
		FADING_SPLINE = 1,
		TRANSPORTING = 2
	};

	// ------------------------
	// PUBLIC VARIABLES
	// ------------------------
	public Port twin;
	public string boatSpriteName;
	public WaypointSet waypoints;
	public SplineRenderer splineRenderer;
	public float transportSpeed = 0.4f;

	// ------------------------
	// PRIVATE VARIABLES
	// ------------------------
	private float _lastSelectedTime = -1.0f;
	public float fadeOutTime = 5.0f;

	private Rect _boatUV;

	private SimpleStateMachine _stateMachine;
	private Squad _passenger = null;
	private float _transportPct = 0.0f;

	private GameObject _boatGameObject = null;
	private Sprite _boatSprite = null;
	private MapModeCamera _mapModeCamera;
	private bool _reversePath;

	LineRenderer lineRenderer;
	private Color fadeColor = new Color(1.0f,1.0f,1.0f,1.0f);

	//------------------------
	// PROPERTIES
	//------------------------
	public Rect boatUV
	{
		// The rectangle is looked up in the atlas by boatSpriteName, with _boatUV passed by
		// reference.
		get { return UIAtlasGenRects.Rectangle(boatSpriteName, ref _boatUV); }
	}

	// ------------------------
	// MONOBEHAVIOUR API
	// ------------------------

	// ------------------------
	// PUBLIC METHODS
	// ------------------------
	public override bool IsUnderTheControlOf (Faction faction)
	{
		// No forts on a port
		return true;
	}

	// ------------------------
	// PRIVATE METHODS
	// ------------------------
	protected override void OnSelected ()
	{
		base.OnSelected();

		// Selection previews the route only when no squad is in transit and neither port is
		// locked; otherwise the state is left unchanged.
		if (_stateMachine.CurrentState != (int)STATE.TRANSPORTING && !isLocked && !twin.isLocked)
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

		// For a squad that is already hidden, the boat sprite stays hidden and no route is drawn.
		// The sprite's hidden flag later decides whether arrival fades the route or goes straight
		// to NORMAL.
		if (!s.isHidden)
		{
			s.isHidden = true;
			_boatSprite.hidden = false;
			Color color = Color.white;
			color.a = s.spriteAlpha;
			_boatSprite.SetColor(color);
			splineRenderer.DrawSpline(waypoints.spline);
		}
		
		_stateMachine.SetState((int)STATE.TRANSPORTING);
		
		// For the whole trip the squad's turn stays unused and isInBoat stays true; both are
		// reversed on arrival.
		s.usedTurn = false;
		s.isInBoat = true;
		
		AudioMgr.GetInstance().PlayClip("BOARD_BOAT");
		
		//always return false because the override combat does the entire process.
		return false;
	}

	// ------------------------
	// MONOBEHAVIOUR METHODS
	// ------------------------
	protected override void Awake ()
	{
		base.Awake();
		_transportPct = 0.0f;
		
		_stateMachine = new SimpleStateMachine((int)STATE.NORMAL);
		_stateMachine.AddKnownState((int)STATE.NORMAL,
		                            null,
		                            null,
		                            null
		                            );
		_stateMachine.AddKnownState((int)STATE.TRANSPORTING,
		                            new SimpleStateMachine.StateMachineCallback(Enter_StateTransporting),
		                            new SimpleStateMachine.StateMachineCallback(Update_StateTransporting),
		                            null
		                            );
		_stateMachine.AddKnownState((int)STATE.FADING_SPLINE,
		                            new SimpleStateMachine.StateMachineCallback(Enter_StateFadingSpline),
		                            new SimpleStateMachine.StateMachineCallback(Update_StateFadingSpline),
		                            null
		                            );


	}

	protected override void Start ()
	{
		base.Start ();

		lineRenderer = splineRenderer.GetComponent(typeof(LineRenderer)) as LineRenderer;


		// When this port is the spline's first waypoint, the boat runs the spline from 0 to 1.
		// Otherwise progress is read as 1 − pct, running it from end to start.
		if(waypoints.waypoints[0] == transform)
		{
			_reversePath = false;
		}
		else
		{
			_reversePath = true;
		}

		SpriteManagerProxy sm = MapModeManager.GetInstance().spriteManager;
		
		//kerply create new simple game object as a place holder.
		//can update this to have a model in there somewhere later if we want.
		_boatGameObject = new GameObject( "Boat" );
		// The boat is a bare GameObject turned 180 degrees; its position is overwritten on every
		// transport update.
		_boatGameObject.transform.Rotate( 0, 180, 0 );
		_boatGameObject.transform.position = new Vector3( 0, 5, 0 );

		Platform platform = Platform.GetInstance();

		Vector2 offScreen = platform.RelativeScreenPos( new Vector2( 2 * platform.spriteScale / 2, 2 * platform.spriteScale / 2 ) );

		
		_boatSprite = sm.AddSprite( 
			_boatGameObject, 
			offScreen.x,
			offScreen.y,
			(int)(boatUV.x), (int)(boatUV.y + boatUV.height), (int)boatUV.width, (int)boatUV.height,
			false );
		_boatSprite.SetDrawLayer(200);
		_boatSprite.hidden = true;
		
		_mapModeCamera = (MapModeCamera)Camera.main.gameObject.GetComponent(typeof(MapModeCamera));
	}

	private static Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("Port::PausableUpdate()");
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
		splineRenderer.DrawSpline(waypoints.spline);

		fadeColor.r = fadeColor.g = fadeColor.b = fadeColor.a = 1.0f;

	}
	protected void Update_StateFadingSpline()
	{
		float delta = Time.time - _lastSelectedTime;
		if (delta < fadeOutTime)
		{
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









	protected void Enter_StateTransporting()
	{

		Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		lineRenderer.SetColors(color, color);

		AudioMgr.GetInstance().PlayClip("BOAT_SAIL");
		
	}
	protected void Update_StateTransporting()
	{
		// Progress grows by Time.deltaTime × transportSpeed / spline length each update, so with
		// speed 0.4 and a spline 20 long a trip lasts 20 / 0.4 = 50 seconds.
		float pct = _transportPct;

		//1.0 to 0.0 if flipped
		if(_reversePath == true)
		{
			pct = 1.0f - _transportPct;
		}

		//get the value
		Vector3 pos = waypoints.spline.ValueAt(pct);
		//move the sprite
		_boatGameObject.transform.position = pos;
		_boatSprite.Transform();

		// The camera follows the boat in x and z while keeping its current height.
		_mapModeCamera.MoveTo(new Vector3(pos.x, _mapModeCamera.transform.position.y, pos.z));

		//increment the time
		_transportPct += Time.deltaTime * transportSpeed / waypoints.spline.length;

		//this delta check is because _transportPct == 1.0f does not work
		//if moving backwards.  instead we check the clamped before the flip
		if(_transportPct >= 1.0f)
		{
			//update the squad position here
			Map.Cell pos2 = _passenger.map.FindNearestOpenCell( twin.cellPosition, _passenger);

			// On arrival the squad reappears and is moved to pos2, the open cell nearest the
			// twin's cell, which may differ from the twin's own cell.
			_passenger.isHidden = false;
			
			Map.Cell oldPos = _passenger.cellPosition;
			_passenger.cellPosition = pos2;
			
			Hashtable moveDetails = EventManager.GetInstance().tempHashtable;
			moveDetails["squad"] = _passenger;
			moveDetails["oldPosition"] = oldPos;
			// HERO_MOVE_FINISHED is sent before HERO_MOVED. Both carry the squad and its cell from
			// before the trip, and the second also marks the move as not a replay.
			Event moveFinishedEvent = new Event( EVENT_TYPES.HERO_MOVE_FINISHED, _passenger, moveDetails );
			moveFinishedEvent.Send();
			
			Hashtable eventDetails = EventManager.GetInstance().tempHashtable;
			eventDetails["oldPosition"] = oldPos;
			eventDetails["squad"] = _passenger;
			eventDetails["replay"] = false;			
			Event moveEvent = new Event(EVENT_TYPES.HERO_MOVED, _passenger, eventDetails);
			moveEvent.Send();
			
			// The boat sprite is visible here only if the squad was visible on boarding, so only
			// then is the route faded out; the sprite is hidden right after.
			if(_boatSprite.hidden == false)
			{
				_stateMachine.SetState((int)STATE.FADING_SPLINE);
			}
			else
			{
				_stateMachine.SetState((int)STATE.NORMAL);
			}

			_boatSprite.hidden = true;
			_transportPct = 0.0f;
			_passenger.usedTurn = true;
			_passenger.isInBoat = false;
			
			//turn the spline off just to prevent upsetting the color
			splineRenderer.Reset();
			
			//its moving onto the port; is hidden; and has moved to the location of the other squad
			//check for forests.
			ForestManager forestManager = MapModeManager.GetInstance().forestManager;
			// Forest visibility is recomputed for the forest of the squad's new cell.
			forestManager.DetermineVisibility(_passenger.cellPosition.forest);
			
			AudioMgr.GetInstance().PlayClip("EXIT_BOAT");
		}
		
	}

} // class Port
