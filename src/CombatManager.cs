/*
 * Runs one fight between two squads and turns its outcome into new healths. StartCombatWithSpell
 * turns map squads into combat squads, gathers each side's support and the terrain, then passes
 * everything to StartCombat. StartCombat either resolves the whole fight at once (autoresolve) or
 * starts a state machine that PausableUpdate cycles through panning, pre-combat, spell casting,
 * support fire, fighting and post-combat. Damage is always worked out in numbers first, in
 * _finalHealths. GenerateDeathList then picks the combatants that must visibly die to match, and
 * callbacks from squads, spells and supports kill them and move the state on. OnFinished writes
 * healths back to the map squads, destroys the combat squads and calls the caller's callback.
 * Awake must run before any fight starts.
 */
using System;
using UnityEngine;

/**
 * Handles transitions on entering combat and contains information about what's actually going on in each squad.
 */
[AddComponentMenu("Combat Mode/Combat Manager")]
public class CombatManager : PausableBehaviour {
	/// <summary>
	/// Seconds given to PanTo for the opening camera pan in Enter_StatePanningIn.
	/// </summary>
	public float cameraPanTime = 0.5f;
	/// <summary>
	/// Seconds that Update_StatePostCombat counts down, frame by frame, before OnFinished ends the
	/// fight.
	/// </summary>
	public float postCombatPauseTime = 2.0f;
	public CombatTheater theater;
	public CombatHUD combatHUD;
	public SpellCastUI spellcastUI;
	public OnScreenConsole console;

	/// <summary>
	/// Called once at the end of OnFinished, after map squad healths are written and the combat
	/// squads are destroyed.
	/// </summary>
	public delegate void CombatFinishedCallback();

	/// <summary>
	/// Map distance between the attacker's cell and the contested cell. A squad whose attack range
	/// excludes it gets zero attack runs.
	/// </summary>
	private int _distance;
	private bool _autoresolve;
	/// <summary>
	/// Index 0 is the attacker and 1 the defender. Much of the class assumes exactly two squads
	/// through % 2.
	/// </summary>
	private CombatSquad[] _squads;
	/// <summary>
	/// Null when a fight is started straight from combat squads; every use checks for that.
	/// </summary>
	private Squad[] _mapSquads;
	/// <summary>
	/// One array of support prefabs per squad index. Each side's supports damage the other side.
	/// </summary>
	private POICombatSupport[][] _supportPrefabs;
	/// <summary>
	/// Whose turn it is; -1 means no squad can attack. During support fire it holds the firing side
	/// instead.
	/// </summary>
	private int _activeSquad;
	/// <summary>
	/// Index of the player's squad, which is always placed on the left of the theater.
	/// </summary>
	private int _playerSquad;
	private SimpleStateMachine _stateMachine;
	private CombatFinishedCallback _onCombatFinished;
	/// <summary>
	/// For each squad, the combatants that must still be shown dying so the visuals match
	/// _finalHealths. GenerateDeathList fills them, and they are emptied as the combatants are
	/// killed.
	/// </summary>
	private System.Collections.ArrayList[] _deathList;
	/// <summary>
	/// Authoritative healths. They are computed ahead of the visuals and clamped at zero by
	/// RestrictHealths.
	/// </summary>
	private int[] _finalHealths;
	private bool _isTestRun;
	private CombatSpell _spellToCast;
	/// <summary>
	/// The prefab is kept next to the instance so OnFinished can start the faction's cooldown on
	/// it.
	/// </summary>
	private CombatSpell _spellToCastPrefab;
	/// <summary>
	/// Nested machine, cycled only while the main machine is in CASTING_SPELLS.
	/// </summary>
	private SimpleStateMachine _castingSubstate;
	/// <summary>
	/// With _currentSupportIndex, a cursor into _supportPrefabs that walks side by side, supports
	/// in array order.
	/// </summary>
	private int _currentSupportSide;
	private int _currentSupportIndex;
	private int _supportsFired;
	private float _postCombatPauseRemaining;

	private static CombatManager _instance = null;

	private static Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("CombatManager::PausableUpdate()");

	/// <summary>
	/// The first call searches the scene. If no CombatManager exists, null is returned and the
	/// search repeats on the next call.
	/// </summary>
	public static CombatManager GetInstance() {
		if (_instance == null) {
			_instance = UnityEngine.Object.FindObjectOfType(typeof(CombatManager)) as CombatManager;
		}
		return _instance;
	}
	
	/// <summary>
	/// IDLE is the start state passed to the constructor in Awake and has no registered callbacks,
	/// so cycling in IDLE does nothing.
	/// </summary>
	private enum STATE {
		IDLE = 0,
		PANNING_IN,
		PRE_COMBAT,
		CASTING_SPELLS,
		FIRING_SUPPORT,
		FIGHTING,
		POST_COMBAT
	};

	public CombatSquad[] squads {
		get { return _squads; }
	}

	/// <summary>
	/// Only valid while _activeSquad is 0 or 1; indexing with -1 throws.
	/// </summary>
	public CombatSquad activeSquad {
		get { return squads[_activeSquad]; }
	}
	/// <summary>
	/// The player's squad is shown on LEFT, the other squad on RIGHT.
	/// </summary>
	public enum SIDE {
		LEFT,
		RIGHT
	}
	
	public float deltaTime {
		get { return Time.deltaTime; }
	}

	private enum CASTING_SUBSTATE {
		NOT_CASTING = 0,				//Used on init of the casting state
		WAITING_FOR_USER,				//Used during that, duh, if there's anybody with spells
		EXECUTING_SPELL					//Used after the spell is chosen
	};


	/// <summary>
	/// Interactive fight with no autoresolve, no test run and no preset spell.
	/// </summary>
	public int[] StartCombat(Squad attacker, Squad defender, Map.Cell contestedCell, int player, CombatFinishedCallback onCombatFinished) {
		return StartCombatWithSpell(attacker, defender, contestedCell, player, false, false, null, onCombatFinished);
	}
	
	/// <summary>
	/// Builds both combat squads from the map squads' prefabs and collects factions, healths,
	/// support and terrain for StartCombat. The attacker always lands at index 0.
	/// </summary>
	public int[] StartCombatWithSpell(Squad attacker, Squad defender, Map.Cell contestedCell, int player, bool autoresolve, bool testRun, CombatSpell spellToCast, CombatFinishedCallback onCombatFinished) {
		GameObject attackerSprite = (GameObject)Instantiate(attacker.combatSquadPrefab);
		GameObject defenderSprite = (GameObject)Instantiate(defender.combatSquadPrefab);
		CombatSquad attackerSquad = attackerSprite.GetComponent(typeof(CombatSquad)) as CombatSquad;
		CombatSquad defenderSquad = defenderSprite.GetComponent(typeof(CombatSquad)) as CombatSquad;
		CombatSquad[] squads = new CombatSquad[2] {attackerSquad, defenderSquad};
		SquadProperties[] properties = new SquadProperties[2] {attacker.squadProperties, defender.squadProperties};
		// A squad without a faction fights as NONE.
		Constants.FACTIONS[] factions = new Constants.FACTIONS[2] {Constants.FACTIONS.NONE, Constants.FACTIONS.NONE};
		if (attacker.faction != null) {
			factions[0] = attacker.faction.faction;
		}
		if (defender.faction != null) {
			factions[1] = defender.faction.faction;
		}
		// Set before StartCombat so initialization, idols, the HUD and ApplyResults can reach the
		// map squads.
		_mapSquads = new Squad[2] {attacker, defender};
 		int[] healths = new int[2] {attacker.health, defender.health};
		POICombatSupport[][] support = new POICombatSupport[2][];
		// Support is gathered around the enemy's cell: the attacker's list holds its faction's
		// supporters in range of the defender, and the reverse for the defender.
		support[0] = GetCombatSupport(attacker, defender, true);
		support[1] = GetCombatSupport(defender, attacker, false);
		
		Constants.TERRAIN_TYPES terrainType = MapModeManager.GetInstance().groundMap.GetCell(contestedCell.x, contestedCell.y).terrainType;
		
		// A water cell is shown as water only when both squads fly. Otherwise the attacker's own
		// terrain is used, or the defender's if the attacker also stands on water.
		if(terrainType == Constants.TERRAIN_TYPES.WATER){
			if(attacker.squadProperties.movementType != Constants.MapMode.MOVEMENT_TYPE.FLYING ||
				defender.squadProperties.movementType != Constants.MapMode.MOVEMENT_TYPE.FLYING){
				if(attacker.cellPosition.terrainType != Constants.TERRAIN_TYPES.WATER){
					terrainType = attacker.cellPosition.terrainType;
				} else {
					terrainType = defender.cellPosition.terrainType;
				}
			}
		}
		return StartCombat(squads, properties, factions, support, healths, attacker.map.Distance(attacker.cellPosition, contestedCell),
		                   spellToCast, player, autoresolve, testRun, onCombatFinished, terrainType, contestedCell.poi != null);
	}

	public int distance {
		get { return _distance; }
	}

	/// <summary>
	/// Sets up and starts a fight. Every squad must be initialized before any
	/// OnAllSquadsInitialized call. Returns _finalHealths itself, not a copy, so in an interactive
	/// fight the caller's array keeps changing as damage is resolved.
	/// </summary>
	public int[] StartCombat(CombatSquad[] squads, SquadProperties[] properties, 
						   Constants.FACTIONS[] factions, POICombatSupport[][] support,
						   int[] healths, int dist,
	                       CombatSpell spellToCast, int player, bool autoResolve, 
	                       bool testRun, CombatFinishedCallback onCombatFinished, Constants.TERRAIN_TYPES terrainType, bool poi) {
		// The proxy is looked up under this object's parent, not under this object.
		SpriteManagerProxy proxy = (SpriteManagerProxy)transform.parent.GetComponentInChildren(typeof(SpriteManagerProxy));
		proxy.Initialize();

		// A preset spell is instanced now and cast without asking the player. With none,
		// Enter_StateCastingSpells may offer the player a choice.
		if (spellToCast != null) {
			_spellToCastPrefab = spellToCast;
			_spellToCast = spellToCast.CreateInstance();
		}
		else {
			_spellToCast = null;
			_spellToCastPrefab = null;
		}
		_playerSquad = player;
		_squads = squads;
		_activeSquad = 0;
		_onCombatFinished = onCombatFinished;
		_isTestRun = testRun;
		_supportPrefabs = support;
		_autoresolve = autoResolve;
		_distance = dist;
		// These enemy links are what ResolveCombat and LaunchWave use to find each attacker's
		// target.
		_squads[0].enemySquad = _squads[1];
		_squads[1].enemySquad = _squads[0];
		
		//Position squads in theater.
		_squads[player].transform.position = theater.leftSquadPosition.position;
		_squads[player].transform.rotation = theater.leftSquadPosition.rotation;
		// The other squad is (player+1) % 2; for player 1, squad 0 goes to the right.
		_squads[(player+1) % 2].transform.position = theater.rightSquadPosition.position;
		_squads[(player+1) % 2].transform.rotation = theater.rightSquadPosition.rotation;
		
		//Initialize squads.
		for (int i = 0; i < squads.Length; i++) {
			Squad squad = null; 
			if (_mapSquads != null) {
				squad = _mapSquads[i];
			}
			_squads[i].Initialize(properties[i], factions[i], healths[i], squad);
			// Example: distance 3 with range 1 to 2 gives 0 runs, so neither GetNextActiveSquad
			// nor GetNextVisualSquad will pick this squad.
			if (dist > properties[i].maxAttackRange || dist < properties[i].minAttackRange) {
				_squads[i].numAttackRuns = 0;
			}
		}
		
		if (_mapSquads != null) {
			// Idol effects go on after every squad's Initialize and before OnAllSquadsInitialized.
			Idol.ApplyCombatEffects(_mapSquads[0].idol, _squads[0]);
			Idol.ApplyCombatEffects(_mapSquads[1].idol, _squads[1]);
		}

		//Note: _All_ squads need to be initialized _before_ calling this.
		for (int i = 0; i < squads.Length; i++) {
			_squads[i].OnAllSquadsInitialized();
		}
		
		// Copied so the caller's healths array is never changed; all damage goes into this copy.
		_finalHealths = new int[healths.Length];
		for (int i = 0; i < healths.Length; i++) {
			_finalHealths[i] = healths[i];
		}

		console.Log("Attacker: " + _squads[0].properties.GetCombatPropertiesDebugString() + " POI supports: " + support[0].Length);
		console.Log("Defender: " + _squads[1].properties.GetCombatPropertiesDebugString() + " POI supports: " + support[1].Length);

		if (!autoResolve) {
			//Instantiate combatants
			for (int i = 0; i < squads.Length; i++) {
				SIDE side = SIDE.RIGHT;
				if (i == _playerSquad) {
					side = SIDE.LEFT;
				}
				_squads[i].InstantiateCombatants(side);
			}
			
			theater.SetTerrain(terrainType);
			theater.SetPOI(poi);

			// From here the fight moves on through states and callbacks, and this method returns
			// before any damage is resolved.
			_stateMachine.SetState((int)STATE.PANNING_IN);

			if (combatHUD) {
				combatHUD.SetCombatant(_squads[0], _playerSquad == 0, _mapSquads != null ? _mapSquads[0] : null);
				combatHUD.SetCombatant(_squads[1], _playerSquad == 1, _mapSquads != null ? _mapSquads[1] : null);
			}
		}
		else {
			// Autoresolve computes everything now, then applies results and fires the callback
			// before returning.
			ResolveAllImmediate();
			_stateMachine.SetState((int)STATE.IDLE);
			OnFinished();
		}
		
		return _finalHealths;
	}
	
	/// <summary>
	/// Called for each hit during a wave; the defender is on the side opposite _activeSquad. It
	/// dies only if the death list names it. Removing it there keeps PurgeDeathList from killing it
	/// again.
	/// </summary>
	public void OnAttack(CombatantActor defender) {
		int index = (_activeSquad + 1) % 2;
		UpdateHUD(_squads[index]);
		defender.OnAttacked();
		if (_deathList[index].Contains(defender)) {
			defender.OnKilled();
			_deathList[index].Remove(defender);
		}
	}
	
	/**
	 * Takes health of supplied squad and updates the HUD accordingly.
	 */
	public void UpdateHUD(CombatSquad squad) {
		int index = 0;
		for (index = 0; index < _squads.Length; index++) {
			if (_squads[index] == squad) {
				break;
			}
		}
		if (index >= _squads.Length) {
			return;
		}
		
		if (combatHUD) {
			for (int i = 0; i < _squads.Length; i++) {
				_squads[i].health = _finalHealths[i];
			}
			combatHUD.SetCombatant(squad, _playerSquad == index, _mapSquads != null ? _mapSquads[index] : null);
		}
	}
	
	/// <summary>
	/// Ends one attack run. Leftover defenders are killed, the active squad loses a run, and the
	/// fight stops on a death. Otherwise the next squad that can visibly attack launches a wave.
	/// </summary>
	public void OnAttackRunComplete(CombatSquad attacker) {
		int index = (_activeSquad + 1) % 2;
		PurgeDeathList(index);
		if (_activeSquad < 0) {
			_stateMachine.SetState((int)STATE.POST_COMBAT);
			return;
		}
		//If attack run is complete, call next wave of attack, which also updates
		//squad.numAttackRuns.
		squads[_activeSquad].numAttackRuns --;
		if (CheckForDead()) {
			_stateMachine.SetState((int)STATE.POST_COMBAT);
			return;
		}
		
		// With both squads able to attack, turns alternate 0, 1, 0, ...
		_activeSquad = GetNextVisualSquad();
		if (_activeSquad == -1) {
			_stateMachine.SetState((int)STATE.POST_COMBAT);
			return;
		}
		
		LaunchWave();
	}
	
	/// <summary>
	/// Each squad reports here; only the last one to finish moves the fight into CASTING_SPELLS.
	/// </summary>
	public void OnPreCombatFinished(CombatSquad squad) {
		foreach (CombatSquad cs in squads) {
			if (!cs.hasFinishedPreCombat) {
				return;
			}
		}

		_stateMachine.SetState((int)STATE.CASTING_SPELLS);
	}
	
	protected override void PausableUpdate() {
		_pfPausableUpdate.Start();
		_stateMachine.CycleStateMachine();
		_pfPausableUpdate.End();
	}
	
	/// <summary>
	/// Builds both state machines and the two death lists. StartCombat depends on all of them.
	/// </summary>
	private void Awake() {
		_stateMachine = new SimpleStateMachine((int)STATE.IDLE);
		_stateMachine.AddKnownState((int)STATE.PANNING_IN, 
		                            new SimpleStateMachine.StateMachineCallback(Enter_StatePanningIn), 
		                            new SimpleStateMachine.StateMachineCallback(Update_StatePanningIn),
		                            new SimpleStateMachine.StateMachineCallback(Exit_StatePanningIn));
		_stateMachine.AddKnownState((int)STATE.PRE_COMBAT,
		                            new SimpleStateMachine.StateMachineCallback(Enter_StatePreCombat),
		                            new SimpleStateMachine.StateMachineCallback(Update_StatePreCombat),
		                            new SimpleStateMachine.StateMachineCallback(Exit_StatePreCombat));
		_stateMachine.AddKnownState((int)STATE.CASTING_SPELLS,
		                            new SimpleStateMachine.StateMachineCallback(Enter_StateCastingSpells),
		                            new SimpleStateMachine.StateMachineCallback(Update_StateCastingSpells),
		                            new SimpleStateMachine.StateMachineCallback(Exit_StateCastingSpells));
		_stateMachine.AddKnownState((int)STATE.FIRING_SUPPORT,
		                            new SimpleStateMachine.StateMachineCallback(Enter_StateFiringSupport),
		                            new SimpleStateMachine.StateMachineCallback(Update_StateFiringSupport),
		                            new SimpleStateMachine.StateMachineCallback(Exit_StateFiringSupport));
		_stateMachine.AddKnownState((int)STATE.FIGHTING,
		                            new SimpleStateMachine.StateMachineCallback(Enter_StateFighting),
		                            new SimpleStateMachine.StateMachineCallback(Update_StateFighting),
		                            new SimpleStateMachine.StateMachineCallback(Exit_StateFighting));
		_stateMachine.AddKnownState((int)STATE.POST_COMBAT,
		                            new SimpleStateMachine.StateMachineCallback(Enter_StatePostCombat),
		                            new SimpleStateMachine.StateMachineCallback(Update_StatePostCombat),
		                            new SimpleStateMachine.StateMachineCallback(Exit_StatePostCombat));


		_castingSubstate = new SimpleStateMachine((int)CASTING_SUBSTATE.NOT_CASTING);
		_castingSubstate.AddKnownState((int)CASTING_SUBSTATE.WAITING_FOR_USER,
		                               new SimpleStateMachine.StateMachineCallback(Enter_CastingSubstate_Waiting),
		                               new SimpleStateMachine.StateMachineCallback(Update_CastingSubstate_Waiting),
		                               new SimpleStateMachine.StateMachineCallback(Exit_CastingSubstate_Waiting));
		_castingSubstate.AddKnownState((int)CASTING_SUBSTATE.EXECUTING_SPELL,
		                               new SimpleStateMachine.StateMachineCallback(Enter_CastingSubstate_Executing),
		                               new SimpleStateMachine.StateMachineCallback(Update_CastingSubstate_Executing),
		                               new SimpleStateMachine.StateMachineCallback(Exit_CastingSubstate_Executing));
		
		_deathList = new System.Collections.ArrayList[2];
		for (int i = 0; i < _deathList.Length; i++) {
			_deathList[i] = new System.Collections.ArrayList();
		}
	}
	
	/// <summary>
	/// Every squad gets ready to be hit, then the active squad attacks its enemy. The enemy's death
	/// list tells the attack who should die.
	/// </summary>
	private void LaunchWave() {
		foreach (CombatSquad squad in squads) {
			squad.PrepareToBeAttacked();
		}
		activeSquad.Attack(activeSquad.enemySquad, _deathList[(_activeSquad + 1) % _squads.Length]);
	}
	
	/// <summary>
	/// Kills anyone still listed for this squad. A squad at zero health loses its remaining runs,
	/// so the turn pickers skip it from then on.
	/// </summary>
	private void PurgeDeathList(int index) {
		if (_deathList == null || _deathList[index] == null) {
			return;
		}
		if (_deathList[index].Count != 0) {
			Debug.LogWarning("PurgeDeath() - death list not empty. This shouldn't happen. Combatants: " + squads[0].name + " and " + squads[1].name);
		}
		foreach (CombatantActor combatant in _deathList[index]) {
			combatant.OnKilled();
		}
		_deathList[index].Clear();
		
		if (_finalHealths[index] == 0) {
			squads[index].numAttackRuns = 0;
		}
	}

	/// <summary>
	/// Round robin starting after the current squad, trying each squad at most once. It returns the
	/// first one with health and runs left, or -1. Example: current 0, squad 1 at 0 health: it
	/// tries 1 and fails, then 0, which it returns if it still has runs.
	/// </summary>
	private int GetNextActiveSquad() {
		//Must have at least 1 squad alive...
		int attempt = 0;
		int nextSquad = _activeSquad;
		do {
			attempt++;
			nextSquad = (nextSquad + 1) % squads.Length;
			if (_finalHealths[nextSquad] != 0 && squads[nextSquad].numAttackRuns > 0) {
				return nextSquad;
			}
		} while (attempt < _squads.Length);
		return -1;
	}

	/**
	 * Returns the next active squad that is visually able to attack.
	 * Returns -1 if there is no active squad.
	 */
	private int GetNextVisualSquad() {
		//Must have at least 1 squad alive...
		int attempt = 0;
		// Same search as GetNextActiveSquad but it also skips incapacitated squads. Only the
		// visual playback uses it; ResolveCombat's numeric outcome ignores incapacitation.
		int nextSquad = _activeSquad;
		do {
			attempt++;
			nextSquad = (nextSquad + 1) % squads.Length;
			if (_finalHealths[nextSquad] != 0 && squads[nextSquad].numAttackRuns > 0 && !squads[nextSquad].isIncapacitated) {
				return nextSquad;
			}
		} while (attempt < _squads.Length);
		return -1;
	}
	
	/**
	 * Get all POIs affecting a given location.
	 */
	public static System.Collections.ArrayList GetSupportPOIs(Squad squad, Squad enemy, bool attacker) {
		Map.Cell cellPosition = enemy.cellPosition;
		// Support range is measured from the enemy's cell, not from the supported squad's.
		System.Collections.ArrayList poiList = MapModeManager.GetInstance().GetPOIsInSupportRangeOf(cellPosition);
		System.Collections.ArrayList returnList = new System.Collections.ArrayList();
		foreach (MapEntity entity in poiList) {
			// && binds tighter than ||. An entity qualifies as a POI controlled by the squad's
			// faction, or as a Squad of the same faction, and either way it needs a support
			// prefab.
			if (entity is POI && 
				((POI)entity).IsUnderTheControlOf(squad.faction) &&
			    entity.combatSupport.supportPrefab != null ||
				entity is Squad && 
				((Squad)entity).faction == squad.faction &&
				entity.combatSupport.supportPrefab != null) {
				returnList.Add(entity);
			}
		}
		return returnList;
	}

	/// <summary>
	/// Turns the support entities into their prefabs, in the same order. When nothing is in range,
	/// the array is empty rather than null.
	/// </summary>
	public static POICombatSupport[] GetCombatSupport(Squad squad, Squad enemy, bool attacker) {
		System.Collections.ArrayList poiList = GetSupportPOIs(squad, enemy, attacker);
		POICombatSupport[] support = new POICombatSupport[poiList.Count];
		int arrayIndex = 0;
		foreach (MapEntity entity in poiList) {
			support[arrayIndex++] = entity.combatSupport.supportPrefab;
		}
		return support;
	}
	
	/// <summary>
	/// The caster is always squad 0 and the target squad 1. ApplyPreEffects returns damage per
	/// squad index. Each map squad logs the damage done to the other: {0, 12} gives squad 0 a
	/// spellDamageDealt of 12 and squad 1 a value of 0.
	/// </summary>
	private void ResolveSpellEffects() {
		if (_spellToCast == null) {
			return;
		}

		CombatSquad spellcaster = squads[0];
		CombatSquad target = squads[1];
		int[] actualDamageDealt = _spellToCast.ApplyPreEffects(spellcaster, target);
		for (int i = 0; i < squads.Length; i++) {
			_finalHealths[i] -= actualDamageDealt[i];
		}

		if (_mapSquads != null) {
			_mapSquads[0].turnLog.spellCasted = _spellToCast.ID;
			for (int i = 0; i < _mapSquads.Length; i++) {
				int nextIndex = (i+1) % _mapSquads.Length;
				_mapSquads[i].turnLog.spellDamageDealt = actualDamageDealt[nextIndex];
			}
		}
		console.Log("Spell effects resolved. " + squads[0].name + " cast spell " + _spellToCast.ID + " and did actual damage: " + actualDamageDealt[1]);
	}
	
	private int[] ResolveSupportEffect(POICombatSupport support, int enemySquadIndex) {
		if (support == null) {
			return _finalHealths;
		}
		// A float roll between the support's minDamage and maxDamage is scaled by the target's
		// defense and rounded. The health may drop below zero until RestrictHealths runs.
		float damageRoll = UnityEngine.Random.Range((float)support.minDamage, (float)support.maxDamage);
		//Apply any modifiers from the target squad or its equipment
		int actualDamage = Mathf.RoundToInt(CalculateDamage(_squads[enemySquadIndex], damageRoll, support.damageType));
		_finalHealths[enemySquadIndex] -= actualDamage;
		console.Log("Support effect resolved. " + squads[enemySquadIndex].name + " rolled " + damageRoll +
		            " damage and did " + actualDamage + " actual damage to squad " + squads[enemySquadIndex].name +
			            " bringing their final health down to " + _finalHealths[enemySquadIndex]);
		return _finalHealths;
	}
	
	/// <summary>
	/// Simulates the melee exchange in numbers only. Squads trade attack runs until none can attack
	/// or a target drops below zero. Runs are then restored, so the visual waves can spend them
	/// again.
	/// </summary>
	private int[] ResolveCombat() {
		int[] originalNumAttackRuns = new int[] {squads[0].numAttackRuns, squads[1].numAttackRuns};
		// Starting from -1 makes the first search begin at squad 0, since (-1 + 1) % 2 = 0, so the
		// attacker always strikes first.
		this._activeSquad = -1;
		this._activeSquad = GetNextActiveSquad();
		while (this._activeSquad != -1) {
			CombatSquad attacker = squads[_activeSquad];
			CombatSquad defender = attacker.enemySquad;
			float initialDamageRoll = UnityEngine.Random.Range((float)attacker.properties.minDamage, (float)attacker.properties.maxDamage);
			float damageRoll = initialDamageRoll;
			// Damage scales with the placeholders still standing. Example: health 60 of 100 gives
			// 0.4; with 5 placeholders that is floor(2.0) = 2 casualties and 3 fighters, so a roll
			// of 10 becomes 6 before defense.
			float healthPercent = 1.0f - ((float)_finalHealths[_activeSquad] / (float)attacker.properties.maxHealth);
			int visibleCasualties = (int)Mathf.Floor(healthPercent * attacker.combatantPlaceholders.Length);
			int visibleFighters = attacker.combatantPlaceholders.Length - visibleCasualties;
			float healthModifier = (float)(visibleFighters) / (float)(attacker.combatantPlaceholders.Length);
			damageRoll *= healthModifier;
			//Now apply any modifiers from the target squad or its equipment
			damageRoll = CalculateDamage(defender, damageRoll, attacker.properties.damageType);

			int actualDamage = Mathf.RoundToInt(damageRoll);
			int targetIndex = (_activeSquad + 1) % 2;
			_finalHealths[targetIndex] -= actualDamage;
			// A negative result is clamped to zero and ends the simulation at once, without
			// decrementing that attacker's runs.
			if (_finalHealths[targetIndex] < 0) {
				_finalHealths[targetIndex] = 0;
				break;
			}
			attacker.numAttackRuns--;
			console.Log(attacker.name + " attacks " + defender.name + ". Damage roll: " + initialDamageRoll +
			" healthModifier = " + visibleFighters + " / " + attacker.combatantPlaceholders.Length + " = " + 
			healthModifier + " Actual damage: " + actualDamage);
			this._activeSquad = GetNextActiveSquad();
		}
		squads[0].numAttackRuns = originalNumAttackRuns[0];
		squads[1].numAttackRuns = originalNumAttackRuns[1];
		// Reset so LaunchWave starts the visual playback with the attacker.
		_activeSquad = 0;
		return _finalHealths;
	}
	
	/// <summary>
	/// Resolves the fight in the same order as the interactive states: spell, then the attacker's
	/// supports, then the defender's, then melee. It stops as soon as CheckForDead reports a death.
	/// </summary>
	private void ResolveAllImmediate() {
		ResolveSpellEffects();
		if (CheckForDead()) {
			return;
		}
		if (_supportPrefabs != null) {
			for (int i = 0; i < _supportPrefabs.Length; i ++) {
				if (_supportPrefabs[i] == null) {
					continue;
				}
				for (int j = 0; j < _supportPrefabs[i].Length; j++) {
					// Supports of side i damage the other side, (i+1) % 2.
					ResolveSupportEffect(_supportPrefabs[i][j], (i+1)%_squads.Length);
					if (CheckForDead()) {
						return;
					}
				}
			}
		}
		ResolveCombat();
		if (CheckForDead()) {
			return;
		}
	}
	
	/// <summary>
	/// Skipped entirely in a test run, so map squads keep their healths.
	/// </summary>
	private void ApplyResults() {
		if (_isTestRun) {
			return;
		}

		if (_mapSquads != null) {
			for (int i = 0; i < _mapSquads.Length; i ++ ) {
				int index = (i+1) % _mapSquads.Length;
				// Non-spell damage this squad dealt. It is read before any health is overwritten:
				// enemy at 50 falling to 20, with 12 of spell damage, logs 18.
				_mapSquads[i].turnLog.damageDealt = _mapSquads[index].health - _finalHealths[index] - _mapSquads[i].turnLog.spellDamageDealt;
			}
			for (int i = 0; i < _mapSquads.Length; i++) {
				_mapSquads[i].health = _finalHealths[i];
			}
		}
	}
	
	/// <summary>
	/// For each squad, works out how many more combatants must die to match its health. That is the
	/// casualties the health implies, minus placeholders already gone. Those are the first
	/// not-yet-dead combatants in array order.
	/// </summary>
	private void GenerateDeathList() {		
		for (int i = 0; i < squads.Length; i++) {
			CombatSquad squad = squads[i];
			int numAlive = squad.livingCombatants.Count;
			float healthPercent = 1.0f - ((float)_finalHealths[i] / (float)squad.properties.maxHealth);
			// Example: 5 placeholders, 4 alive, health 40 of 100: floor(0.6 × 5) = 3, minus 1
			// already dead, so 2 more to die. A result of zero or less leaves the list empty.
			int visualCasualties = ((int)Mathf.Floor(healthPercent * (squad.combatantPlaceholders.Length)) - (squad.combatantPlaceholders.Length - numAlive));
			_deathList[i].Clear();
			for (int j = 0, index = 0; j < visualCasualties && index < squad.combatants.Length ; index++) {
				if (!squad.combatants[index].isDead) {
					_deathList[i].Add(squad.combatants[index]);
					j++;
				}
			}
		}
	}

	private void RestrictHealths() {
		for (int i = 0; i < _finalHealths.Length; i++) {
			if (_finalHealths[i] < 0) {
				_finalHealths[i] = 0;
			}
		}
	}

	/**
	 * Check if any squad is dead.
	 */
	private bool CheckForDead() {
		// Clamps healths first. An interactive fight counts a squad as dead only when no combatant
		// is left alive, while autoresolve goes by health alone.
		RestrictHealths();
		for (int i = 0; i < _finalHealths.Length; i++) {
			if (!_autoresolve && _squads[i].livingCombatants.Count <= 0 ||
				_autoresolve && _finalHealths[i] <= 0) {
				return true;
			}
		}
		return false;
	}

	/**
	 * Calculates the damage modified by physical or magical resistance based on the type of incoming damage.
	 */
	private float CalculateDamage(CombatSquad squad, float damage, Constants.CombatMode.DAMAGE_TYPE damageType) {
		switch (damageType) {
		case Constants.CombatMode.DAMAGE_TYPE.PHYSICAL:
			damage *= squad.properties.physicalDefense;
			break;
		case Constants.CombatMode.DAMAGE_TYPE.MAGICAL:
			damage *= squad.properties.magicalDefense;
			break;
		}
		return damage;
	}
	
	private void OnFinished() {
		// Results must be applied before _mapSquads is cleared below, since ApplyResults reads the
		// map squads.
		ApplyResults();
		if (_spellToCastPrefab != null && !_isTestRun && _mapSquads != null && _mapSquads[0].faction != null) {
			_mapSquads[0].faction.StartCooldown(_spellToCastPrefab);
		}
		// The map squads belong to this fight alone, so a later fight started from combat squads
		// alone neither takes their idols nor writes its results to them.
		_mapSquads = null;
		foreach (CombatSquad squad in squads) {
			squad.OnCombatFinished();
			Destroy(squad.gameObject);
		}

		if (_onCombatFinished != null) {
			_onCombatFinished();
		}
		// Forces a full garbage collection once the fight's objects are destroyed.
		System.GC.Collect();
	}
	
	//--- State Machine Things
	
	private void OnPanComplete() {
		_stateMachine.SetState((int)STATE.PRE_COMBAT);
	}
	
	/// <summary>
	/// When the player is squad 0 the camera starts at the right position and pans to the left,
	/// otherwise the reverse; OnPanComplete moves on to PRE_COMBAT.
	/// </summary>
	private void Enter_StatePanningIn() {
		if (_playerSquad == 0) {
			theater.theaterCamera.MoveTo(theater.rightCameraPosition);
			theater.theaterCamera.PanTo(theater.leftCameraPosition, cameraPanTime, OnPanComplete);
		}
		else {
			theater.theaterCamera.MoveTo(theater.leftCameraPosition);
			theater.theaterCamera.PanTo(theater.rightCameraPosition, cameraPanTime, OnPanComplete);
		}
	}
	
	private void Update_StatePanningIn() {
	}
	
	private void Exit_StatePanningIn() {
	}
	
	/// <summary>
	/// The fight leaves this state only through OnPreCombatFinished, once every squad reports
	/// hasFinishedPreCombat.
	/// </summary>
	private void Enter_StatePreCombat() {
		for (int i = 0; i < squads.Length; i++) {
			_squads[i].OnPreCombatBegan();
		}
	}
	
	private void Update_StatePreCombat() {
	}
	
	private void Exit_StatePreCombat() {
	}

	private void OnSpellSelected(CombatSpell spell) {
		// A null spell means the player cast nothing, so the fight goes straight to support fire.
		if (spell == null) {
			_stateMachine.SetState((int)STATE.FIRING_SUPPORT);
		} else {
			_spellToCastPrefab = spell;
			// Instanced by cloning the prefab's GameObject, whereas a preset spell goes through
			// CreateInstance in StartCombat.
			_spellToCast = ((GameObject)(Instantiate(spell.gameObject))).GetComponent(typeof(CombatSpell)) as CombatSpell;
			_castingSubstate.SetState((int)CASTING_SUBSTATE.EXECUTING_SPELL);
		}
	}

	private void Enter_StateCastingSpells() {
		// With no preset spell, a choice is offered only when the player is squad 0 and its map
		// squad has combat spells. Every other case skips to support fire.
		if (_spellToCast == null) {
			if (_playerSquad == 0) {
				System.Collections.ArrayList combatSpells = new System.Collections.ArrayList();
				if (_mapSquads != null && _mapSquads[0] != null) {
					foreach (Spell spell in _mapSquads[0].availableSpells) {
						if (spell is CombatSpell) {
							combatSpells.Add(spell);
						}
					}
				}
				if (combatSpells.Count > 0) {
					// OnSpellSelected either goes on to EXECUTING_SPELL or skips to
					// FIRING_SUPPORT.
					spellcastUI.Activate(combatSpells, _mapSquads[0].faction, OnSpellSelected);
					_castingSubstate.SetState((int)CASTING_SUBSTATE.WAITING_FOR_USER);
				}
				else {
					_stateMachine.SetState((int)STATE.FIRING_SUPPORT);
				}
			} else {
				_stateMachine.SetState((int)STATE.FIRING_SUPPORT);
			}
		} else {
			// The substate machine outlives each fight, so it is first put back in NOT_CASTING
			// before being switched to EXECUTING_SPELL.
			_castingSubstate.SetState((int)CASTING_SUBSTATE.NOT_CASTING);
			_castingSubstate.CycleStateMachine();
			_castingSubstate.SetState((int)CASTING_SUBSTATE.EXECUTING_SPELL);
		}
	}
	
	private void Update_StateCastingSpells() {
		_castingSubstate.CycleStateMachine();
	}
	
	private void Exit_StateCastingSpells() {
	}
	
	private void Enter_CastingSubstate_Waiting() {
	}
	
	private void Update_CastingSubstate_Waiting() {
	}
	
	private void Exit_CastingSubstate_Waiting() {
	}
	
	/// <summary>
	/// The death lists are killed explicitly and emptied, so the purge kills no one twice; it still
	/// zeroes the attack runs of any squad now at zero health.
	/// </summary>
	private void OnSpellComplete() {
		for (int i = 0; i < _deathList.Length; i ++) {
			foreach (CombatantActor combatant in _deathList[i]) {
				combatant.OnKilled();
			}
			_deathList[i].Clear();
			PurgeDeathList(i);
		}
		_stateMachine.SetState((int)STATE.FIRING_SUPPORT);
	}
	
	/// <summary>
	/// Spell damage is resolved in numbers and turned into death lists before the effect plays. The
	/// effect receives squad 1's death list, and OnSpellComplete runs when it ends.
	/// </summary>
	private void Enter_CastingSubstate_Executing() {
		ResolveSpellEffects();
		GenerateDeathList();
		combatHUD.ShowCombatEvent(_spellToCast.spriteNameEnabled, _playerSquad == 0);
		_spellToCast.PlayVFX(squads[0], squads[1], _deathList[1], OnSpellComplete);
	}
	
	private void Update_CastingSubstate_Executing() {
	}
	
	private void Exit_CastingSubstate_Executing() {
	}
	
	/// <summary>
	/// Fires every side's supports one at a time, each finishing through OnSupportComplete. It goes
	/// straight to FIGHTING when there are none, and to POST_COMBAT if someone already died.
	/// </summary>
	private void Enter_StateFiringSupport() {
		if (CheckForDead()) {
			_stateMachine.SetState((int)STATE.POST_COMBAT);
			return;
		}
		_currentSupportSide = 0;
		_currentSupportIndex = 0;
		_supportsFired = 0;
		if (_supportPrefabs == null || _supportPrefabs.Length <= 0) {
			_stateMachine.SetState((int)STATE.FIGHTING);
			return;
		}
		// Skips sides whose support array is null or empty.
		while (_currentSupportSide < _supportPrefabs.Length && (_supportPrefabs[_currentSupportSide] == null || 
		                                                       _supportPrefabs[_currentSupportSide].Length <= 0)) {
			_currentSupportSide ++;
		}
		if (_currentSupportSide >= _supportPrefabs.Length || _supportPrefabs[_currentSupportSide] == null || 
		    _supportPrefabs[_currentSupportSide].Length <= 0) {
				_stateMachine.SetState((int)STATE.FIGHTING);
				return;
		}
		// _activeSquad holds the firing side while supports play.
		_activeSquad = _currentSupportSide;
		// Damage is resolved before the visual starts, so the death list already reflects it.
		ResolveSupportEffect(_supportPrefabs[_currentSupportSide][_currentSupportIndex], (_currentSupportSide + 1)%squads.Length);
		GenerateDeathList();
		FireSupport();
	}
	
	private void Update_StateFiringSupport() {
	}
	
	private void Exit_StateFiringSupport() {
	}
	
	/// <summary>
	/// Kills this support's victims, then stops on any death. Otherwise it steps to the next
	/// support, rolling over to the next non-empty side, and goes to FIGHTING when none remain.
	/// </summary>
	private void OnSupportComplete() {
		PurgeDeathList((_currentSupportSide + 1) % _squads.Length);
		if (CheckForDead()) {
			_stateMachine.SetState((int)STATE.POST_COMBAT);
			return;
		}
		_currentSupportIndex ++;
		if (_currentSupportIndex >= _supportPrefabs[_currentSupportSide].Length) {
			_currentSupportIndex = 0;
			do {
				_currentSupportSide ++;
			} while (_currentSupportSide < _supportPrefabs.Length && (_supportPrefabs[_currentSupportSide] == null || 
			                                                          _supportPrefabs[_currentSupportSide].Length <= 0));
			if (_currentSupportSide >= _supportPrefabs.Length) {
				_stateMachine.SetState((int)STATE.FIGHTING);
				return;
			}
		}
		_activeSquad = _currentSupportSide;
		ResolveSupportEffect(_supportPrefabs[_currentSupportSide][_currentSupportIndex], (_currentSupportSide + 1)%squads.Length);
		GenerateDeathList();
		FireSupport();
	}
	
	/// <summary>
	/// Starts the visual for the support at the cursor, aimed at the squad opposite the firing
	/// side. The HUD event is flagged by whether that side is the player's.
	/// </summary>
	private void FireSupport() {
		if (_supportPrefabs == null || _currentSupportSide >= _supportPrefabs.Length || _supportPrefabs[_currentSupportSide] == null ||
		    _currentSupportIndex >= _supportPrefabs[_currentSupportSide].Length ||  _supportPrefabs[_currentSupportSide][_currentSupportIndex] == null) {
			Debug.LogWarning("POI Combat Support: The following is true and shouldn't be: " + 
			                 (_supportPrefabs == null) + " || " + (_currentSupportSide >= _supportPrefabs.Length) + " || " +
			                 (_supportPrefabs[_currentSupportSide] == null) + " || " + (_currentSupportIndex >= _supportPrefabs[_currentSupportSide].Length) + 
			                 " || " +  (_supportPrefabs[_currentSupportSide][_currentSupportIndex] == null));
			_stateMachine.SetState((int)STATE.FIGHTING);
			return;
		}
		POICombatSupport support = _supportPrefabs[_currentSupportSide][_currentSupportIndex];
		support.CreateInstance().StartSupport(_squads[(_currentSupportSide + 1)%_squads.Length], OnSupportComplete);
		combatHUD.ShowCombatEvent(support.spriteNameEnabled, _currentSupportSide == _playerSquad);
		_supportsFired ++;
	}
	
	/// <summary>
	/// How many supports were launched in the current fight; reset in Enter_StateFiringSupport.
	/// </summary>
	public int supportsFired {
		get { return _supportsFired; }
	}
	
	/// <summary>
	/// ResolveCombat settles the whole melee in numbers at once, and the death lists then cover
	/// every death to come. The waves that follow only play that result out through OnAttack and
	/// OnAttackRunComplete.
	/// </summary>
	private void Enter_StateFighting() {
		if (CheckForDead()) {
			_stateMachine.SetState((int)STATE.POST_COMBAT);
			return;
		}
		this._activeSquad = 0;
		ResolveCombat();
		GenerateDeathList();
		for (int i = 0; i < _deathList.Length; i++) {
			console.Log("Death list generated for " + squads[i].name + ". Num to be killed: " + _deathList[i].Count);
		}
		LaunchWave();
	}
	
	private void Update_StateFighting() {
	}
	
	private void Exit_StateFighting() {
	}
	
	private void Enter_StatePostCombat() {
		_postCombatPauseRemaining = postCombatPauseTime;
	}
	
	/// <summary>
	/// When the pause runs out, the fight is finished and the machine returns to IDLE, where
	/// cycling does nothing.
	/// </summary>
	private void Update_StatePostCombat() {
		_postCombatPauseRemaining -= deltaTime;
		if (_postCombatPauseRemaining <= 0) {
			OnFinished();
			_stateMachine.SetState((int)STATE.IDLE);
		}
	}
	
	private void Exit_StatePostCombat() {
	}
}
