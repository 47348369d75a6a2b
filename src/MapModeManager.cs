using UnityEngine;
using System.Collections;

/// <summary>
/// Hub of a level's map mode: holds the factions, squads and ground map, passes the turn from
/// faction to faction, routes map input to the selected squad's controller and the camera, runs
/// combat transitions, map spell casts, cinematics and the level's save, load and multiplayer flow.
/// The session starts on the first update, after every object of the scene has run Start.
/// </summary>
public class MapModeManager : PausableBehaviour, IPartialGameState, IMenuHandler
{
	public enum STATE
	{
		STARTING,
		REPLAYING,      // multiplayer: the opponent's last turn is being played back
		RUNNING,
		COMBAT,
		SESSION_OVER,
	}

	public delegate void UnitSelectedCallback(MapEntity entity);

	// Turn order is the order of this array.
	public Faction[] factions;
	public Map groundMap;
	public int spriteAtlasVersion = 1;
	public float sessionEndDelay = 3.0f;

	// Parts of the map mode held for others; unset ones are looked up in Awake.
	public SpriteManagerProxy spriteManager;
	public MapModeCamera mapModeCamera;
	public MapInputProxy mapInputProxy;
	public MapRotaryActions rotaryActionsProxy;
	public ForestManager forestManager;
	public ConfirmationBox confirmationBox;
	public OnScreenConsole console;

	// Shown by the hero select UI in place of the opponent-turn banner while not empty.
	[System.NonSerialized] public string bannerOverride = string.Empty;

	static MapModeManager _instance = null;

	STATE _state = STATE.STARTING;
	int _activeFactionIndex = 0;
	int _roundNumber = 1;
	bool _turnStarted = false;
	bool _loadedGame = false;
	bool _missionWon = false;
	float _sessionStartTime;
	int _cinematicCount = 0;
	Faction _localPlayerFaction;
	MapEntity _currentSelectedEntity;
	ArrayList _squads = new ArrayList();
	ArrayList _pois = new ArrayList();
	TurnReplay _turnReplay;

	// unit selection requested by a spell (AllowUnitSelection)
	ArrayList _selectableUnits;
	UnitSelectedCallback _unitSelectedCallback;
	MapEntity _selectionCandidate;
	string _selectionOKText, _selectionCancelText;

	// combat in progress
	Squad _combatAttacker, _combatDefender;
	POI _combatPOI;

	public static MapModeManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = FindObjectOfType(typeof(MapModeManager)) as MapModeManager;
		}
		return _instance;
	}

	#region properties
	public STATE state
	{
		get { return _state; }
	}

	public bool isRunning
	{
		get { return enabled && _state == STATE.RUNNING; }
	}

	public bool isMultiplayer
	{
		get { return LevelManager.HasInstance() && LevelManager.GetInstance().currentLevelType == LevelManager.LevelType.MULTIPLAYER; }
	}

	public Faction activeFaction
	{
		get { return factions[_activeFactionIndex]; }
	}

	public Faction localPlayerFaction
	{
		get { return _localPlayerFaction; }
	}

	public int roundNumber
	{
		get { return _roundNumber; }
	}

	public MapEntity currentSelectedEntity
	{
		get { return _currentSelectedEntity; }
	}

	public bool isPlayingCinematic
	{
		get { return _cinematicCount > 0; }
	}

	/// <summary>
	/// Every squad of the level, locked ones included; destroyed squads drop out.
	/// </summary>
	public ArrayList squads
	{
		get
		{
			for (int i = _squads.Count - 1; i >= 0; --i)
			{
				if ((Squad)_squads[i] == null) _squads.RemoveAt(i);
			}
			return _squads;
		}
	}
	#endregion

	#region monobehaviour
	void Awake()
	{
		_instance = this;

		if (factions == null || factions.Length == 0)
		{
			factions = (Faction[])new ArrayList(FindObjectsOfType(typeof(Faction))).ToArray(typeof(Faction));
		}
		for (int i = 0; i < factions.Length; ++i)
		{
			factions[i].factionID = i;
			if (_localPlayerFaction == null && factions[i].type == eFactionType.PLAYER)
			{
				_localPlayerFaction = factions[i];
			}
		}

		if (groundMap == null) groundMap = FindObjectOfType(typeof(Map)) as Map;
		if (spriteManager == null) spriteManager = GetComponent(typeof(SpriteManagerProxy)) as SpriteManagerProxy;
		if (mapModeCamera == null) mapModeCamera = FindObjectOfType(typeof(MapModeCamera)) as MapModeCamera;
		if (mapInputProxy == null) mapInputProxy = FindObjectOfType(typeof(MapInputProxy)) as MapInputProxy;
		if (rotaryActionsProxy == null) rotaryActionsProxy = FindObjectOfType(typeof(MapRotaryActions)) as MapRotaryActions;
		if (forestManager == null) forestManager = FindObjectOfType(typeof(ForestManager)) as ForestManager;
		if (confirmationBox == null) confirmationBox = FindObjectOfType(typeof(ConfirmationBox)) as ConfirmationBox;
		if (console == null) console = FindObjectOfType(typeof(OnScreenConsole)) as OnScreenConsole;

		if (mapInputProxy != null) mapInputProxy._mapModeManager = this;
		if (rotaryActionsProxy != null) rotaryActionsProxy.mapModeManager = this;
		spriteManager.Initialize();
	}

	void OnDestroy()
	{
		if (_instance == this) _instance = null;
	}

	protected override void PausableUpdate()
	{
		switch (_state)
		{
		case STATE.STARTING:
			StartSession();
			break;
		case STATE.REPLAYING:
			if (_turnReplay.PlayOneFrame())
			{
				_turnReplay.ClearActions();
				_state = STATE.RUNNING;
				BeginTurn();
			}
			break;
		case STATE.RUNNING:
			UpdateTimers();
			break;
		}
	}
	#endregion

	#region session
	/// <summary>
	/// Squads join their factions, every saved part registers and the level's save is loaded, then
	/// the map starts and the first (or loaded) turn runs.
	/// </summary>
	void StartSession()
	{
		_sessionStartTime = Time.time;
		// The loading screen that brought the level up lifts now, as the front end lifts its own.
		if (LevelManager.HasInstance()) LevelManager.GetInstance().HideLoadingScreen();

		// Each squad joins the faction its scene field names.
		foreach (Squad squad in FindObjectsOfType(typeof(Squad)))
		{
			_squads.Add(squad);
			if (squad.faction != null && !squad.faction.squads.Contains(squad)) squad.faction.AddHero(squad);
		}
		foreach (POI poi in FindObjectsOfType(typeof(POI))) _pois.Add(poi);
		if (isMultiplayer) _turnReplay = FindObjectOfType(typeof(TurnReplay)) as TurnReplay;

		// Everything that saves registers itself (map entities also set up their sprites here),
		// inactive parts too: an event condition may be switched on later.
		ArrayList states = new ArrayList();
		foreach (Transform root in FindObjectsOfType(typeof(Transform)))
		{
			if (root.parent != null) continue;
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren(typeof(MonoBehaviour), true))
			{
				if (behaviour is IPartialGameState) states.Add(behaviour);
			}
		}
		foreach (IPartialGameState pgs in states) pgs.BeforeGamestateLoaded();
		_loadedGame = GameStateManager.GetInstance().LoadGameState(SaveName());

		// In a multiplayer game the player opening it is the one whose turn it is.
		if (isMultiplayer) _localPlayerFaction = activeFaction;
		foreach (IPartialGameState pgs in states) pgs.AfterGamestateLoaded();

		foreach (Faction faction in factions) faction.OnMapStarted();

		forestManager.DetermineRegions(groundMap);
		forestManager.DetermineVisibility();

		// The level's audio mode plays the map's sounds and its ambient track from now on.
		((MapAudioMode)FindObjectOfType(typeof(MapAudioMode))).Initialize();

		EventManager.GetInstance().AddDelegate(EVENT_TYPES.MISSION_ACCOMPLISHED, OnMissionAccomplished);
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.MISSION_FAILED, OnMissionFailed);

		SendEvent(EVENT_TYPES.MAP_STARTED, EventManager.GetInstance().tempHashtable);
		if (!_loadedGame)
		{
			UserActivityLog.ResetUnitsKilled(LevelManager.GetInstance().loadedSceneName);
			SendEvent(EVENT_TYPES.MISSION_STARTED, EventManager.GetInstance().tempHashtable);
		}

		// A turn loaded from a save that had already begun just carries on.
		if (_turnStarted)
		{
			_state = STATE.RUNNING;
		}
		else if (_loadedGame && _turnReplay != null)
		{
			_state = STATE.REPLAYING;
			_turnReplay.LoadPreConditions();
		}
		else
		{
			_state = STATE.RUNNING;
			BeginTurn();
		}
	}

	string SaveName()
	{
		return isMultiplayer ? LevelManager.MultiplayerInProgressSaveName() : LevelManager.SaveNameForLevel();
	}

	/// <summary>
	/// Autosaves the level; a checkpoint save is also kept under the level's checkpoint name.
	/// </summary>
	public void SaveGameState()
	{
		SaveGameState(false);
	}

	public void SaveGameState(bool checkpoint)
	{
		GameStateManager.GetInstance().SaveGameState(SaveName(), true);
		if (checkpoint && !isMultiplayer)
		{
			GameStateManager.GetInstance().SaveGameState(LevelManager.CheckpointNameForLevel(), true);
		}
	}

	/// <summary>
	/// The checkpoint becomes the level's save and the level is loaded again from it.
	/// </summary>
	public void RestartFromCheckpoint()
	{
		string checkpoint = PlayerPrefs.GetString(LevelManager.CheckpointNameForLevel());
		if (checkpoint == string.Empty) return;

		PlayerPrefs.SetString(LevelManager.SaveNameForLevel(), checkpoint);
		LevelManager.GetInstance().ReloadCurrentLevel();
	}

	public void ForfeitMultiplayerGame()
	{
		LevelManager levelManager = LevelManager.GetInstance();
		_state = STATE.SESSION_OVER;
		UserActivityLog.LogMultiplayerChallengeForfeited(levelManager.loadedSceneName, _roundNumber, SecondsInPlay());
		Platform.GetInstance().jetpadSession.SubmitGameOver(levelManager.MultiplayerGameId, true, false);
		levelManager.ClearMultiplayerStates(levelManager.MultiplayerGameId);
		ReturnToMultiplayerMenu();
	}

	/// <summary>
	/// The turn passes to the other player: the game is saved under the game's base name, which is
	/// what gets submitted, and the local session ends.
	/// </summary>
	void SubmitMultiplayerTurn()
	{
		LevelManager levelManager = LevelManager.GetInstance();
		_state = STATE.SESSION_OVER;
		GameStateManager.GetInstance().SaveGameState(LevelManager.MultiplayerBaseSaveName(), true);
		PlayerPrefs.DeleteKey(LevelManager.MultiplayerInProgressSaveName());
		Platform.GetInstance().jetpadSession.SubmitMultiplayerGameTurn(levelManager.MultiplayerGameId);
		ReturnToMultiplayerMenu();
	}

	void ReturnToMultiplayerMenu()
	{
		FrontEnd.activeMenu = FrontEnd.SUBMENU.MULTIPLAYER;
		LevelManager.GetInstance().ShowLoadingScreen(LevelManager.GetInstance().multiplayerSetupScene);
	}

	bool OnMissionAccomplished(Event evt)
	{
		_missionWon = true;
		OnMissionOver();
		return false;
	}

	bool OnMissionFailed(Event evt)
	{
		_missionWon = false;
		OnMissionOver();
		return false;
	}

	void OnMissionOver()
	{
		if (_state == STATE.SESSION_OVER) return;
		_state = STATE.SESSION_OVER;

		string levelName = LevelManager.GetInstance().loadedSceneName;
		if (isMultiplayer)
		{
			UserActivityLog.LogMultiplayerChallengeCompleted(levelName, _roundNumber, SecondsInPlay());
		}
		else
		{
			if (_missionWon) UserActivityLog.LogMissionCompleted(levelName, SecondsInPlay());
			GameStateManager.GetInstance().ClearGameState();
			GameStateManager.GetInstance().ClearCheckpoint();
		}
		Invoke("EndSession", sessionEndDelay);
	}

	void EndSession()
	{
		LevelManager levelManager = LevelManager.GetInstance();
		if (_missionWon && levelManager.currentLevelType == LevelManager.LevelType.CAMPAIGN)
		{
			levelManager.LoadNextLevel();
		}
		else
		{
			levelManager.EndLevel();
		}
	}

	int SecondsInPlay()
	{
		return (int)(Time.time - _sessionStartTime);
	}

	// EA_Timer's running timers count down in seconds of play; an elapsed one is reported once.
	void UpdateTimers()
	{
		foreach (object timerName in new ArrayList(EA_Timer._timers.Keys))
		{
			float seconds = (float)EA_Timer._timers[timerName];
			if (seconds < 0f) continue;

			seconds -= Time.deltaTime;
			if (seconds > 0f)
			{
				EA_Timer._timers[timerName] = seconds;
				continue;
			}
			EA_Timer._timers[timerName] = -1.0f;
			Hashtable data = EventManager.GetInstance().tempHashtable;
			data["timerName"] = timerName;
			SendEvent(EVENT_TYPES.TIMER_ELAPSED, data);
		}
	}

	void SendEvent(EVENT_TYPES type, Hashtable data)
	{
		Event evt = new Event(type, this, data);
		evt.Send();
	}
	#endregion

	#region turn flow
	void BeginTurn()
	{
		_turnStarted = true;
		activeFaction.OnTurnBegan();
		if (activeFaction == _localPlayerFaction && _state == STATE.RUNNING)
		{
			SaveGameState();
		}
	}

	/// <summary>
	/// Called by the active faction once its turn has ended: the next faction in order gets its
	/// turn, and a new round starts after the last one. In multiplayer the turn is submitted when it
	/// passes to the other player.
	/// </summary>
	public void EndTurn()
	{
		if (_state == STATE.SESSION_OVER) return;

		SelectHero(null);
		_turnStarted = false;
		_activeFactionIndex++;
		if (_activeFactionIndex >= factions.Length)
		{
			_activeFactionIndex = 0;
			_roundNumber++;
		}

		if (isMultiplayer && activeFaction != _localPlayerFaction &&
		    (activeFaction.type == eFactionType.PLAYER || activeFaction.type == eFactionType.REMOTE_PBM_PLAYER))
		{
			SubmitMultiplayerTurn();
			return;
		}
		BeginTurn();
	}
	#endregion

	#region selection and input
	public void SelectHero(Squad squad)
	{
		if (squad == null)
		{
			SelectEntity(null);
			return;
		}
		if (squad == _currentSelectedEntity) return;

		SelectEntity(squad);
		TrackEntity(squad);
	}

	void SelectEntity(MapEntity entity)
	{
		MapEntity previous = _currentSelectedEntity;
		if (previous == entity) return;

		_currentSelectedEntity = entity;
		if (previous != null)
		{
			Squad previousSquad = previous as Squad;
			if (previousSquad != null && previousSquad.controller != null) previousSquad.controller.OnHeroDeselected();
			previous.SetSelected(false);
		}
		if (entity != null)
		{
			entity.SetSelected(true);
			Squad squad = entity as Squad;
			if (squad != null && squad.controller != null) squad.controller.OnHeroSelected();
		}
	}

	/// <summary>
	/// Lets the player pick one of the given units: a tap on one of them makes it the candidate,
	/// and the context button then confirms it (okText) or, with no candidate, cancels (cancelText).
	/// The callback gets the chosen unit, or null when cancelled.
	/// </summary>
	public void AllowUnitSelection(ArrayList units, UnitSelectedCallback callback, string okText, string cancelText)
	{
		SelectHero(null);
		_selectableUnits = units;
		_unitSelectedCallback = callback;
		_selectionOKText = okText;
		_selectionCancelText = cancelText;
		SetSelectionCandidate(null);
	}

	void SetSelectionCandidate(MapEntity entity)
	{
		if (_selectionCandidate != null) _selectionCandidate.SetSelected(false);
		_selectionCandidate = entity;
		if (entity != null) entity.SetSelected(true);
		rotaryActionsProxy.SetMoveContext(this, entity != null ? _selectionOKText : _selectionCancelText);
	}

	void IMenuHandler.OnMenuAction(int actionID)
	{
		if (_unitSelectedCallback == null) return;

		UnitSelectedCallback callback = _unitSelectedCallback;
		MapEntity chosen = _selectionCandidate;
		if (chosen != null) chosen.SetSelected(false);
		_unitSelectedCallback = null;
		_selectableUnits = null;
		_selectionCandidate = null;
		rotaryActionsProxy.ClearMoveContext();
		callback(chosen);
	}

	HeroController selectedController
	{
		get
		{
			Squad squad = _currentSelectedEntity as Squad;
			return (squad != null) ? squad.controller : null;
		}
	}

	bool acceptsPlayerInput
	{
		get { return isRunning && !isPlayingCinematic && activeFaction == _localPlayerFaction; }
	}

	/// <summary>
	/// A tap goes to the selected squad's controller first; if it does not use it, whatever stands
	/// on the tapped cell is selected (a visible squad before a POI), and an empty cell deselects.
	/// </summary>
	public bool OnTap(int numTaps, Vector2 pos)
	{
		if (!enabled) return false;

		Map.Cell cell = CellAtScreenPos(pos);
		if (_unitSelectedCallback != null)
		{
			MapEntity tapped = null;
			if (cell != null)
			{
				foreach (MapEntity unit in _selectableUnits)
				{
					if (unit.cellPosition != null && unit.cellPosition.x == cell.x && unit.cellPosition.y == cell.y) tapped = unit;
				}
			}
			SetSelectionCandidate(tapped);
			return true;
		}

		if (!acceptsPlayerInput) return false;

		HeroController controller = selectedController;
		if (controller != null && controller.OnTap(pos)) return true;

		if (cell == null)
		{
			SelectEntity(null);
			return false;
		}

		// Tapping the selected squad again offers it to its controller once more.
		Squad squad = cell.squad;
		if (squad != null && squad == _currentSelectedEntity)
		{
			if (controller != null) controller.OnHeroSelected();
		}
		else if (squad != null && !squad.isLocked && squad.IsVisibleTo(_localPlayerFaction))
		{
			SelectEntity(squad);
		}
		else if (cell.poi != null && !cell.poi.isLocked)
		{
			SelectEntity(cell.poi);
		}
		else
		{
			SelectEntity(null);
		}
		return true;
	}

	Map.Cell CellAtScreenPos(Vector2 pos)
	{
		if (Camera.main == null) return null;
		Vector3 world = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
		world.y = 5f;
		return groundMap.GetCell(world);
	}

	// Drags go to the selected squad's controller on the local turn, otherwise they pan the camera.
	public bool OnDragBegan(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		if (!enabled || isPlayingCinematic) return false;
		HeroController controller = selectedController;
		if (acceptsPlayerInput && controller != null && controller.OnDragBegan(numTouches, touchIndices, touchPositions, touchDeltas)) return true;
		return mapModeCamera.OnDragBegan(numTouches, touchIndices, touchPositions, touchDeltas);
	}

	public bool UpdateDrag(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		if (!enabled || isPlayingCinematic) return false;
		HeroController controller = selectedController;
		if (acceptsPlayerInput && controller != null && controller.UpdateDrag(numTouches, touchIndices, touchPositions, touchDeltas)) return true;
		return mapModeCamera.UpdateDrag(numTouches, touchIndices, touchPositions, touchDeltas);
	}

	public bool OnDragEnded(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		if (!enabled) return false;
		HeroController controller = selectedController;
		if (acceptsPlayerInput && controller != null && controller.OnDragEnded(numTouches, touchIndices, touchPositions, touchDeltas)) return true;
		return mapModeCamera.OnDragEnded(numTouches, touchIndices, touchPositions, touchDeltas);
	}

	public bool OnDragCanceled()
	{
		if (!enabled) return false;
		HeroController controller = selectedController;
		if (acceptsPlayerInput && controller != null && controller.OnDragCanceled()) return true;
		return mapModeCamera.OnDragCanceled();
	}
	#endregion

	#region combat
	/// <summary>
	/// Switches to combat mode for the fight; the map mode is disabled until it is over. Combat
	/// the local player did not start is resolved at once unless the player's options show it.
	/// </summary>
	public void TransitionToAttack(Squad attacker, Squad defender, Map.Cell contestedCell)
	{
		_combatAttacker = attacker;
		_combatDefender = defender;
		_combatPOI = contestedCell.poi;
		defender.turnLog = new Squad.TurnLog();	// the attacker's controller made its own

		Hashtable data = EventManager.GetInstance().tempHashtable;
		data["leftSquad"] = attacker;
		data["rightSquad"] = defender;
		SendEvent(EVENT_TYPES.COMBAT_BEGINNING, data);

		bool autoresolve = attacker.faction != _localPlayerFaction && !GameOptions.GetInstance().showEnemyInstigatedCombat;
		int player = (defender.faction == _localPlayerFaction && attacker.faction != _localPlayerFaction) ? 1 : 0;
		CombatSpell spell = (attacker.controller != null) ? attacker.controller.spellToCast : null;

		_state = STATE.COMBAT;
		enabled = false;
		mapModeCamera.camera.enabled = false;
		mapInputProxy.enabled = false;
		GameManager.GetInstance().combatMode.SetActiveRecursively(true);

		CombatManager.GetInstance().StartCombatWithSpell(attacker, defender, contestedCell, player, autoresolve, false, spell, OnCombatFinished);
	}

	void OnCombatFinished()
	{
		GameManager.GetInstance().combatMode.SetActiveRecursively(false);
		enabled = true;
		mapModeCamera.camera.enabled = true;
		mapInputProxy.enabled = true;
		if (_state == STATE.COMBAT) _state = STATE.RUNNING;

		Squad attacker = _combatAttacker, defender = _combatDefender;
		_combatAttacker = _combatDefender = null;

		Hashtable data = EventManager.GetInstance().tempHashtable;
		data["attacker"] = attacker;
		data["defender"] = defender;
		data["poi"] = _combatPOI;
		SendEvent(EVENT_TYPES.COMBAT_FINISHED, data);

		if (defender.health <= 0) defender.OnKilled(attacker);
		if (attacker.health <= 0) attacker.OnKilled(defender);
	}
	#endregion

	#region spells
	/// <summary>
	/// Casts a map spell of the selected squad, or else of the first squad that has it; only the
	/// local player's squads cast. Returns false when none of them has the spell or it is still
	/// active or recharging for that faction.
	/// </summary>
	public bool CastSpell(eSpell spellID)
	{
		Squad caster = null;
		MapSpell spellPrefab = FindMapSpell(_currentSelectedEntity as Squad, spellID);
		if (spellPrefab != null)
		{
			caster = (Squad)_currentSelectedEntity;
		}
		else
		{
			foreach (Squad squad in squads)
			{
				spellPrefab = FindMapSpell(squad, spellID);
				if (spellPrefab != null)
				{
					caster = squad;
					break;
				}
			}
		}
		if (caster == null || caster.faction.IsSpellActive(spellID)) return false;

		MapSpell spell = Instantiate(spellPrefab) as MapSpell;
		// The name identifies the cast in saves and turn replays, so it must be unique.
		spell.name = spellPrefab.name + "_" + caster.faction.factionID + "_" + _roundNumber;
		spell.PerformSpell(caster);

		Hashtable data = EventManager.GetInstance().tempHashtable;
		data["squad"] = caster;
		data["spellID"] = (int)spellID;
		data["isMapSpell"] = true;
		data["identifier"] = spell.name;
		SendEvent(EVENT_TYPES.SPELL_CAST, data);
		return true;
	}

	MapSpell FindMapSpell(Squad squad, eSpell spellID)
	{
		if (squad == null || squad.faction != _localPlayerFaction || squad.isLocked) return null;
		foreach (Spell spell in squad.availableSpells)
		{
			if (spell is MapSpell && spell.ID == spellID) return (MapSpell)spell;
		}
		return null;
	}
	#endregion

	#region queries
	public ArrayList GetSquadsInArea(Map.Cell center, int radius)
	{
		ArrayList result = new ArrayList();
		foreach (Squad squad in squads)
		{
			if (!squad.isLocked && squad.cellPosition != null && groundMap.Distance(center, squad.cellPosition) <= radius) result.Add(squad);
		}
		return result;
	}

	public ArrayList GetPOIsInArea(Map.Cell center, int radius)
	{
		ArrayList result = new ArrayList();
		foreach (POI poi in _pois)
		{
			if (!poi.isLocked && poi.cellPosition != null && groundMap.Distance(center, poi.cellPosition) <= radius) result.Add(poi);
		}
		return result;
	}

	public POI GetPOIAt(Map.Cell cell)
	{
		foreach (POI poi in _pois)
		{
			if (!poi.isLocked && poi.cellPosition != null && poi.cellPosition.x == cell.x && poi.cellPosition.y == cell.y) return poi;
		}
		return null;
	}

	/// <summary>
	/// POIs and squads whose combat support reaches the given cell.
	/// </summary>
	public ArrayList GetPOIsInSupportRangeOf(Map.Cell cell)
	{
		ArrayList result = new ArrayList();
		ArrayList entities = new ArrayList(_pois);
		entities.AddRange(squads);
		foreach (MapEntity entity in entities)
		{
			if (entity.isLocked || entity.cellPosition == null || entity.combatSupport == null) continue;
			if (groundMap.Distance(cell, entity.cellPosition) <= entity.combatSupport.range) result.Add(entity);
		}
		return result;
	}
	#endregion

	#region camera and cinematics
	public void TrackEntity(MapEntity entity)
	{
		mapModeCamera.TrackEntity(entity);
	}

	public void TrackEntity(MapEntity entity, int id, float pauseTime, bool stopWhenReachedTarget)
	{
		mapModeCamera.TrackEntity(entity, id, pauseTime, stopWhenReachedTarget);
	}

	public void StopTracking()
	{
		mapModeCamera.StopTracking();
	}

	public void StopTracking(MapEntity entity)
	{
		mapModeCamera.StopTracking(entity);
	}

	/// <summary>
	/// Cinematics nest; while any plays, the AI waits, map input is ignored and the context button
	/// is hidden.
	/// </summary>
	public void OnCinematicStarted()
	{
		if (_cinematicCount++ == 0) rotaryActionsProxy.HideMoveContext();
	}

	public void OnCinematicEnded()
	{
		if (_cinematicCount == 0) return;
		if (--_cinematicCount == 0) rotaryActionsProxy.UnhideMoveContext();
	}
	#endregion

	#region partial game state
	enum PGS_MEMBERS
	{
		activeFaction,
		roundNumber,
		turnStarted,
		COUNT
	}

	public bool SetValue(int key, string value)
	{
		switch ((PGS_MEMBERS)key)
		{
		case PGS_MEMBERS.activeFaction:
			_activeFactionIndex = GameStateManager.ParseInt(value);
			return true;
		case PGS_MEMBERS.roundNumber:
			_roundNumber = GameStateManager.ParseInt(value);
			return true;
		case PGS_MEMBERS.turnStarted:
			_turnStarted = GameStateManager.ParseBool(value);
			return true;
		}
		return false;
	}

	public string GetValue(int key)
	{
		switch ((PGS_MEMBERS)key)
		{
		case PGS_MEMBERS.activeFaction: return _activeFactionIndex.ToString();
		case PGS_MEMBERS.roundNumber: return _roundNumber.ToString();
		case PGS_MEMBERS.turnStarted: return _turnStarted.ToString();
		}
		return string.Empty;
	}

	public int GetKeyCount()
	{
		return (int)PGS_MEMBERS.COUNT;
	}

	public string GetName()
	{
		return "MapModeManager";
	}

	public void OnPGSKilled(string name)
	{
	}

	public void BeforeGamestateLoaded()
	{
		GameStateManager.GetInstance().AddPartialGameState(this);
	}

	public void AfterGamestateLoaded()
	{
	}
	#endregion
}
