using UnityEngine;
using System.Collections;

/** This is the base class for hero controllers, which are responsible for controlling
	the actions of a single squad in the game. It defines a controller life cycle that
	the HeroController class follows including:
		Move (query time): The squad is requested to move along a path
		Execute (command time): The squad is told to perform its game action. 

	All this should be compatible with multiplayer synchronization as well.
*/
public class HeroController : PausableBehaviour, IPartialGameState
{
	protected enum CONTROLLER_STATE {
		WAITING,
		EXECUTING_MOVE,
		FINISHED_MOVE,
		EXECUTING_ACTION,
		FINISHED,
	}
	
	private const float MOVE_SPEED = 4f;

	//this is how much time to wait between each square when moving, so the
	//player has time to observe the movements of each unit
	private const float MOVE_DELAY_TIME = 0f;

	private static Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("HeroController::PausableUpdate()");

	#region Enums
	//different types of controllers
	//this is only used during save/restore and indicates which derived type of HeroController we're restoring
	protected enum CONTROLLER_TYPE { AI, LOCAL, GENERIC }
	protected virtual CONTROLLER_TYPE controllerType {
		get {
			return CONTROLLER_TYPE.GENERIC;
		}
	}
	#endregion
	
	#region Member Variables
	public virtual float moveSpeed {
		get {
			return MOVE_SPEED;
		}
	}
	
	protected Map.Path _path;
	protected Map.Cell _actionCell;	

	protected CONTROLLER_STATE _controllerState = CONTROLLER_STATE.WAITING;

	protected Squad _hero = null;
	public virtual CombatSpell spellToCast
	{
		get{return null;}
	}
		
	public Squad hero
	{
		get{
			if(_hero == null)
				_hero = (Squad)this.gameObject.GetComponent(typeof(Squad));
			return _hero;
		}
	}
	
	protected MapModeManager _mapModeManager;

	//position of the squad when controller was constructed
	protected Map.Cell _oldPosition;
	public bool hasMoved
	{
		get{
			return _oldPosition != hero.cellPosition;
		}
	}
	
	/**
		This property must return true when the controller has actually finished
		executing (not just finished the move) and informed it's EXECUTE delegate
		that it has finished.
		The map mode manager checks this property to see if it can stop executing the
		controller and move on to the next one.
	*/
	public bool isFinished
	{
		get{
			// A locked squad, or one that has already used its turn, counts as finished whatever
			// the controller state is.
			return hero.usedTurn || _controllerState == CONTROLLER_STATE.FINISHED || hero.isLocked;
		}
	}
	
	public bool isExecuting
	{
		get{
			return (_controllerState == CONTROLLER_STATE.EXECUTING_MOVE || _controllerState == CONTROLLER_STATE.FINISHED_MOVE); 
		}
	}
	
	public bool isMoving
	{
		get{
			return (_controllerState == CONTROLLER_STATE.EXECUTING_MOVE); 
		}
	}

	// used when a multiplayer game is being created to indicate whether
	// the squad has been added to a layout or not
	virtual public void OnLockedSet(bool locked)
	{}
	#endregion
		
	#region Public Functions
	
	/**
		MOVE is executed on query.
	*/
	public bool Move(Map.Path path)
	{
	    // ProcessPath returns null when the path is not adjacent or not passable. In that case the
	    // state still becomes EXECUTING_MOVE, and UpdateMoveExecution finishes at once without
	    // moving.
	    _path = ProcessPath(path);
		_pathIndex = 0;
	    _movePercent = 0;
	    if(_path != null)
	    {
		    // Both endpoints are set to the first cell and _movePercent to 1. The first update
		    // then goes straight into MoveToNextCell instead of lerping.
		    _curPos = _map.GetWorld ((Map.Cell)_path.cells[0]);
		    _curPos.x += (float)hero.centerBottomOffsetWorld.x;
		    _curPos.z -= (float)hero.centerBottomOffsetWorld.y;
		    _nextPos = _map.GetWorld ((Map.Cell)_path.cells[0]);
		    _nextPos.x += (float)hero.centerBottomOffsetWorld.x;
		    _nextPos.z -= (float)hero.centerBottomOffsetWorld.y;
			_movePercent = 1f;
	    }
	    
		_oldPosition = hero.cellPosition;

		// ChangeState(EXECUTING_MOVE) resets _pathIndex to -1. The first MoveToNextCell then
		// advances it to 0, the start cell.
		ChangeState(CONTROLLER_STATE.EXECUTING_MOVE);	
		
		// Send event that hero has started moving
		if(_path != null)
		{
			Hashtable hash = EventManager.GetInstance().tempHashtable;
			hash["squad"] = hero;
			// The value stored under "oldPosition" is the last cell of the path, not the start
			// cell.
			hash["oldPosition"] = _path.cells[_path.cells.Count-1];
			Event evt = new Event(EVENT_TYPES.HERO_MOVE_STARTED, hero, hash);
			evt.Send();
		}

		return true;
	}

	/**
		ACTION is executed on command.
	*/
	public void DoAction(MapEntity entity)
	{
		_actionCell = entity == null ? null : entity.cellPosition;
		
		ChangeState(CONTROLLER_STATE.EXECUTING_ACTION);	
	}
	
	/**
		Call this function to make this controller stop execution of the
		current action mid-way through. This brings the controller into 
		the FINISHED state, however, some actions may leave the squad
		in an unusable state. *Consider yourself warned*.
	*/
	public virtual void StopExecution()
	{
		ChangeState(CONTROLLER_STATE.FINISHED);
	}
	
	/**
		This causes the hero to forfeit their turn.
	*/
	public void ForfeitTurn()
	{
		ChangeState(CONTROLLER_STATE.FINISHED);
	}
	#endregion

	#region Virtual Input Response Methods

    /**
        OnTurnEnded is a callback that the MapModeManager will call
        when the turn is ended. The controller should generally clear
        the "isLocked" flag on "hero" squad, which will lock it in place at that point.
    */
    public virtual void OnTurnEnded() { }

	/**
		UpdateDrag is called when the user is dragging on the map and the MapModeManager has
		determined that this controller has been dragged. This method can be treated the same
		as OnTap where the given positions and deltas indicated dragged points on the screen.
		
		The return value determines whether listeners should continue to get this drag action 
		for this drag. If this method returns true, then the map mode manager will not call 
		this method again for this drag operation, but will locate a new heirarchy for dragging.
		When this method returns "false", the MapModeManager will keep calling this methos with 
		new dragging information.
	*/
	public virtual bool UpdateDrag(int numTouches, int[] touchIndices,Vector2[] touchPositions, Vector2[] touchDeltas) { return false; }

	/** @OnDragBegan is called when the user begins dragging on the map and the MapModeManager has
		determined this controller should be dragged.
		The return value determines whether the MapModeManager should continue to offer
		the same set of drag events. If this method returns "true", then the MapModeManager will not call
		this method again for this drag operation, and will not call OnDragEnded. If it returns false, then
		the drag will continue to follow the same path down the map mode heirarchy, and will call OnDragEnded
		when the drag operation has concluded. */
	public virtual bool OnDragBegan(int numTouches, int[] touchIndices,Vector2[] touchPositions, Vector2[] touchDeltas) { return false; }

	/** @OnDragEnded is called when the user stops dragging on the map and the MapManager determined
		that this controller should be used. It gives the last position of the drag operation.
		Currently the return value isn't used, so feel free to return anything. */
	public virtual bool OnDragEnded(int numTouches, int[] touchIndices,Vector2[] touchPositions, Vector2[] touchDeltas) { return false; }

	/**
		OnDragCanceled is called after the drag event has already began, and is a sign to the controller that
		it should undo anything it did as a result of the drag response. For example, a controller might scroll
		a list of squads in response to a vertical drag through the list. However, if the drag actually turns
		out to be a horizontal drag, then the controller might listen for OnDragCanceled, undo whatever scrolling
		it did, and the process the horizontal drag.
 	 */
	public virtual bool OnDragCanceled() { return false; }

	/**
		OnTap is called when the user presses a location on the map and the MapModeManager has determined
		this controller should be avtivated.
		The return value determines whether the map mode manager should expect useful input from this controller.
		If true is returned, then this controller has consumed the tap, and won't expect any other additional clicks
		from this tap. However, false indicates that the gesture was not sufficiently handled, and that the MapModeManager
		should try a different hierarchy strategy.
	*/
	public virtual bool OnTap(Vector2 screenPos) {return false;}
	#endregion
	
	#region Protected Functions
	
	/**
		This function MUST be used to transition between the different states/phases
		that the AI controller can be in! This handles all the proper delegate connections
		and disconnections.
	*/
	protected void ChangeState(CONTROLLER_STATE newState)
	{
		// Entry actions for each state run here. Callers must go through this method, including
		// restore, so that events and tracking stay consistent.
		_controllerState = newState;
		
		switch(newState)
		{
			case CONTROLLER_STATE.WAITING:	//wait until the MapModeManager calls for us to execute.
				break;
				
			case CONTROLLER_STATE.EXECUTING_MOVE:			//reset the move and start tracking the hero if visible
				_isTracking = false;
				_bouncing = false;
				_pauseTime = 0f;
				_moveSpeedMultiplier = 1f;
				_pathIndex = -1;
				if(hero.IsVisibleTo(_mapModeManager.localPlayerFaction))
				{
					_isTracking = true;

					MapModeManager.GetInstance ().mapModeCamera.StopTracking();
					MapModeManager.GetInstance ().TrackEntity (hero);
				}
				else
				{
					_isTracking = false;
					MapModeManager.GetInstance().mapModeCamera.StopTracking();
				}
				break;

			case CONTROLLER_STATE.FINISHED_MOVE:
				hero.map.DeactivateAllEffects();// Turn off any pathfinding effects that were used
				//propogate a message that we've finished the query on this hero
				Hashtable hash = EventManager.GetInstance().tempHashtable;
				hash["squad"] = hero;
				hash["oldPosition"] = _oldPosition;
				Event evt = new Event(EVENT_TYPES.HERO_MOVE_FINISHED, hero, hash);
				evt.Send();

				_mapModeManager.StopTracking(hero);
				break;

			case CONTROLLER_STATE.EXECUTING_ACTION:
				_waitForAction = false;
				
				// A local squad spends its turn as soon as its action starts. An AI squad spends
				// it only on FINISHED, and multiplayer sync depends on that order.
				if(hero.faction.type == eFactionType.PLAYER)
				{
					hero.usedTurn = true;
				}
				break;
				
			case CONTROLLER_STATE.FINISHED:
			{
				// The shared temp hashtable is cleared between the two events, so keys from the
				// first do not leak into the second.
				Hashtable hashRight = EventManager.GetInstance().tempHashtable;
				hashRight["squad"] = hero;
				evt = new Event(EVENT_TYPES.HERO_ACTION_FINISHED, hero, hashRight);
				evt.Send();
				hashRight.Clear();

				hashRight["entity"] = hero;
				evt = new Event(EVENT_TYPES.UNIT_HEALTH_CHANGED, hero, hashRight);
				evt.Send();

				if(hero.faction.type == eFactionType.AI)
				{
					hero.usedTurn = true;
				}
				break;
			}
		}
	}
	
	protected virtual void Awake()
	{
        _controllerState = CONTROLLER_STATE.WAITING;
    }
	
	protected virtual void Start()
	{
		_mapModeManager = MapModeManager.GetInstance();
		_map = hero.map;
		
		//register for squad defeated events
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.SQUAD_DEFEATED, OnSquadDefeated);
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.TURN_BEGAN, OnTurnBegan);
        EventManager.GetInstance().AddDelegate(EVENT_TYPES.COMBAT_FINISHED, OnCombatFinished);
	}
	
	protected virtual bool OnSquadDefeated(Event evt)
	{
		Squad winner = evt.data["winner"] as Squad;
		
		//enter the POI we're at if we defeated the other squad
		if(winner == hero)
		{
			POI poi = MapModeManager.GetInstance().GetPOIAt(hero.cellPosition);
			if(poi != null && !hero.isDefender)
			{
				poi.OnSquadEntered(hero);
			}
		}
		
		return false;
	}

    /** This gets called when a combat sequence has finished.
     *  If it was our action that ended, then call OnFinished() 
     *  to bring the controller back out of the action state.
     */
    protected virtual bool OnCombatFinished(Event evt)
    {
        if (_controllerState == CONTROLLER_STATE.EXECUTING_ACTION)
        {
			hero.performedAttack = true;
            OnFinished();
        }
        return false;
    }
	
	protected virtual bool OnTurnBegan(Event evt)
	{
		Faction newFaction = evt.data["factionRef"] as Faction;
		if(newFaction == hero.faction)	//new turn is ours
		{
			// At the start of our faction's turn, any leftover action target from the last turn is
			// dropped.
			_actionCell = null;
		}
		return false;
	}
	
	protected override void PausableUpdate()
	{
		//run the other state machine
		_pfPausableUpdate.Start();
		switch(_controllerState)
		{
			case CONTROLLER_STATE.WAITING:
				break;
			
			case CONTROLLER_STATE.EXECUTING_MOVE:
				UpdateMoveExecution();
				break;
				
			case CONTROLLER_STATE.FINISHED_MOVE:
				break;
				
			case CONTROLLER_STATE.EXECUTING_ACTION:
				UpdateActionExecution();
				break;
				
			case CONTROLLER_STATE.FINISHED:
				// FINISHED drops back to WAITING only if the squad still has its turn. This is the
				// case for a local squad after StopExecution or ForfeitTurn when no action ran.
				if(!hero.usedTurn)
				{
					ChangeState(CONTROLLER_STATE.WAITING);
				}
				break;
		}
		_pfPausableUpdate.End();
	}
	
	/**
		Estimate the cost to get from "cur" to "next". For most A* problems, this would be
		the distance between the two.
	*/
	public virtual int Heuristic(Map.Cell current, Map.Cell next)
	{
		//the movement penalty of the next cell
		return 10 * next.cost;
	}
	
	//called when we've finished the current action
	protected virtual void OnFinished()
	{
		ChangeState(CONTROLLER_STATE.FINISHED);
		hero.faction.turnLog.RegisterActionTaken(hero);
	}
	
	//called when we've executed the current path
	protected virtual void OnFinishedMove()
	{
		ChangeState(CONTROLLER_STATE.FINISHED_MOVE);
	}

    public void OnEnteredBoat()
    {
		MapModeManager.GetInstance().mapModeCamera.SetInBoat(true);
    }

    public void OnExitedBoat()
    {
		MapModeManager.GetInstance().mapModeCamera.SetInBoat(false);
        OnFinished();
    }

	// so local players can have different ui from AIs
	public virtual void OnHeroSelected()
	{}
	
	// so local players can have different ui from AIs
	public virtual void OnHeroDeselected()
	{}

	/** preps the current path for execution by reducing the path to length (by .move_range) and filling in holes in paths 
		If the path has a cell in it that the hero can't path through, returns NULL which will cause the hero not to move.
	*/
	protected Map.Path ProcessPath(Map.Path path)
	{
		Map.Path newPath = TruncatePath(RemoveDups(FillInHoles(path)));

		// check if the last cell is empty or contains our own unit
        if(!IsPathGood(newPath))
		{
			return null;
		}
		
		return newPath;
	}

	public bool CanLandOn(Map.Cell cell, bool visibleOnly)
	{
		TargettingInfo.ACTION_TYPE actionForTarget = hero.targettingInfo.GetActionForTarget(hero, cell, true);

		// With visibleOnly true, occupancy is ignored and only the targeting action decides.
		// Otherwise the cell must be empty or hold this hero.
		return actionForTarget == TargettingInfo.ACTION_TYPE.MOVE && 
								(visibleOnly || 
								 cell.entity == null || 
								 cell.entity == hero);
	}
	public bool CanPassThrough(Map.Cell cell, bool visibleOnly)
	{
		// The hero's own cell always allows passing, so the start of the path never blocks.
		if(cell.Equals(hero.cellPosition))
		 	return true;

		TargettingInfo.ACTION_TYPE actionForTarget = hero.targettingInfo.GetActionForTarget(hero, cell, false);
		
		return actionForTarget == TargettingInfo.ACTION_TYPE.MOVE && 
								  (visibleOnly ||
								  cell.entity == null ||
								 (cell.squad != null && 
								  cell.squad.faction == hero.faction));
	}
	
	protected bool IsPathGood(Map.Path path)
	{
		if(path == null) return false;
		
		if(path.cells.Count == 1)
			return true;

		if(path.cells.Count == 0)
			return false;		

		// Every cell except the last must allow passing through. The last cell must allow landing.
		// visibleOnly is true here, so hidden occupants do not reject the path at planning time,
		// and MoveToNextCell catches them during the move.
		for(int i = 0; i < path.cells.Count-1; i++)
		{
			//if any other squad is on any of the cells, the path is not good
			if(!CanPassThrough((Map.Cell)path.cells[i], true))	
			{
				return false;
			}
		}
		
		//see if the terminal node contains a squad, poi, or obstacle (except poi or squad of own faction)
		if(!CanLandOn((Map.Cell)path.cells[path.cells.Count-1], true))
		{
			return false;
		}
		
		return true;
	}

    protected bool MoveToNextCell()
    {
	    bool finish = false;

		//we're not done yet since the cell we just finished was NOT the terminating cell
		_pathIndex++;
		_movePercent = 0;

		//since we're now moving onto the _pathIndex node, we need to see if we can move on it
		//and if we're at the end of the path, make sure we can end on it
		//if this is not the first cell and either this is
		//the last cell and we can't land on it, or it's not last and we can't pass through it
        Map.Cell nextCell = (Map.Cell)_path.cells[_pathIndex];
		bool doSetter = true;

		// If we are not bouncing right now, and the cell we are
		// currently at is not same as the position we started from, that is we are not just
		// starting moving from this cell and if we cannot land or pass through this cell, we need
		// to bounce
		if(!_bouncing && _pathIndex != 0 && 
			((_pathIndex == _path.cells.Count-1 && !CanLandOn(nextCell, false))
			 || (_pathIndex != _path.cells.Count-1 && !CanPassThrough(nextCell, false))))
		{
			// Drop the rest of the path after the blocked cell
			if(_path.cells.Count >= _pathIndex)
			{
				// Keep the blocked cell and drop everything after it. For 6 cells blocked at index
				// 3, index is 4, count is 2, and cells 4 and 5 are removed.
				int index = _pathIndex+1;
				int count = _path.cells.Count - index;
				_path.cells.RemoveRange(index, count);
			}

			int cellIndex = _pathIndex - 1;
			
			// The hero is placed on the blocked cell for a moment while the cells behind it are
			// tested with CanLandOn.
			hero.cellPosition = nextCell;

			int bounceCount = 0;
			// Walk back until a cell the hero can land on is found. The loop stops at index 1, so
			// cell 0 (the start) is never tested and is the fallback.
			while(cellIndex > 0)
			{
				bounceCount++;
				Map.Cell cell = (Map.Cell)_path.cells[cellIndex];
				if(CanLandOn(cell, false))
				{
					break;
				}
				
				cellIndex--;
			}

			// The landing cell is appended after the blocked cell, so the remaining lerp carries
			// the sprite from the blocked cell back to it.
			_path.cells.Add(_path.cells[cellIndex]);

			// Now put this hero back at his last good location
			hero.cellPosition = (Map.Cell)_path.cells[cellIndex];

			// finish stays false so the lerp back to the landing cell runs
			finish = false;
			// doSetter false keeps the announce block below from moving the hero onto the blocked
			// cell.
			doSetter = false;

			_bouncing = true;
			_moveSpeedMultiplier = 1.5f;
			_pauseTime = 0f;
			if(bounceCount != 0)
			{
				// Speed falls with bounce distance. Going back 1 cell gives 1.25, 2 cells gives
				// 0.625. The 1.5 above only stays when cellIndex started at 0 and the loop never
				// ran.
				_moveSpeedMultiplier = 1.25f / (float)bounceCount;
			}
			_pauseTime = 0f;

			if(nextCell.squad != null)
			{
				// The squad in the blocked cell is told that it was bumped. This is the usual way
				// hidden units reveal themselves.
				nextCell.squad.OnBumped(hero);
			}
		}

		// else, we're just at the end of the path, and finishing just fine
		else if(_pathIndex == _path.cells.Count - 1)
			finish = true;

		// Move the hero onto the next cell unless we bounced
		if(hero.cellPosition != nextCell && doSetter == true)
		{
			Map.Cell oldPosition = hero.cellPosition;
			hero.cellPosition = nextCell;
			
			Hashtable hash = EventManager.GetInstance().tempHashtable;
			hash["oldPosition"] = oldPosition;
			hash["squad"] = hero;
			hash["replay"] = false;
			Event evt = new Event(EVENT_TYPES.HERO_MOVED, hero, hash);
			evt.Send();
			
			// Update visibility
			bool isVisible = hero.IsVisibleTo(_mapModeManager.localPlayerFaction);
		    // When the hero goes out of sight of the local faction, tracking stops and
		    // _skipVisualization is set. UpdateMoveExecution then runs the remaining cells in a
		    // single frame without animation.
		    if (!isVisible && _isTracking)
		    {
		    	_isTracking = false;
		    	_skipVisualization = true;
				_mapModeManager.StopTracking(hero);
		    }
		    else if ( isVisible && !_isTracking)
		    {
		    	_isTracking = true;
		    	_skipVisualization = false;
				_mapModeManager.TrackEntity(hero);
		    }
		}

		//update the source worldspace coordinate to the cell we are now at
		_curPos = _map.GetWorld(nextCell);
		_curPos.x += (float)hero.centerBottomOffsetWorld.x;
		_curPos.z -= (float)hero.centerBottomOffsetWorld.y;
		
		//update the destination worldspace coordinate - if this operation is not skipped
		//(i.e. this is not the last cell, and we didn't bounce) then update
		//the destination to be the next cell
		if(!finish)
		{
			// finish is false only when this is not the last cell, so _pathIndex+1 is in range.
			_nextPos = _map.GetWorld((Map.Cell)_path.cells[_pathIndex + 1]);
			_nextPos.x += (float)hero.centerBottomOffsetWorld.x;
			_nextPos.z -= (float)hero.centerBottomOffsetWorld.y;
		}

        return finish;
	}

	/** This treats the MOVING state as the condition under which this controller
		is working on moving the hero node. After the move has finished, we may have
		completed a path and should transition to the finished move state. */
	protected virtual void UpdateMoveExecution()
	{
		bool finish = false;

		// Movement is paused while the squad is in a boat. OnExitedBoat ends the action directly
		// through OnFinished.
		if(hero.isInBoat)
		{
			return;
		}

		//if this path was clear, return immediately
		if( _path == null )
		{
			OnFinishedMove();
			return;
		}

		// A path with a single cell means the hero stays in place.
		if( (_path.cells == null) || (_path.cells.Count <= 1))
		{
			OnFinishedMove();
			return;
		}
		
		if(_skipVisualization)
		{
			// The visual lerp is skipped entirely. MoveToNextCell can set _skipVisualization back
			// to false when the hero becomes visible, and the loop then hands control back to
			// animation.
			do
			{
				finish = MoveToNextCell();	
			} while(!finish && _skipVisualization);
		}
		else
		{
			if(_pauseTime > 0f)
			{
				_pauseTime -= Time.deltaTime;
				return;
			}
	
			//lerp the squad at a constant speed from its current
			//position to the position of the next cell. Once we hit that position,
			//move onto the next position in the chain of nodes.
			Vector3 interp = Vector3.Lerp(_curPos, _nextPos, _movePercent);
			//add Y to make the squads overlap in a consistent way
			//that is not dependent on their position on the grid
			interp.y = 5f;
			
			// _movePercent is the fraction of one cell step. At speed 4 with a multiplier of 1,
			// one cell takes 0.25 seconds.
			_movePercent += Time.deltaTime * moveSpeed * _moveSpeedMultiplier;
			
			//assign our position so the engine can update it
			hero.spritePosition = interp;
	
			//we've finished the transition if the lerp calculation hit the end of the line
			if(_movePercent >= 1.0f)
			{
				//if we bounced, then we're done!
				if(!_bouncing)
				{
					_pauseTime = MOVE_DELAY_TIME;
					finish = MoveToNextCell();
				}

				else
				{
					// the lerp back ends on the landing cell
					hero.spritePosition = _nextPos;
					finish = true;
				}
			}
		}

		//finish transitions us to another state. Make sure we still think we're
		//in the moving state before we change to the finished state
		if(finish && !hero.isInBoat)
		{
			OnFinishedMove();
		}
	}
	
	/**
		Called when in the EXECUTE_ACTION state. This transitions to the FINISHED state on its own
		since Map Actions (CAPTURE, HEAL, COMBAT, etc) are synchronous. We'll get a CombatFinished,
		Healed.. event, etc eventually.
	*/
	protected virtual void  UpdateActionExecution()
	{
		if(_actionCell != null && !_waitForAction)
		{
			hero.turnLog = new Squad.TurnLog();

			TargettingInfo.ACTION_TYPE action = hero.targettingInfo.GetActionForTarget(hero, _actionCell, true);

			if(action == TargettingInfo.ACTION_TYPE.ATTACK)
			{
				MapModeManager.GetInstance().TransitionToAttack(hero, _actionCell.squad, _actionCell);
				//eat the call to OnFinished, which CombatFinished will call for us
				//no really, eat it. OnFinished will figure out its a wait for action
				//somehow. swallow it. seriously, it will break the distributed simulation
				//if you pass on the action. yep, just swallow it.
				_waitForAction = true;
			}
			else if (action == TargettingInfo.ACTION_TYPE.CAPTURE)
			{
				//tell the poi to handle whatever action we've pertained to it
				_waitForAction = !_actionCell.poi.OnSquadEntered(hero);
			}
			else if (action == TargettingInfo.ACTION_TYPE.HEAL)
			{
				//heal the targeted squad
				hero.Heal(_actionCell.squad);
			}
			else if (action == TargettingInfo.ACTION_TYPE.USE)
			{
				//tell the poi to handle whatever action we've pertained to it
				_actionCell.poi.Use(hero);
			}
		}
		
		//catches all normal move cases and when we're not waiting
		if(!_waitForAction)
        {
			OnFinished();
        }
	}
	
	//*** FILLERS
	//checks that the path is made of adjacent cells; returns null if it is not
	private Map.Path FillInHoles(Map.Path path)
	{
		bool check = false;
		// The outer loop only repeats if check stays false, but every pass sets it to true, so it
		// runs once. Consecutive duplicate cells are removed as they are found.
		while (!check)
		{
			//clear the latch for this loop
			check = true;	

			int movesTaken = 0;

			for(int i = 0; i < path.cells.Count - 1; i++)
			{
				//stop checking once the path is longer than our move range
				if(movesTaken > hero.effectiveMoveRange + 1)
				{
					check = true;
					break;
				}
			
				Map.Cell cell1 = (Map.Cell)path.cells[i];
				Map.Cell cell2 = (Map.Cell)path.cells[i+1];
				
				if(cell1 == cell2)
				{
					path.cells.RemoveAt(i);
					i--;
					continue;
				}
				
				bool found = false;
                
                ArrayList neighbors = _map.GetNeighbors(cell1);
                foreach (Map.Cell c in neighbors)
                {
					if(c == cell2)
					{
						found = true;
						movesTaken++;
						break;
					}
	            }
	
			
				//if the cell2 node is not an adjacent neighbor of cell1, then the path is invalid
				if(!found)
				{
					// Any non-adjacent pair rejects the whole path, so the hero does not move.
					return null;
				}
			}
		}
		return path;
	}
	
	//removes the duplicate entry in the path. (1,2), (1,2) == (1,2)
	private Map.Path RemoveDups(Map.Path path)
	{
		if(path == null) return null;
		
		int count = path.cells.Count;
		for(int i = 0; i < count-1; i++)
		{
			// Cells are compared with ==.
			if((path.cells[i] == path.cells[i+1]))
			{
				path.cells.RemoveAt(i+1);
				count--;
			}
		}
		return path;
	}

    /** This truncates the path if necessary to prevent movement from going beyond our movement range. */
    private Map.Path TruncatePath(Map.Path path)
    {
		if(path == null) return null;
		
        // The cost of the start cell is subtracted from path.cost. Cells are dropped from the end
        // until the cost fits the range, but at least the start cell is kept.
        while ((path.cost - hero.cellPosition.cost > (hero.effectiveMoveRange)) && (path.cells.Count > 1)) 
            path.cells.RemoveAt(path.cells.Count - 1);
        return path;
    }
	#endregion
	
	#region Member Variables
	protected Map _map;

	//Variables for move action
	private int _pathIndex = 0;
    protected float _pauseTime = 0f;
    protected float _movePercent = 0f;
    private bool _bouncing = false;
    private Vector3 _curPos;
    private Vector3 _nextPos;
    private float _moveSpeedMultiplier = 1f;
	
	protected bool _skipVisualization = false;
	protected bool _isTracking = false;

	//Variables for action action
	private bool _waitForAction = false;
	
	#endregion
	
	#region Save/Restore
	protected enum PGS_MEMBERS
	{		
		controllerState,	
		COUNT
	};
	
	public virtual bool SetValue(int key, string value)
	{
		PGS_MEMBERS memberName = (PGS_MEMBERS)key;
		switch(memberName)
		{
			case PGS_MEMBERS.controllerState:
				// In multiplayer, a restored controller always goes back to WAITING instead of
				// using the saved state.
				if(MapModeManager.GetInstance().isMultiplayer == true)
				{
					_controllerState = CONTROLLER_STATE.WAITING;
				}
				else
				{
					_controllerState = (CONTROLLER_STATE)GameStateManager.ParseInt(value);
				}
				
				//execute set logic
				ChangeState(_controllerState);
				return true;
		}
		
		return false;
	}
	
	public virtual string GetValue(int key)
	{
		PGS_MEMBERS memberName = (PGS_MEMBERS)key;
		switch(memberName)
		{
			case PGS_MEMBERS.controllerState:
				return ((int)_controllerState).ToString();
		}
		
		return string.Empty;
	}
	
	public virtual int GetKeyCount()
	{
		return (int)PGS_MEMBERS.COUNT;
	}
	
	// Serialize the name of the type, including the specific controller type
	public string GetName()
	{
		// The controller type is part of the name, so a restore can tell which kind of controller
		// is being rebuilt.
		return hero.GetName() + " Controller " + controllerType.ToString();
	}

	// Make sure the hero controller doesn't continue after the hero was killed
	public void OnPGSKilled(string name)
	{
		// _hero is read directly, not through the hero property, so it is null until something has
		// accessed hero.
		if(name == _hero.GetName()) 
		{
			GameStateManager.GetInstance().KillPartialGameState(this);
			enabled = false;
		}
	}
	
    public void BeforeGamestateLoaded() {
        _mapModeManager = MapModeManager.GetInstance();
        GameStateManager.GetInstance().AddPartialGameState(this);
    }

    public void AfterGamestateLoaded() { }
	#endregion
}
