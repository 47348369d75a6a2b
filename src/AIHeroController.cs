/*
 * Runs one AI-controlled hero by keeping a stack of goals and turning the top goal into a move or
 * action each turn. StartAI refills the stack from the inspector defaults when it is empty, ages
 * the top goal and may push a stronger distraction. It then pops goals that are no longer viable
 * and calls FormulateStrategy, which pushes sub-goals such as patrol legs, attacks on blockers or
 * intruders and port captures, and recurses until one goal yields a path. Paths found during a
 * turn are cached in _cachedPaths, which StartAI clears. After moving, OnFinishedMove attacks or
 * captures if the target is in range; event handlers pop goals whose targets were defeated or
 * captured, and GetValue/SetValue save and restore the stack, the AI flag and the chosen spell as
 * text.
 */
using UnityEngine;
using System.Collections;

public class AIHeroController : HeroController 
{
    /// <summary>
    /// Saved-state keys for GetValue and SetValue: any key below goalStack (1) is passed to the
    /// base class, and COUNT (4) is what GetKeyCount reports.
    /// </summary>
    private enum PGS_MEMBERS
    {
        goalStack = 1,
        aiActive,
        spellToCast,
        COUNT
    }
	
    /// <summary>
    /// One entry on the goal stack. maxTurns drops by one each StartAI while the goal is on top,
    /// and the goal is abandoned when it reaches zero. distractionResist is compared with 100 times
    /// a distraction's weight, so a goal with resist 50 is displaced only by a weight above 0.5.
    /// </summary>
    [System.Serializable]
    public class Goal
    {
        public enum AI_GOAL_TYPE
        {
            NONE,
			ATTACK,
			CAPTURE,
			PATROL,
			GUARD,
			MOVE
        }
        public AI_GOAL_TYPE type = AI_GOAL_TYPE.NONE;
        public Squad targetHero = null;
        public POI targetPOI = null;
		public int radius = 0;
		public Transform location = null;
		public Transform[] pathNodes = null;
		public int maxTurns = 1000;
		/// <summary>
		/// With -100, any distraction weight above -1 is enough to push a new goal over this one.
		/// </summary>
		public int distractionResist = -100;

		/// <summary>
		/// Shallow copy: value fields such as maxTurns are independent, while the target references
		/// and the pathNodes array are shared with the source.
		/// </summary>
		public Goal CreateCopy()
		{
			return new Goal{
			type = type,
			targetHero = targetHero, 
			targetPOI = targetPOI, 
			radius = radius,
			location = location,
			pathNodes = pathNodes,
			maxTurns = maxTurns,
			distractionResist = distractionResist };
		}
		
		/// <summary>
		/// Used for the console log. NONE adds no prefix, so only the radius, turns and weight tail
		/// appears.
		/// </summary>
		public override string ToString ()
		{
			string str = string.Empty;
			switch(type)
			{
			case(AI_GOAL_TYPE.ATTACK):
				str = "Attack ";
				str += targetHero == null ? "null" : targetHero.GetName();
				break;
			case(AI_GOAL_TYPE.CAPTURE):
				str = "Capture ";
				str += targetPOI == null ? "null" : targetPOI.GetName();
				break;
			case(AI_GOAL_TYPE.PATROL):
				str = "Patrol";
				break;
			case(AI_GOAL_TYPE.GUARD):
				str = "Guard";
				if(targetHero != null)
				{
					str += " " + targetHero.GetName();
				}
				else if(targetPOI != null)
				{
					str += " " + targetPOI.GetName();
				}
				break;
			case(AI_GOAL_TYPE.MOVE):
				str += "Move to ";
				if(location != null)
				{
					str += location.name + "(" + location.position + ")";
				}
				break;
			}
			str += "; radius: " + radius + "; turns until abandon: " + maxTurns + "; weight: " + distractionResist;
			return str;
		}

		/// <summary>
		/// Writes eight backtick-separated fields in the fixed order that Deserialize reads by
		/// index. Heroes and POIs are stored by name; location and path nodes are stored only as
		/// world positions. Each non-null node position is followed by '!', so the node list ends
		/// with a separator.
		/// </summary>
		public string Serialize(Squad hero)
		{

			string typeStr = ((int)type).ToString();
			string targetHeroStr = string.Empty;
			if(targetHero != null)
			{
				targetHeroStr = targetHero.GetName();
			}
			string targetPOIStr = string.Empty;
			if(targetPOI != null)
			{
				targetPOIStr = targetPOI.GetName();
			}
			string radiusStr = radius.ToString();
			string maxTurnsStr = maxTurns.ToString();
			string distractionResistStr = distractionResist.ToString();
			string locationStr = string.Empty;
			if(location != null)
			{
				locationStr = location.transform.position.ToString();
			}
			string pathNodesStr = string.Empty;
			if(pathNodes != null && pathNodes.Length > 0)
			{
				for(int i = 0;i<pathNodes.Length;i++)
				{
					if(pathNodes[i] != null)
					{
						pathNodesStr += pathNodes[i].position.ToString() + "!";
					}
				}
			}
			

			return typeStr + "`" + targetHeroStr + "`" + targetPOIStr + "`" + radiusStr + "`" + maxTurnsStr + "`" + distractionResistStr + "`" + locationStr + "`" + pathNodesStr;
		}

		/// <summary>
		/// Reverses Serialize. Targets are looked up by name through the game state manager and
		/// cast, so a name that resolves to no Squad or POI leaves the field null. Location and
		/// path nodes come back as new scene GameObjects at the saved positions, not as the
		/// original transforms. Input with fewer than eight fields makes the index reads throw.
		/// </summary>
		public void Deserialize(string str, Squad hero)
		{
			string[] strings = str.Split('`');
			string typeStr = strings[0];
			string targetHeroStr = strings[1];
			string targetPOIStr = strings[2];
			string radiusStr = strings[3];
			string maxTurnsStr = strings[4];
			string distractionResistStr = strings[5];
			string locationStr = strings[6];
			string pathNodesStr = strings[7];

			type = (AI_GOAL_TYPE)GameStateManager.ParseInt(typeStr);
			targetHero = GameStateManager.GetInstance().FindPartialGameState(targetHeroStr) as Squad;
			targetPOI = GameStateManager.GetInstance().FindPartialGameState(targetPOIStr) as POI;
			radius = GameStateManager.ParseInt(radiusStr);
			maxTurns = GameStateManager.ParseInt(maxTurnsStr);
			distractionResist = GameStateManager.ParseInt(distractionResistStr);
			if(locationStr != string.Empty)
			{
				GameObject go = new GameObject("goal-loc");
				go.transform.position = GameStateManager.ParseVector3(locationStr);
				location = go.transform;
			}
			if(pathNodesStr != string.Empty)
			{
				// The trailing '!' makes the split return one more piece than there are nodes, and
				// that last piece is empty, so the loop stops at Length-1. For example, two saved
				// nodes give three pieces: slots 0 and 1 are filled and slot 2 of the array stays
				// null.
				string[] pns = pathNodesStr.Split('!');
				pathNodes = new Transform[pns.Length];
				for(int i = 0;i<pns.Length-1;i++)
				{
					GameObject go = new GameObject("goal-PN");
					go.transform.position = GameStateManager.ParseVector3(pns[i]);
					pathNodes[i] = go.transform;
				}
			}
		}
    }

    /// <summary>
    /// Key and result of one FindBestPath call. The target cell, attack mode and passability
    /// callback identify an entry, and path holds the result. Null results are never stored,
    /// because FindBestPath returns before caching them.
    /// </summary>
    private struct CachedPath
    {
        public Map.Path path;
        public Map.Cell targetPos;
        public bool forAttacking;
        public Map.PassabilityCallback canPassThrough;
    }

    public int aggroRadius = 0;
    public bool aiStartsActive = true;
    public Goal[] defaultGoals = null;
	public AIDistraction[] distractions = null;
    public int turnPriority = 0;
    
    /// <summary>
    /// The top of the stack is the current goal. Sub-goals pushed by FormulateStrategy and
    /// LookForDistractions sit above the goal that produced them. Popping them when they finish or
    /// fail lets the older goal resume.
    /// </summary>
    private Stack _goalStack = new Stack();
    private bool _aiActive = false;
    private AIFactionController _controller = null;
    /// <summary>
    /// Holds CachedPath entries for the current turn only.
    /// </summary>
    private ArrayList _cachedPaths = new ArrayList();
    private CombatSpell _spellToCast = null;
    /// <summary>
    /// A spell ID restored by SetValue, kept until the spellToCast getter resolves it; -1 means
    /// nothing is pending.
    /// </summary>
    private int _spellToCastInt = -1;
    
    /// <summary>
    /// Runs one AI turn and returns true only when FormulateStrategy starts a move. A locked hero
    /// returns false without forfeiting its turn, while an inactive one forfeits before returning
    /// false.
    /// </summary>
    public bool StartAI()
    {
        // Clearing first makes every path lookup this turn pathfind afresh, including the
        // viability checks below.
        _cachedPaths.Clear();
		
        if(hero.isLocked)
        {
            return false;
        }

        if(!aiActive)
        {
            this.ForfeitTurn();
            return false;
        }
		
		// Defaults are reloaded only when the stack is empty. The copy pushes them in array order,
		// so the last default ends up on top. Nonviable ones are then popped until a viable goal
		// is on top or the stack empties; an empty stack counts as viable, which ends the loop.
		if(_goalStack.Count == 0 && defaultGoals != null)
		{
			_goalStack = CopyOfDefaultGoals();
			while(!this.ReconfirmGoalViability())
			{
				_goalStack.Pop();
			}
		}

		if(currentGoal != null)
		{
			Goal goal = currentGoal;
			// Aging happens before distractions are checked, so only the goal on top at the start
			// of the turn loses a turn. For example, a goal with maxTurns 3 goes 3→2→1→0 and is
			// abandoned on its third StartAI on top.
			--goal.maxTurns;
			if(goal.maxTurns == 0)
			{
				_mapModeManager.console.Log("Exceeded max turns for goal " + goal + ". abandoning.");
				FailedGoal();
			}
		}
		
		// A distraction pushed here lands above the current goal, so the viability loop below
		// checks it first.
		LookForDistractions();

        bool goalsOK = false;
        // Pops failing goals until one passes or the stack is empty. Once the stack is empty,
        // currentGoal is null and the loop stops.
        do
        {
            goalsOK = ReconfirmGoalViability();
            if(!goalsOK)
            {
                FailedGoal();
            }
        } while (!goalsOK && currentGoal != null);

        bool result = FormulateStrategy();

        return result;
    }

	/// <summary>
	/// The activation flag and the initial goal stack are set before base.Awake runs.
	/// </summary>
	protected override void Awake()
	{
		_aiActive = aiStartsActive;
		_goalStack = CopyOfDefaultGoals();
		base.Awake();
	}

	// Each default goal is copied, so the turn counts that a run uses up stay out of the inspector's goals.
	private Stack CopyOfDefaultGoals()
	{
		Stack goals = new Stack();
		foreach(Goal defaultGoal in defaultGoals)
		{
			goals.Push(defaultGoal.CreateCopy());
		}
		return goals;
	}

	/// <summary>
	/// Default goal locations that are plain transforms without a MapEntity have their x and z
	/// multiplied by the platform sprite scale, and their y is moved to -1000. That y value marks a
	/// transform as already converted, so a transform shared by two goals is scaled only once. For
	/// example, x = 4 with a scale of 0.5 becomes 2.
	/// </summary>
	protected override void Start()
	{
		base.Start ();

		foreach(Goal goal in defaultGoals)
		{
			if(goal.location != null)
			{
				Transform pos = goal.location;
				if(pos.position.y != -1000.0f && pos.GetComponent(typeof(MapEntity)) == null)
				{
					float spriteScale = Platform.GetInstance().spriteScale;
					pos.position = new Vector3(pos.position.x * spriteScale, -1000.0f, pos.position.z * spriteScale);
				}
			}
		}
	}
	
    /// <summary>
    /// Caches the faction's controller as an AIFactionController, which is null if the controller
    /// is of another type. Also subscribes to the defeat and capture events that pop finished
    /// goals.
    /// </summary>
    private void OnEnable()
    {
        if(hero != null && hero.faction != null)
		{
			_controller = hero.faction.controller as AIFactionController;
		}
		else
		{
			Debug.LogError("Hero: " + hero + " either <- is null, or hero.faction is null.");
		}
		
        EventManager em = EventManager.GetInstance();
		if(em != null)
		{
    	    em.AddDelegate(EVENT_TYPES.SQUAD_DEFEATED, new EventManager.EventCallback(OnSquadDefeated));
			em.AddDelegate(EVENT_TYPES.POI_CAPTURED, new EventManager.EventCallback(OnPOICaptured));
		}
		else
		{
			Debug.LogError("Event manager null");
		}
    }

	/// <summary>
	/// A goal is viable when the faction controller accepts it and its type check passes. ATTACK
	/// needs a visible, unlocked target reachable by a mow-through path. CAPTURE needs an unlocked,
	/// reachable POI not already held by this faction. GUARD needs at least one unlocked target,
	/// PATROL needs two or more nodes, and MOVE needs a location with a path. NONE passes after the
	/// controller check alone.
	/// </summary>
	private bool IsGoalViable(Goal goal)
	{
		if(goal == null || _controller == null || !_controller.IsGoalOK(hero, goal))
		{
			return false;
		}
		
		switch(goal.type)
		{
		case(Goal.AI_GOAL_TYPE.ATTACK):
			// The path found here goes into the turn cache, so FormulateStrategy's later lookup
			// for the same target and mode reuses it.
			if(goal.targetHero == null || (hero != null && hero.faction != null && !goal.targetHero.IsVisibleTo(hero.faction)) || goal.targetHero.isLocked || GetPathWithMowThrough(goal.targetHero.cellPosition, true) == null)
			{
				return false;
			}
			break;
		case(Goal.AI_GOAL_TYPE.CAPTURE):
			if(goal.targetPOI == null || goal.targetPOI.isLocked || (hero != null && goal.targetPOI.IsUnderTheControlOf(hero.faction)) || GetPathWithMowThrough(goal.targetPOI.cellPosition, true) == null)
			{
				return false;
			}
			break;
		case(Goal.AI_GOAL_TYPE.GUARD):
			if((goal.targetPOI == null || goal.targetPOI.isLocked) && (goal.targetHero == null || goal.targetHero.isLocked))
			{
				return false;
			}
			break;
		case(Goal.AI_GOAL_TYPE.PATROL):
			if(goal.pathNodes == null || goal.pathNodes.Length < 2)
			{
				return false;
			}
			break;
		case(Goal.AI_GOAL_TYPE.MOVE):
			if(goal.location == null || (hero != null && hero.map != null && GetPathWithMowThrough(hero.map.GetCell(goal.location.position), false) == null))
			{
				return false;
			}
			break;
		}
		return true;
	}
	
    private bool ReconfirmGoalViability()
    {
        if(currentGoal == null)
        {
            return true;
        }

		return IsGoalViable(currentGoal);
    }
	
	/// <summary>
	/// Scores every squad and POI that the distractions find near the hero, and pushes the best one
	/// as a new goal if 100 times its weight beats the current goal's resist. Example: with resist
	/// 40, a capture weighted 0.5 (50 &gt; 40) beats an attack weighted 0.25. The capture is pushed
	/// with resist 50, so a later distraction must score above 0.5 to displace it.
	/// </summary>
	private void LookForDistractions()
	{
		Goal bestGoal = null;
		Goal tempGoal = null;
		// Starting at -100 lets the first scored candidate pass the best-so-far test; the resist
		// test is applied separately.
		float bestWeight = -100.0f;
		
		int resist;
		if(currentGoal == null)
		{
			resist = -100;
		}
		else
		{
			resist = currentGoal.distractionResist;
		}

		string dbgStr = "Distraction list for " + GetName() + " Current distraction resist: " + resist + "\n";
		
		foreach(AIDistraction distraction in distractions)
		{
			dbgStr += "\t" + distraction.ToString() + "\n";
			float tempWeight = -101.0f;
			tempGoal = null;
			switch(distraction.distractionType)
			{
			case(AIDistraction.DISTRACTION_TYPE.SQUAD):
				ArrayList squadsInArea = MapModeManager.GetInstance().GetSquadsInArea(hero.cellPosition, distraction.radius);
				foreach(Squad otherSquad in squadsInArea)
				{
					// Skips squads on the wrong side for targetFriendly, the hero itself, and
					// squads hidden from the hero's faction. Squads that remain become ATTACK
					// goals.
					if(	(distraction.targetFriendly && otherSquad.faction != hero.faction) ||
						(!distraction.targetFriendly && otherSquad.faction == hero.faction) ||
						(otherSquad == hero) ||
							!otherSquad.IsVisibleTo((hero.faction))
					  )
					{
						continue;
					}
					tempWeight = distraction.CalculateAttackWeight(hero, otherSquad);
					dbgStr += "\t\tPotential target: " + otherSquad.GetName() + " weight: " + tempWeight + "\n";
					tempGoal = new Goal();
					tempGoal.targetHero = otherSquad;
					tempGoal.type = Goal.AI_GOAL_TYPE.ATTACK;
					tempGoal.maxTurns = distraction.maxTurns;
					// The viability check pathfinds to the candidate, so each candidate costs one
					// path search unless that path is already cached this turn.
					bool goalViable = IsGoalViable(tempGoal);
					if(	tempGoal != null && 
						tempWeight > bestWeight && 
						(tempWeight * 100.0f) > resist  && 
						_controller.IsGoalOK(hero, tempGoal) && 
						goalViable)
					{
						bestWeight = tempWeight;
						bestGoal = tempGoal;
					}
				}
				break;
			case(AIDistraction.DISTRACTION_TYPE.POI):
            	ArrayList poisInArea = MapModeManager.GetInstance().GetPOIsInArea(hero.cellPosition, distraction.radius);
            	foreach(POI poi in poisInArea)
				{
					// Skips POIs already held by this faction, travel, blocker and switch POIs,
					// ruins, and unowned POIs when the hero cannot attack at range 1.
					if( 
						(poi.IsUnderTheControlOf(hero.faction)) ||
						(poi.poiType == POI.POI_TYPE.TRAVEL || poi.poiType == POI.POI_TYPE.BLOCKER || poi.poiType == POI.POI_TYPE.SWITCH )||
						(poi.specificType == Constants.MapMode.POI_TYPE.RUIN ) ||
						(poi.captor == null && hero.squadProperties.minAttackRange > 1 && poi.poiType != POI.POI_TYPE.TRAVEL)
					  )
					{
						continue;
					}
					tempWeight = distraction.CalculateCaptureWeight(hero, poi);
					dbgStr += "\t\tPotential target: " + poi.GetName() + " weight: " + tempWeight + "\n";
					tempGoal = new Goal();
					tempGoal.targetPOI = poi;
					tempGoal.type = Goal.AI_GOAL_TYPE.CAPTURE;
					tempGoal.maxTurns = distraction.maxTurns;
					bool goalViable = IsGoalViable(tempGoal);
					if( tempGoal != null && 
						tempWeight > bestWeight &&  
						(tempWeight * 100.0f) > resist && 
						_controller.IsGoalOK(hero, tempGoal) && 
						goalViable)
					{
						bestWeight = tempWeight;
						bestGoal = tempGoal;
					}
				}
				break;
			}
		}
		if(bestGoal != null && (bestWeight * 100.0f) > resist)
		{
			// The pushed goal's resist becomes its own weight times 100, floored; for example, 0.5
			// gives 50. The next turn's distractions must then exceed that weight.
			bestGoal.distractionResist = (int)Mathf.Floor(100.0f * bestWeight);
			dbgStr += "\t* Distracted by goal: " + bestGoal;
			_goalStack.Push(bestGoal);
		}
		_mapModeManager.console.Log(dbgStr);
	}
	
	/// <summary>
	/// Step cost for pathfinding: ten times the next cell's cost. For a squad that takes swamp
	/// damage, entering swamp adds ten times (swamp cost minus plains cost plus 6), and leaving
	/// swamp takes off 10. Routes that stay out of swamp, or leave it, are therefore preferred.
	/// </summary>
	public override int Heuristic(Map.Cell current, Map.Cell next)
	{
		int heuristic = 0;
		if(this.hero.squadProperties.takesSwampDamage)
		{
			if(current.terrainType != Constants.TERRAIN_TYPES.SWAMP && next.terrainType == Constants.TERRAIN_TYPES.SWAMP)
			{
				heuristic += (Constants.MapMode.MOVEMENT_COSTS[(int)Constants.TERRAIN_TYPES.SWAMP] -
				              Constants.MapMode.MOVEMENT_COSTS[(int)Constants.TERRAIN_TYPES.PLAINS] + 6) * 10;
			}
			else if(current.terrainType == Constants.TERRAIN_TYPES.SWAMP && next.terrainType != Constants.TERRAIN_TYPES.SWAMP)
			{
				heuristic -= 10;
			}
		}
		return 10 * next.cost + heuristic;
	}
	
    /// <summary>
    /// Pathfinds with visible attackable squads treated as passable, so a route exists even when an
    /// enemy blocks it. FormulateStrategy then turns such a blocker into an attack goal.
    /// </summary>
    private Map.Path GetPathWithMowThrough(Map.Cell targetPos,
                                         bool forAttacking)
    {
		Map.Path path = FindBestPath(targetPos, forAttacking, CanPassThrough_MowThrough);
		
		return path;
    }

	/// <summary>
	/// Turns the top goal into one Move, or forfeits the turn; it returns true only when Move is
	/// called. Several branches push a sub-goal and call this method again, so the recursion always
	/// works on the newest top goal. It ends once a goal yields a path with no required port and no
	/// visible enemy on it.
	/// </summary>
	private bool FormulateStrategy()
	{
		string logStr = hero.GetName();
		if(_goalStack.Count == 0)
		{
			ForfeitTurn();
			return false;
		}

		logStr += " current goal: " + currentGoal.ToString();
		Goal goal = (Goal)_goalStack.Peek();
		Map.Cell targetCell = hero.cellPosition;
		Map.Path path = null;
		bool forAttacking = true;
		switch(goal.type)
		{
		case Goal.AI_GOAL_TYPE.ATTACK:
			targetCell = goal.targetHero.cellPosition;
			break;
		case Goal.AI_GOAL_TYPE.CAPTURE:
			targetCell = goal.targetPOI.cellPosition;
			break;
		case Goal.AI_GOAL_TYPE.PATROL:
			// Pushes one MOVE goal per node, from last to first, so node 0 ends on top and the
			// nodes are visited in order. The PATROL goal stays underneath. Once every leg
			// finishes it is on top again and is expanded again, so the patrol repeats.
			for(int i = goal.pathNodes.Length - 1; i >= 0; i--)
			{
				Goal moveGoal = new Goal();
				moveGoal.type = Goal.AI_GOAL_TYPE.MOVE;
				moveGoal.maxTurns = goal.maxTurns;
				moveGoal.location = goal.pathNodes[i];
				moveGoal.distractionResist = goal.distractionResist;
				SetGoal(moveGoal);
			}
			return FormulateStrategy();
		case Goal.AI_GOAL_TYPE.MOVE:
			forAttacking = false;
			targetCell = hero.map.GetCell(goal.location.position);
			break;
		case Goal.AI_GOAL_TYPE.GUARD:
			forAttacking = false;
			// IsGoalViable requires at least one target to be set before StartAI reaches this
			// point, so guarded is non-null.
			MapEntity guarded = null;
			if(goal.targetHero != null)
			{
				guarded = goal.targetHero;
			}
			else if(goal.targetPOI != null)
			{
				guarded = goal.targetPOI;
			}
			ArrayList squadsNearby = _mapModeManager.GetSquadsInArea(guarded.cellPosition, goal.radius);
			// The first visible, non-allied squad within the radius of the guarded entity becomes
			// a one-turn ATTACK goal.
			foreach(Squad intruder in squadsNearby)
			{
				if(intruder.IsAlliedWith(hero) || !intruder.IsVisibleTo(hero.faction))
				{
					continue;
				}
				Goal attackGoal = new Goal();
				attackGoal.type = Goal.AI_GOAL_TYPE.ATTACK;
				attackGoal.targetHero = intruder;
				attackGoal.maxTurns = 1;
				attackGoal.distractionResist = currentGoal.distractionResist;
				SetGoal(attackGoal);
				return FormulateStrategy();
			}
			// A guarded standard POI that this faction does not hold is retaken as a one-turn
			// CAPTURE goal before any repositioning.
			if(goal.targetPOI != null && !goal.targetPOI.IsUnderTheControlOf(hero.faction) && goal.targetPOI.poiType == POI.POI_TYPE.STANDARD)
			{
				Goal captureGoal = new Goal();
				captureGoal.type = Goal.AI_GOAL_TYPE.CAPTURE;
				captureGoal.targetPOI = goal.targetPOI;
				captureGoal.maxTurns = 1;
				captureGoal.distractionResist = currentGoal.distractionResist;
				SetGoal(captureGoal);
				return FormulateStrategy();
			}
			// A null target cell means stay put: no path is computed below, so the turn ends in
			// the "No path" forfeit.
			targetCell = null;
			// Outside the radius, the hero walks back to the guarded entity. Inside it, when
			// guarding an AI hero that is on a MOVE goal, the guard copies that goal for one turn
			// and so follows its charge.
			if(hero.map.Distance(hero.cellPosition, guarded.cellPosition) > goal.radius)
			{
				targetCell = guarded.cellPosition;
			}
			else if(goal.targetHero != null)
			{
				AIHeroController guardedController = goal.targetHero.controller as AIHeroController;
				if(guardedController != null)
				{
					Goal guardedGoal = guardedController.currentGoal;
					if(guardedGoal != null && guardedGoal.type == Goal.AI_GOAL_TYPE.MOVE)
					{
						Goal followGoal = guardedGoal.CreateCopy();
						followGoal.maxTurns = 1;
						SetGoal(followGoal);
						return FormulateStrategy();
					}
				}
			}
			break;
		}

		if(path == null && targetCell != null)
		{
			path = GetPathWithMowThrough(targetCell, forAttacking);
			if(path != null)
			{
				// Index 0 is the hero's own cell, so the scan starts at 1. The first visible enemy
				// squad on the route becomes a one-turn ATTACK goal. This pairs with the
				// mow-through pathfinding, which lets routes run through such squads.
				for(int i = 1; i < path.cells.Count; i++)
				{
					Squad blocker = ((Map.Cell)path.cells[i]).squad;
					if(blocker != null && blocker.faction != hero.faction && blocker.IsVisibleTo(hero.faction))
					{
						Goal clearGoal = new Goal();
						clearGoal.type = Goal.AI_GOAL_TYPE.ATTACK;
						clearGoal.targetHero = blocker;
						clearGoal.distractionResist = goal.distractionResist;
						clearGoal.maxTurns = 1;
						SetGoal(clearGoal);
						return FormulateStrategy();
					}
				}
			}
		}

		if(path != null)
		{
			// When processing leaves nothing to walk (a null or one-cell result), the pathfinder
			// is run again with CanLandOn as the passability callback. That result replaces the
			// path if one is found.
			Map.Path processedPath = ProcessPath(path);
			if(processedPath == null || processedPath.cells.Count == 1)
			{
				Map.Path landingPath = FindBestPath(targetCell, forAttacking, CanLandOn);
				if(landingPath != null)
				{
					path = landingPath;
				}
			}
		}

		if(path == null)
		{
			// A MOVE goal with no route is popped as finished, so the goal below it runs next
			// turn.
			if(goal.type == Goal.AI_GOAL_TYPE.MOVE)
			{
				FinishedGoal();
			}
			logStr += " - No path to target.";
			MapModeManager.GetInstance().console.Log(logStr);
			ForfeitTurn();
			return false;
		}

		// A one-cell path means the hero already stands on the MOVE destination.
		if(path.cells.Count == 1 && goal.type == Goal.AI_GOAL_TYPE.MOVE)
		{
			FinishedGoal();
			ForfeitTurn();
			return false;
		}

		// A route that needs a port becomes a 15-turn CAPTURE of that port, pushed with the
		// current resist. The original goal resumes once the port is taken and the capture goal is
		// popped.
		if(path.requiredPort != null)
		{
			logStr += " - Goal requires use of port, switching goal.";
			_mapModeManager.console.Log(logStr);
			Goal portGoal = new Goal();
			portGoal.type = Goal.AI_GOAL_TYPE.CAPTURE;
			portGoal.targetPOI = path.requiredPort;
			portGoal.maxTurns = 15;
			portGoal.distractionResist = currentGoal.distractionResist;
			SetGoal(portGoal);
			return FormulateStrategy();
		}

		Move(path);
		_mapModeManager.console.Log(logStr);
		return true;
	}

	/// <summary>
	/// Extends the normal passability rule: a cell that the hero would attack, and whose squad is
	/// visible to the hero's faction, counts as passable.
	/// </summary>
	private bool CanPassThrough_MowThrough(Map.Cell cell, bool visibleOnly)
	{
		bool canPassThrough = CanPassThrough(cell, visibleOnly);
		if(!canPassThrough && this.hero.targettingInfo.GetActionForTarget(this.hero, cell, false) == TargettingInfo.ACTION_TYPE.ATTACK && cell.squad.IsVisibleTo(hero.faction))
		{
			canPassThrough = true;
		}
		return canPassThrough;
	}
	
	/// <summary>
	/// Reusable work lists for the back-away search in FindBestPath; both are cleared at the start
	/// of each search.
	/// </summary>
	ArrayList _findBestPath_alreadyTried = new ArrayList();
	Stack _findBestPath_stack = new Stack();
	/// <summary>
	/// Returns the cached result for the same target cell, mode and callback if there is one.
	/// Otherwise it pathfinds within the hero's effective move range. Paths that are not for
	/// attacking are cached as found. Attack paths are trimmed so they stop at a chosen distance
	/// from the target, and that trimmed path is what gets cached.
	/// </summary>
	private Map.Path FindBestPath(Map.Cell targetPos, bool forAttacking, Map.PassabilityCallback canPassThrough)
	{
		foreach(CachedPath cp in _cachedPaths)
		{
			// Delegates compare equal by target and method, so mow-through and landing-only
			// lookups are cached as separate entries.
			if( cp.targetPos != null && cp.targetPos.Equals(targetPos) && 
				cp.forAttacking == forAttacking && 
				cp.canPassThrough == canPassThrough
				)
			{
				return cp.path;
			}
		}
		CachedPath cp_;
		cp_ = new CachedPath();
		cp_.targetPos = targetPos;
		cp_.canPassThrough = canPassThrough;
		cp_.forAttacking = forAttacking;

        Map.Path path = this._map.FindBestPath(this.hero.cellPosition, targetPos, 
                                                   this.Heuristic, 
                                                   canPassThrough, CanLandOn, 
                                                   this.hero.effectiveMoveRange,
                                                   this.hero.faction,true);
		if(path == null)
		{
			return null;
		}
		if(!forAttacking)
		{
			cp_.path = path;
			_cachedPaths.Add(cp_);
			return path;
		}
		// Picks the distance to stop at. With our max range 3 against a squad whose max range is
		// 1, desiredRange becomes 2, which is outside its reach. If the target's minimum range
		// exceeds ours, it becomes one less than that minimum. When both apply, the second check
		// wins. Uncaptured POIs give 1, held POIs our max range, and empty cells 0.
		int minRange = this.hero.squadProperties.minAttackRange;
		int maxRange = this.hero.squadProperties.GetMaxAttackRange(targetPos.entity);
		int desiredRange = maxRange;
		if(targetPos.squad != null)
		{
			if(targetPos.squad.squadProperties.minAttackRange > minRange)
			{	
				desiredRange = targetPos.squad.squadProperties.minAttackRange - 1;
			}
			if(targetPos.squad.squadProperties.maxAttackRange < maxRange)
			{
				desiredRange = targetPos.squad.squadProperties.maxAttackRange + 1;
			}
		}
		else if(targetPos.poi != null)
		{
			if(targetPos.poi.poiType == POI.POI_TYPE.TRAVEL)
			{
				minRange = maxRange = 1;
			}
			else if(targetPos.poi.captor != null)
			{
				desiredRange = maxRange;
			}
			else
			{
				desiredRange = 1;
			}
		}
		else
		{
			desiredRange = 0;
		}
		int i;
		// Drops trailing cells that are closer to the target than desiredRange. Example: with
		// desiredRange 2 and the last cells at distances 3, 2, 1, 0, the cells at 1 and 0 are
		// removed and the path stops at distance 2. If every cell is too close, i ends at -1 and
		// the path is empty.
		for(i = path.cells.Count - 1;
		    i >= 0 && this.hero.map.Distance(path.cells[i] as Map.Cell, targetPos) < desiredRange;
		    i--)
		{
			path.cells.RemoveAt(i);
		}
		// If every cell was removed and the target is an entity, the hero searches outward from
		// its own cell. Candidates are empty cells within our max attack range of the hero. It
		// keeps the one whose distance to the target is nearest desiredRange and that a normal,
		// non-mow-through path actually reaches, returning at once on an exact match.
		if(targetPos.entity != null && i < 0)
		{
			_mapModeManager.console.Log(hero.GetName() + " - too close to target, attempting to back away. Desired distance: " + desiredRange);
			_findBestPath_stack.Clear();
			_findBestPath_alreadyTried.Clear();
			_findBestPath_stack.Push(this.hero.cellPosition);
			_findBestPath_alreadyTried.Add(this.hero.cellPosition);
			Map.Path backupPath = null;
			// Starting this large means the first reachable empty cell always counts as nearer to
			// desiredRange.
			int bestDistanceSoFar = 100000;
			while(_findBestPath_stack.Count != 0)
			{
				// Each pass pops one ring of cells and gathers the next ring, so cells are
				// examined in order of steps from the hero.
				Stack thisIterationStack = new Stack();
				
				while(_findBestPath_stack.Count != 0)
				{
					Map.Cell nextCell = (Map.Cell)_findBestPath_stack.Pop();
					if(nextCell.entity == null)
					{
						int distance = this.hero.map.Distance(nextCell, targetPos);
						int fromDesired = Mathf.Abs(distance - desiredRange);
						int fromDesiredForOld = Mathf.Abs(bestDistanceSoFar - desiredRange);
						if(fromDesired < fromDesiredForOld)
						{
							Map.Path prospectivePath = this._map.FindBestPath(this.hero.cellPosition, nextCell, 
							                                           this.Heuristic, 
							                                           CanPassThrough, CanLandOn, 
							                                           this.hero.effectiveMoveRange,
							                                           this.hero.faction,true);
							// A cell counts only if the returned path ends on it; a path that ends
							// elsewhere does not reach it.
							if(prospectivePath != null && prospectivePath.cells[prospectivePath.cells.Count-1].Equals(nextCell))
							{
								bestDistanceSoFar = distance;
								backupPath = prospectivePath;
								if(distance == desiredRange)
								{
									cp_.path = backupPath;
									_cachedPaths.Add(cp_);
									return backupPath;
								}
							}
						}
					}
					foreach(Map.Cell cell in this._map.GetNeighbors(nextCell))
					{
						int distance2 = this.hero.map.Distance(cell, this.hero.cellPosition);
						if(!_findBestPath_alreadyTried.Contains(cell) && distance2 <= maxRange)
						{
							_findBestPath_alreadyTried.Add(cell);
							thisIterationStack.Push(cell);
						}
					}
				}
				_findBestPath_stack = thisIterationStack;
				
			}
			// With no reachable cell, a path from the hero's cell to itself is used and cached,
			// which keeps the hero in place.
			if(backupPath != null)
			{
				path = backupPath;
			}
			else
			{
				path = this._map.FindBestPath(this.hero.cellPosition, this.hero.cellPosition, 
				                                   this.Heuristic, 
				                                   CanPassThrough, CanLandOn,
				                                   this.hero.effectiveMoveRange,
				                                   this.hero.faction,true);
			}
		}
		cp_.path = path;
		_cachedPaths.Add(cp_);
		return path;
	}

    /// <summary>
    /// Simulates a plain attack and one attack per combat spell that is not cooling down. Each is
    /// scored as damage dealt minus damage taken, from the health pair (hero, victim) that
    /// CombatTestRun returns. A spell is returned only if it beats the plain attack by more than 1,
    /// or if the plain attack leaves the hero at 0 health or less. Example: plain scores 5 and a
    /// spell scores 5.5; the gap is 0.5, so the result is null.
    /// </summary>
    private CombatSpell ChooseBestSpellAgainst(Squad victim)
    {
		int[] healthBeforeAttack = new int[]{hero.health, victim.health};
		int[] retVal = GameManager.GetInstance().CombatTestRun(hero, victim, victim.cellPosition, null);
		float regularWeight = Mathf.Abs(healthBeforeAttack[1] - retVal[1]) - Mathf.Abs(healthBeforeAttack[0] - retVal[0]);
		CombatSpell bestSpell = null;
		float weightOfBest = regularWeight;
		foreach(Spell spell_ in hero.availableSpells)
        {
			CombatSpell spell = spell_ as CombatSpell;
            if(spell == null || hero.faction.IsSpellCoolingDown(spell))
            {
                continue;
            }

			int[] retVal_ = GameManager.GetInstance().CombatTestRun(hero, victim, victim.cellPosition, spell as CombatSpell);
			float testWeight = Mathf.Abs(healthBeforeAttack[1] - retVal_[1]) - Mathf.Abs(healthBeforeAttack[0] - retVal_[0]);
			if(testWeight > weightOfBest)
			{
				bestSpell = spell;
				weightOfBest = testWeight;
			}
		}
		if(retVal[0] <= 0 || Mathf.Abs(weightOfBest - regularWeight) > 1.0f)
		{
			return bestSpell;
		}
		else
			return null;
    }
    
    /// <summary>
    /// Clears the gizmo path, then pops a MOVE goal once the hero is within one cell of its
    /// destination (distance below 2).
    /// </summary>
    protected override void OnFinished()
    {
        base.OnFinished();

        _path = null;

		if(currentGoal != null && currentGoal.type == Goal.AI_GOAL_TYPE.MOVE)
		{
			Map.Cell cell = hero.map.GetCell(currentGoal.location.position);
			if(hero.cellPosition != null && hero.map.Distance(hero.cellPosition, cell) < 2)
			{
				FinishedGoal();
			}
		}
    }
	
	/// <summary>
	/// After a move, acts on the goal if its target is in range. An attack uses the ATTACK branch's
	/// own range test; a capture uses the POI-specific ranges. Otherwise it tries
	/// LookForFinalOpportunities and, failing that, calls DoAction(null).
	/// </summary>
	protected override void OnFinishedMove()
	{
		base.OnFinishedMove();
		Goal currentGoal = this.currentGoal;
		bool done = false;
		switch(currentGoal.type)
		{
		case Goal.AI_GOAL_TYPE.ATTACK:
			int range = hero.map.Distance(hero.cellPosition, currentGoal.targetHero.cellPosition);
			if(	 range >= hero.squadProperties.minAttackRange &&
				 range <= hero.squadProperties.maxAttackRange
			   )
			{
				// The spell is chosen before DoAction, so the spellToCast override returns it
				// while the action runs.
				_spellToCast = ChooseBestSpellAgainst(currentGoal.targetHero);
				DoAction(currentGoal.targetHero);
                    done = true;
			}
			break;
		case Goal.AI_GOAL_TYPE.CAPTURE:
			int rerange = hero.map.Distance(hero.cellPosition, currentGoal.targetPOI.cellPosition);
			if(	 rerange >= hero.squadProperties.GetMinAttackRange(currentGoal.targetPOI.cellPosition.entity) &&
				 rerange <= hero.squadProperties.GetMaxAttackRange(currentGoal.targetPOI.cellPosition.entity)
			   )
			{
				DoAction(currentGoal.targetPOI);
                    done = true;
			}
			break;
		default:
			break;
		}
		if(!done)
        {
            done = LookForFinalOpportunities();
            if(!done)
            {
                DoAction(null);
            }
        }
	}

	/// <summary>
	/// Looks first at neighbouring cells. Any neighbour that can be captured (an unowned standard
	/// POI) is chosen when reached. A heal target is chosen only if its health is lower than every
	/// earlier heal target's, so the last qualifying neighbour in order wins.
	/// </summary>
	private bool LookForFinalOpportunities()
	{
		ArrayList neighbors = hero.map.GetNeighbors(hero.cellPosition);
		Map.Cell desiredCell = null;
		int leastHealth = 10000;
		foreach(Map.Cell potential in neighbors)
		{
			TargettingInfo.ACTION_TYPE action = hero.targettingInfo.GetActionForTarget(hero, potential, true);
			if(action == TargettingInfo.ACTION_TYPE.CAPTURE && potential.poi.captor == null && potential.poi.poiType == POI.POI_TYPE.STANDARD)
			{
				desiredCell = potential;
			}
			else if(action == TargettingInfo.ACTION_TYPE.HEAL)
			{
				if(potential.squad.health < leastHealth)
				{
					leastHealth = potential.squad.health;
					desiredCell = potential;
				}
			}
		}
		if(desiredCell != null)
		{
			DoAction(desiredCell.entity);
			return true;
		}
		else
		{
			// Falls back to an attack within max range, skipping allies, hidden squads and victims
			// closer than our min range. A victim that cannot hit back beats any that can, and
			// within the same group the lowest health wins. Example: A (health 5, can retaliate)
			// and B (health 9, cannot): B is picked in either order, because once an out-of-reach
			// victim is found, victims that can retaliate are skipped.
			leastHealth = 10000;
			bool foundInRange = false;
			Squad desiredAttack = null;
			ArrayList squadsInRange = _mapModeManager.GetSquadsInArea(hero.cellPosition, hero.squadProperties.maxAttackRange);
			foreach(Squad victim in squadsInRange)
			{
				if(victim.IsAlliedWith(hero) || !victim.IsVisibleTo(hero.faction))
				{
					continue;
				}
				
				int distance = _map.Distance(victim.cellPosition, hero.cellPosition);
				bool outOfVictimRange = distance > victim.squadProperties.maxAttackRange;
				if(distance < hero.squadProperties.minAttackRange)
				{
					continue;
				}
				
				if(foundInRange && !outOfVictimRange)
				{
					continue;
				}
				if((foundInRange || !outOfVictimRange) && victim.health > leastHealth)
				{
					continue;
				}
				
				leastHealth = victim.health;
				desiredAttack = victim;
				if(distance > victim.squadProperties.maxAttackRange)
				{
					foundInRange = true;
				}
			}
			if(desiredAttack != null)
			{
				DoAction(desiredAttack);
				return true;
			}
		}
		return false;
	}
	
    /// <summary>
    /// FinishedGoal and FailedGoal both pop the top goal and differ only in the log text. On an
    /// empty stack they do nothing.
    /// </summary>
    private void FinishedGoal()
    {
        if(currentGoal != null)
        {
			this._mapModeManager.console.Log("Goal Accomplished: " + this.hero.GetName() + " - goal " + currentGoal);
            _goalStack.Pop();
        }
    }

    private void FailedGoal()
    {
        if(currentGoal != null)
        {
			this._mapModeManager.console.Log("Goal Failed: " + this.hero.GetName() + " - goal " + currentGoal);
            _goalStack.Pop();
        }
    }

	/// <summary>
	/// Draws a small sphere at each cell of the current path in the scene view.
	/// </summary>
	private void OnDrawGizmos()
	{
		if(_path != null)
		{
			foreach(Map.Cell cell in _path.cells)
			{
				Vector3 pos = hero.map.GetWorld(cell);
				Gizmos.DrawSphere(pos, 0.05f);
			}
		}
	}
	
    /// <summary>
    /// Only the top goal's targetHero is compared with the winner and the loser. A matching target
    /// deeper in the stack stays until that goal is checked for viability.
    /// </summary>
    protected override bool OnSquadDefeated(Event evt)
    {
        if(_goalStack.Count > 0)
        {
            Squad winner = evt.data["winner"] as Squad;
            Squad loser = evt.data["loser"] as Squad;
            Squad target = (_goalStack.Peek() as Goal).targetHero;
            if(winner == target || loser == target)
            {
                FinishedGoal();
            }
        }
        return false;
    }
	
	/// <summary>
	/// Pops the top goal only when this hero's own faction captures its target POI. A capture by
	/// another faction is left to the viability checks.
	/// </summary>
	private bool OnPOICaptured(Event evt)
	{
		if(_goalStack.Count > 0)
		{
			POI poi = evt.data["poiRef"] as POI;
			Faction faction = evt.data["factionRef"] as Faction;
			if(poi != null && faction != null && faction == hero.faction && poi == (_goalStack.Peek() as Goal).targetPOI)
			{
				FinishedGoal();
			}
		}
		return false;
	}
	
    /// <summary>
    /// The goal stack is written top to bottom, as each goal's Serialize text followed by '~'.
    /// aiActive is written as bool text, and spellToCast as its spell ID, or -1 when there is none.
    /// </summary>
    public override string GetValue(int key)
    {
        if(key < (int)PGS_MEMBERS.goalStack)
        {
            return base.GetValue (key);
        }

        switch((PGS_MEMBERS)key)
        {
        case PGS_MEMBERS.goalStack:
            string str = string.Empty;
		    foreach(Goal goal in _goalStack)
            {
				str += goal.Serialize(hero) + "~";
            }
            return str;

        case PGS_MEMBERS.aiActive:
            return aiActive.ToString() + "";

        case PGS_MEMBERS.spellToCast:
            return spellToCast == null ? "-1" : ((int)spellToCast.ID).ToString();

        default:
            return string.Empty;
        }
    }
    
    /// <summary>
    /// The spell key only stores the ID in _spellToCastInt; the spellToCast getter resolves it on
    /// its next read.
    /// </summary>
    public override bool SetValue(int key, string value)
    {
        if(key < (int)PGS_MEMBERS.goalStack)
        {
            return base.SetValue (key, value);
        }

        switch((PGS_MEMBERS)key)
        {
        case PGS_MEMBERS.goalStack:
            // Goals are pushed in reverse saved order, which puts the first saved goal (the old
            // top) back on top. A save and restore round trip therefore keeps the order of the goal
            // stack.
            string[] strings = value.Split('~');
			_goalStack.Clear();
            for(int i = strings.Length - 1; i >= 0; i--)
            {
                string str = strings[i];
                // The trailing '~' from GetValue leaves an empty last piece, which is skipped
                // here.
                if(str == string.Empty)
				{
					continue;
				}
				Goal goal = new Goal();
                goal.Deserialize(str, this.hero);
                _goalStack.Push(goal);
            }
            return true;

        case PGS_MEMBERS.aiActive:
            aiActive = GameStateManager.ParseBool(value);
            return true;

        case PGS_MEMBERS.spellToCast:
            _spellToCastInt = GameStateManager.ParseInt(value);
            return true;

        default:
            return false;
        }
    }

    public override int GetKeyCount()
    {
        return (int)PGS_MEMBERS.COUNT;
    }

    /// <summary>
    /// The top of the goal stack, or null when the stack is empty.
    /// </summary>
    public Goal currentGoal
    {
        get
        {
            if(_goalStack.Count != 0)
            {
                return (Goal)_goalStack.Peek();
            }
            return null;
        }
    }
    
    /// <summary>
    /// Pushes onto the top, so the goal is current at once. Every sub-goal in FormulateStrategy
    /// enters the stack this way.
    /// </summary>
    public void SetGoal(Goal goal)
    {
        if(_goalStack != null)
        {
            _goalStack.Push(goal);
        }
    }
    
    public bool aiActive
    {
        get 
        {
            return _aiActive;
        }
        set
        {
            _aiActive = value;
        }
    }

    /// <summary>
    /// AI heroes move at 1.5 times the base speed.
    /// </summary>
    public override float moveSpeed
    {
        get 
        {
            return 1.5f * base.moveSpeed;
        }
    }
    
	protected override HeroController.CONTROLLER_TYPE controllerType
	{
		get 
		{
			return CONTROLLER_TYPE.AI;
		}
	}

    /// <summary>
    /// After a restore, the first read looks up the saved ID among the hero's available spells. The
    /// pending ID is cleared whether or not a match is found, so a missing spell, or a match that
    /// is not a CombatSpell, leaves the result null.
    /// </summary>
    public override CombatSpell spellToCast
    {
        get 
        {
            if(_spellToCast == null && _spellToCastInt != -1)
            {
                eSpell spellIndex = (eSpell)_spellToCastInt;
                foreach(Spell spell in this.hero.availableSpells)
                {
                    if(spell.ID == spellIndex)
                    {
                        _spellToCast = spell as CombatSpell;
                        break;
                    }
                }
                _spellToCastInt = -1;
            }
            return _spellToCast; 
        }
    }

	/// <summary>
	/// OnFinished runs before base.StopExecution, so stopping early still pops a MOVE goal that is
	/// within one cell of its destination.
	/// </summary>
	public override void StopExecution()
	{
		OnFinished();
		base.StopExecution ();
	}
}
