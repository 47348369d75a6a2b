/*
 * Drives a locally controlled hero through a tap-driven turn: selecting the hero starts a path,
 * taps on cells extend, trim or reroute it, and a double tap on the last cell or the menu button
 * starts the move. After the move finishes, the controller enters action selection, where taps
 * pick a target entity and a double tap or the menu button performs the action. The STATE field
 * decides how OnTap and OnMenuAction read each input, and ChangeState performs the cleanup and
 * setup for each state. _drawnPath, _lastCell and _actionEntity are shared across these methods,
 * and a pulsing crosshair sprite marks the chosen target.
 */
using UnityEngine;
using System.Collections;

public class LocalHeroController : HeroController, IMenuHandler
{
	/// <summary>
	/// Maximum seconds between two taps on the same cell for the second tap to count toward a
	/// double tap.
	/// </summary>
	const float _tapTimeThreshold = 0.25f;
	Map.Cell _lastCell = null;
	MapEntity _actionEntity = null;
	/// <summary>
	/// Count of consecutive quick taps on _lastCell; a value above 1 means a double tap.
	/// </summary>
	int _doubleTapTest = 0;
	float _lastTapTime = 0f;
	STATE _state = STATE.IDLE;
	int _numTargets = 0;

	Sprite _crosshair = null;
	float _crosshairPulse = 0f;
	/// <summary>
	/// Static, so every instance of this controller reuses the same anchor object for the crosshair
	/// sprite.
	/// </summary>
	static GameObject _crosshairClient = null;

	Map.Path _drawnPath = new Map.Path();
	/// <summary>
	/// Filled in by GetContextString whenever the context menu is rebuilt, so it holds the sound
	/// for the menu that is currently shown.
	/// </summary>
	string _contextSoundToPlay = string.Empty;

	/// <summary>
	/// The menu button confirms the current step: a path being drawn becomes a move, and a chosen
	/// target gets its action. The sound is played after the state change.
	/// </summary>
	void IMenuHandler.OnMenuAction(int actionID)
	{
		HideCrosshair();

		switch (_state)
		{
		case STATE.DRAWING_PATH:
			ChangeState(STATE.MOVING);
			break;
		case STATE.SELECT_ACTION:
			DoAction(_actionEntity);
			break;
		}
		
		if (_contextSoundToPlay != string.Empty)
		{
			AudioMgr.GetInstance().PlayClip(_contextSoundToPlay);
		}

	}
	
	#region private enums
	
	enum STATE
	{
		IDLE,
		DRAWING_PATH,
		MOVING,
		SELECT_ACTION,
		PERFORM_ACTION
	}
	
	#endregion
	
	#region properties
	protected override CONTROLLER_TYPE controllerType
	{
		get { return CONTROLLER_TYPE.LOCAL; }
	}
	
	#endregion

	#region monobehaviors
	
	protected override void Awake()
	{
		base.Awake();
		_drawnPath.cells = new ArrayList();
	}
	
	protected override void Start()
	{
		base.Start ();
		_mapModeManager = MapModeManager.GetInstance();
	}
	
	#endregion
	
	#region HeroController

	/// <summary>
	/// The locked flag is not read; each listed state drops its map effects, and action selection
	/// restores the range highlight and removes the crosshair.
	/// </summary>
	public override void OnLockedSet(bool locked)
	{
		switch (_state)
		{
		case STATE.DRAWING_PATH:
			_map.DeactivateAllEffects();
			break;
		case STATE.MOVING:
			_map.DeactivateAllEffects();
			break;
		case STATE.SELECT_ACTION:
			_map.DeactivateAllEffects();
			HighlightRange(hero.cellPosition);
			HideCrosshair();
			break;
		}
	}

	protected override void OnFinished()
	{
		base.OnFinished();
		if (_actionEntity != null) _actionEntity.SetSelected(false);
		_map.DeactivateEffects(Map.EFFECTS.HIGHLIGHT_ENTITY);
		ChangeState(STATE.IDLE);
	}
	
	protected override void OnFinishedMove()
	{
		base.OnFinishedMove();
		ChangeState(STATE.SELECT_ACTION);
	}
	
	public override void StopExecution()
	{
		base.StopExecution();
		ChangeState(STATE.IDLE);
	}
	
	public override void OnTurnEnded()
	{
		base.OnTurnEnded();
		ChangeState(STATE.IDLE);
	}
	
	public override void OnHeroSelected()
	{
		// Heroes of other factions ignore selection.
		if (hero.faction != _mapModeManager.localPlayerFaction)
		{
			return;
		}

		switch(_state)
		{
		case STATE.IDLE:
			TryStartPath(hero.cellPosition);
			break;
		case STATE.SELECT_ACTION:
			break;
		}
	}
	
	public override void OnHeroDeselected()
	{
		// Deselecting while choosing an action counts as holding: the hero's turn is spent.
		if (_state == STATE.SELECT_ACTION)
		{
			OnFinished();
			hero.usedTurn = true;
		}
		
		ChangeState(STATE.IDLE);
		base.OnHeroDeselected();
	}
	
	/// <summary>
	/// Returns false while any squad of the hero's faction is still executing, when the turn is
	/// used, or when the cell is not the hero's own cell.
	/// </summary>
	public bool TryStartPath(Map.Cell cell)
	{
		foreach (Squad squad in hero.faction.squads)
		{
			if (squad.controller.isExecuting)
			{
				return false;
			}
		}
		
		if (!hero.usedTurn && cell.Equals(hero.cellPosition))
		{
			// ChangeState clears the path, so the start cell must be added after this call.
			ChangeState(STATE.DRAWING_PATH);
			_drawnPath.cells.Add(cell);
			_map.ActivateEffect(cell, 
			                    Map.EFFECTS.HIGHLIGHT,
			                    hero);
			_lastCell = cell;
			_doubleTapTest = 0;
			_lastTapTime = 0f;
			ShowContextMenu(cell);
			return true;
		}
		
		return false;
	}
	
	public override bool OnTap(Vector2 screenPos)
	{
		if (hero.faction != _mapModeManager.localPlayerFaction)
		{
			return false;
		}
		
		Vector3 worldPos = GetWorldPosition(screenPos);
		Map.Cell cell = _map.GetCell(worldPos);
		// A tap outside the map is still consumed whenever the controller is busy.
		if (cell == null) return _state != STATE.IDLE;
				
		// testing for the double-tap
		if (cell.Equals(_lastCell))
		{
			// Example: taps on cell A at 1.00s and 1.20s give a count of 2 (0.20 < 0.25). A third
			// tap at 1.50s resets the count to 1, because _lastTapTime advances on every tap.
			if (_doubleTapTest > 0 && Time.time - _lastTapTime < _tapTimeThreshold)
			{
				_doubleTapTest++;
			}
			else
			{
				_doubleTapTest = 1;
			}
		}
		else
		{
			_doubleTapTest = 1;
		}
		_lastTapTime = Time.time;
		
		switch(_state)
		{
		case STATE.DRAWING_PATH:
			// A double tap on the path's end commits the move; any other tap reshapes the path
			// through TryAddCell.
			if (_doubleTapTest > 1 && _drawnPath.cells.Count > 0 && cell.Equals(_lastCell))
			{
				ChangeState(STATE.MOVING);
				return true;
			}
			else if (TryAddCell(screenPos))
			{
				AudioMgr.GetInstance().PlayClip("CELL_SELECT");
				return true;
			}
			else
			{
				// The tap could not be used, so the path is dropped and the method returns false
				// below.
				ChangeState(STATE.IDLE);
			}
			break;
				
		case STATE.SELECT_ACTION:
			// Reset on every tap; it is only recounted when the tap clears the target.
			_numTargets = 0;

			if (_doubleTapTest > 1 && _actionEntity != null)
			{
				ChangeState(STATE.PERFORM_ACTION);
				return true;
			}
			
			HideCrosshair();
			
			MapEntity prevActionEntity = _actionEntity;
			_actionEntity = TestActionTarget(cell);

			// Work is done only when the target changes. Tapping the same target again, or empty
			// ground again, just records the cell.
			if (prevActionEntity != _actionEntity)
			{
				if (prevActionEntity != null) prevActionEntity.SetSelected(false);
				
				if (_actionEntity != null)
				{
					_actionEntity.SetSelected(true);
					ShowContextMenu(_actionEntity.cellPosition);
					ShowCrosshair();
					hero.map.DeactivateAllEffects();
					HighlightRange(hero.cellPosition);
				}
				else
				{
					// No valid target was tapped, so enemies in range are highlighted again and
					// the menu falls back to the hero's own cell.
					_numTargets = hero.map.HighlightTargets(hero.cellPosition, hero.squadProperties.minAttackRange,
					                                        hero.squadProperties.maxAttackRange, hero);
					ShowContextMenu(hero.cellPosition);
				}
				
				_lastCell = cell;
				return true;
			}
			
			_lastCell = cell;
			break;
		}
		
		return _state != STATE.IDLE;
	}
	
	void ShowCrosshair()
	{
		// Without a target there is nothing to mark. An existing crosshair is removed first so its
		// tint gets restored.
		if (_actionEntity == null) return;
		
		if (_crosshair != null)
		{
			HideCrosshair();
		}
				
		if (_crosshairClient == null)
		{
			_crosshairClient = new GameObject("CrosshairClient");
		}
		
		_crosshairClient.transform.position = hero.map.GetWorld(_actionEntity.cellPosition);
		_crosshairPulse = 0f;
		
		Rect rect = hero.map.GetEffectTextureCoords(_actionEntity.cellPosition, Map.EFFECTS.HIGHLIGHT_ENTITY, hero);
		// Pixels per world unit for an orthographic camera. For example, a 768-pixel screen with
		// an orthographic size of 6 gives 64, so a 128-pixel effect rect becomes 2 world units.
		float factor = Screen.height / (2.0f * Camera.main.orthographicSize);
		Vector2 size = Platform.GetInstance().RelativeScreenPos(new Vector2(rect.width / factor, rect.height / factor));
		_crosshair = MapModeManager.GetInstance().spriteManager.AddSprite(_crosshairClient,
		                                                     size.x, size.y,
		                                                     (int)rect.x, (int)rect.yMax,
		                                                     (int)rect.width, (int)rect.height, false);
		// Rows with a smaller y get a larger layer; with a map height of 10 and y of 3 the layer
		// is 78.
		_crosshair.SetDrawLayer(8 + 10 * (hero.map.height - _actionEntity.cellPosition.y));

		// Hostile targets are tinted red and friendly ones blue. Travel POIs are always blue.
		// HideCrosshair undoes the tint through RestorePrevTint.
		if (_actionEntity is Squad)
		{
			Squad squad = _actionEntity as Squad;
			if (squad.faction != hero.faction)
			{
				squad.SetIconTint(Color.red, false);
			}
			else
			{
				squad.SetIconTint(new Color(0.25f, 0.25f, 1.0f), false);
			}
		}
		else if (_actionEntity is POI)
		{
			POI poi = _actionEntity as POI;
			if (poi.captor != hero.faction && poi.poiType != POI.POI_TYPE.TRAVEL)
			{
				poi.SetIconTint(Color.red, false);
			}
			else
			{
				poi.SetIconTint(new Color(0.25f, 0.25f, 1.0f), false);
			}
		}
	}
	
	void UpdateCrosshair()
	{
		if (_crosshair == null) return;
		
		// If the target becomes locked while marked, the selection is dropped and action selection
		// restarts from scratch.
		if (_actionEntity.isLocked)
		{
			HideCrosshair();
			if (_actionEntity != null) _actionEntity.SetSelected(false);
			ChangeState(STATE.SELECT_ACTION);
			return;
		}

		// The scale ranges from 0.25 to 0.5. The phase grows 2 radians per second, and since |sin|
		// repeats every π, one pulse lasts about 1.57 seconds.
		float val = ((Mathf.Abs(Mathf.Sin(_crosshairPulse))) * 0.25f) + 0.25f;
		_crosshairPulse += Time.deltaTime * 2f;

		_crosshair.SetSizeXZ(val, val);
		_crosshair.Transform();
	}

	void HideCrosshair()
	{
		if (_crosshair == null) return;
		
		MapModeManager.GetInstance().spriteManager.RemoveSprite(_crosshair);
		_crosshair = null;
		
		if (_actionEntity != null) _actionEntity.RestorePrevTint();
	}

	protected override void PausableUpdate()
	{
		base.PausableUpdate();
		UpdateCrosshair();
	}
	
	bool TryAddCell(Vector2 screenPos)
	{
		Vector3 worldPos = GetWorldPosition(screenPos);
		Map.Cell cell = _map.GetCell(worldPos);
		if (cell == null) return false;

		return TryAddCell(cell);
	}
	
	bool TryAddCell(Map.Cell cell)
	{
		return TryAddCell(cell, true);
	}
	
	/// <summary>
	/// Any previous attack-range highlight is cleared first; a null cell only clears it.
	/// </summary>
	void HighlightRange(Map.Cell cell)
	{
		_map.DeactivateEffects(Map.EFFECTS.HIGHLIGHT_ATTACK_RANGE);
		if (cell != null)
		{
			_map.HighlightAttackRange(cell, hero.squadProperties.maxAttackRange,
			                          hero.squadProperties.minAttackRange, hero);
		}
	}

	/// <summary>
	/// Requires a path started by TryStartPath. The cell is handled in one of three ways: a cell
	/// already on the path trims the path back to it, a cell not next to the current end replaces
	/// the path with a searched best path, and a neighbouring cell is appended.
	/// </summary>
	bool TryAddCell(Map.Cell cell, bool testValid)
	{
		if (_drawnPath.cells.Count == 0)
		{
			Debug.LogWarning("Cannot add cell - path has not been initialized");
			return false;
		}
		
		// Tapping the current end again changes nothing but the range highlight, and counts as
		// success.
		if (cell.Equals(_lastCell))
		{
			HighlightRange(_drawnPath.to);
			return true;
		}

		bool foundPath = false;
		if (_drawnPath.cells.Contains(cell))
		{
			foundPath = TruncatePath(cell);
		}
		else if (!_map.GetNeighbors(_lastCell).Contains(cell))
		{
			// The search always runs from the hero's cell, so a non-adjacent tap rebuilds the
			// whole path rather than extending it.
			foundPath = SetPath(hero.map.FindBestPath(hero.cellPosition, cell,
			                                          Heuristic,
			                                          CanPassThrough,
			                                          CanLandOn,
			                                          hero.effectiveMoveRange,
			                                          hero.faction, false), cell);
		}
		else
		{
			foundPath = AddSingleCell(cell);
		}

		// safely handle errors
		if (!IsPathGood(_drawnPath) || !foundPath)
		{
			// ChangeState(IDLE) deselects entities by walking _drawnPath.cells, so the path must
			// be cleared only after that call.
			_lastCell = cell;
			ChangeState(STATE.IDLE);
			_drawnPath.cells.Clear();
			return false;
		}

		HighlightRange(_drawnPath.to);
		return foundPath;
	}

	bool SetPath(Map.Path testPath, Map.Cell cell)
	{
		// The move budget is effectiveMoveRange plus the cost of the hero's own cell, matching the
		// check in AddSingleCell.
		if (testPath == null ||
		    testPath.cost > hero.effectiveMoveRange + hero.cellPosition.cost)
		{
			return false;
		}
		
		_map.DeactivateEffects(Map.EFFECTS.HIGHLIGHT);
		// Index 0 is the hero's cell and is skipped, so the hero is never deselected.
		for (int i=_drawnPath.cells.Count-1; i>0; --i)
		{
			MapEntity entity = ((Map.Cell)_drawnPath.cells[i]).poi;
			if (entity != null) entity.SetSelected(false);
			entity = ((Map.Cell)_drawnPath.cells[i]).squad;
			if (entity != null && entity != hero) entity.SetSelected(false);
		}
		_drawnPath.cells.Clear();
		
		// Re-seeds the path with the hero's cell, so the copy below starts at index 1.
		bool success = TryStartPath(hero.cellPosition);
		if (success)
		{
			for (int i=1; i<testPath.cells.Count && success; ++i)
			{
				success =	success && AddSingleCell((Map.Cell)testPath.cells[i]);
			}
		}
		
		if (_drawnPath.cells[_drawnPath.cells.Count-1] != cell)
		{
			success = success && AddSingleCell(cell);
		}
		
		// The searched path may pass through cells, but its final cell must also allow stopping
		// there.
		success = success && CanLandOn((Map.Cell)testPath.cells[testPath.cells.Count-1], true);
		return success;
	}

	bool AddSingleCell(Map.Cell cell)
	{
		// Example: a move range of 5 and a start-cell cost of 1 give a budget of 6. A path cost of
		// 4 plus a cell cost of 2 still fits, while a cell cost of 3 does not.
		if (!cell.isPassible || 
		    !CanPassThrough(cell, true) || 
		    _drawnPath.cost + cell.cost > 
		    	hero.effectiveMoveRange + hero.cellPosition.cost)
		{
			return false;
		}
		
		// Only visible enemy squads are marked; any POI on the cell is marked.
		if (cell.squad != null && cell.squad.IsVisibleTo(hero.faction) && cell.squad.faction != hero.faction) cell.squad.SetSelected(true);
		if (cell.poi != null) cell.poi.SetSelected(true);
		_drawnPath.cells.Add(cell);
		ShowContextMenu(cell);

		// Shows where the hero could still go from the new end with the budget that remains.
		StartCoroutine(hero.map.HighlightInRange(cell,
		                                         hero.effectiveMoveRange - _drawnPath.cost + hero.cellPosition.cost,
			                                     hero, CanPassThrough, CanLandOn));
		
		_map.ActivateEffect(cell,Map.EFFECTS.HIGHLIGHT,hero);
		_lastCell = cell;

		return true;
	}

	bool TruncatePath(Map.Cell cell)
	{
		if (_drawnPath.cells.Contains(cell))
		{
			// Walks backward, removing cells until the tapped cell is the end. Index 0 is never
			// removed.
			for (int i = _drawnPath.cells.Count-1; i > 0 && !((Map.Cell)_drawnPath.cells[i]).Equals(cell); --i)
			{
				_map.DeactivateEffect((Map.Cell)_drawnPath.cells[i], Map.EFFECTS.HIGHLIGHT);
				MapEntity entity = ((Map.Cell)_drawnPath.cells[i]).poi;
				if (entity != null) entity.SetSelected(false);
				entity = ((Map.Cell)_drawnPath.cells[i]).squad;
				if (entity != null && entity != hero) entity.SetSelected(false);
				_drawnPath.cells.RemoveAt(i);
			}
			
			_lastCell = cell;
			ShowContextMenu(cell);
			StartCoroutine(hero.map.HighlightInRange(cell,
			                                         hero.effectiveMoveRange - _drawnPath.cost + hero.cellPosition.cost,
			                                         hero, CanPassThrough, CanLandOn));
			return true;
		}
		return false;
	}
	
	MapEntity TestActionTarget(Vector2 screenPos)
	{
		Vector3 worldPos = GetWorldPosition(screenPos);
		Map.Cell cell = _map.GetCell(worldPos);
		if (cell == null) return null;
		return TestActionTarget(cell);
	}
	
	/// <summary>
	/// A valid target is any cell other than the hero's own, within the attack range for the entity
	/// on it, whose action is neither NONE nor MOVE. When a cell holds both a POI and a squad, the
	/// POI is returned.
	/// </summary>
	MapEntity TestActionTarget(Map.Cell cell)
	{
		if (!cell.Equals(hero.cellPosition))
		{
			int distance = hero.map.Distance(cell, hero.cellPosition);
			if (distance >= hero.squadProperties.GetMinAttackRange(cell.entity) && 
			    distance <= hero.squadProperties.GetMaxAttackRange(cell.entity))
			{
				TargettingInfo.ACTION_TYPE action = hero.targettingInfo.GetActionForTarget(hero, cell, true);
				if (action != TargettingInfo.ACTION_TYPE.NONE && action != TargettingInfo.ACTION_TYPE.MOVE)
				{
					if (cell.poi != null) return cell.poi;
					if (cell.squad != null) return cell.squad;
				}
			}
		}
		return null;
	}
		
	/// <summary>
	/// Returns Vector3.zero when there is no main camera. The y value is always overwritten with 5,
	/// so only x and z come from the screen point.
	/// </summary>
	Vector3 GetWorldPosition(Vector2 screenPos)
	{
		if (Camera.main == null) return Vector3.zero;
		Vector3 ret = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0));
		ret.y = 5f;
		return ret;
	}
	
	Vector2 GetScreenPosition(Vector3 worldPos)
	{
		return Camera.main.WorldToScreenPoint(worldPos);
	}

	/// <summary>
	/// Runs the exit and entry work for a state. The crosshair is always removed first, and MOVING
	/// and PERFORM_ACTION can fall back through a recursive call.
	/// </summary>
	void ChangeState(STATE newState)
	{
		HideCrosshair();
		
		STATE prevState = _state;
		_state = newState;

		switch (newState)
		{
		case STATE.IDLE:
			// Path entities are unmarked only when leaving path drawing; other states manage their
			// own selection.
			if (_drawnPath != null && prevState == STATE.DRAWING_PATH)
			{
				foreach (Map.Cell cell in _drawnPath.cells)
				{
					if (cell.poi != null) cell.poi.SetSelected(false);
					if (cell.squad != null && cell.squad != hero) cell.squad.SetSelected(false);
				}
			}
			if (prevState != STATE.IDLE)
			{
				_map.DeactivateAllEffects();
			}

			_actionCell = null;
			_actionEntity = null;
			HideContextMenu();
			break;
			
		case STATE.DRAWING_PATH:
			_drawnPath.cells.Clear();
			break;
			
		case STATE.MOVING:
			// When ProcessPath rejects the path, the controller returns to IDLE instead of moving.
			Map.Path processedPath = ProcessPath(_drawnPath);
			if (processedPath == null)
			{
				ChangeState(STATE.IDLE);
			}
			else
			{
				Move(processedPath);
			}
			break;
			
		case STATE.SELECT_ACTION:
			// Entering action selection clears tap history so a tap left over from path drawing
			// cannot count toward a double tap.
			_doubleTapTest = 0;
			_lastTapTime = 0f;
			_lastCell = null;
			_actionEntity = null;
			_numTargets = hero.map.HighlightTargets(hero.cellPosition, hero.squadProperties.minAttackRange,
			                                        hero.squadProperties.maxAttackRange, hero);
			ShowContextMenu(hero.cellPosition);
			HighlightRange(hero.cellPosition);
			break;
			
		case STATE.PERFORM_ACTION:
			// Performing needs a target; otherwise selection starts again.
			if (_actionEntity == null)
			{
				ChangeState(STATE.SELECT_ACTION);
			}
			else
			{
				DoAction(_actionEntity);
			}
			break;
		}
		
	}
	
	/// <summary>
	/// Besides returning the label, this resets and possibly sets _contextSoundToPlay, which
	/// OnMenuAction plays later.
	/// </summary>
	string GetContextString(TargettingInfo.ACTION_TYPE action, Map.Cell cell, int distance)
	{
		_contextSoundToPlay = string.Empty;
		
		switch(action)
		{
		case TargettingInfo.ACTION_TYPE.ATTACK:
			return StringTable.GetString("ATTACK_COMMAND");
		case TargettingInfo.ACTION_TYPE.CAPTURE:
			// A capture from more than one cell away is labelled as an attack.
			if (distance > 1) return StringTable.GetString("ATTACK_COMMAND");
			_contextSoundToPlay = "BUTTON_CAPTURE";
			return StringTable.GetString(cell.poi.captureStringTableKey);
		case TargettingInfo.ACTION_TYPE.HEAL:
			return StringTable.GetString("HEAL_COMMAND");
		case TargettingInfo.ACTION_TYPE.MOVE:
			_contextSoundToPlay = "BUTTON_MOVE";
			return StringTable.GetString("MOVE_COMMAND");
		case TargettingInfo.ACTION_TYPE.USE:
			return StringTable.GetString(cell.poi.useEffectStringTableKey);
		case TargettingInfo.ACTION_TYPE.NONE:
			// NONE means holding: holding an attack during action selection, or holding a move on
			// the hero's own cell; any other case falls through to "UNKNOWN_ACTION".
			if (_state == STATE.SELECT_ACTION)
			{
				_contextSoundToPlay = "BUTTON_HOLD_ACTION";
				return StringTable.GetString("HOLD_ATTACK_COMMAND");
			}
			else if (cell.Equals(hero.cellPosition))
			{
				return StringTable.GetString("HOLD_MOVE_COMMAND");
			}
			break;
		}

		return "UNKNOWN_ACTION";
	}
	
	void ShowContextMenu(Map.Cell cell)
	{
		if (cell.Equals(hero.cellPosition))
		{
			HeroSelectContextUI.ContextButtonState state = 
				HeroSelectContextUI.ContextButtonState.NORMAL;			
			// The hold button pulses only when there is nothing at all to target.
			if (_state == STATE.SELECT_ACTION && _actionEntity == null && _numTargets == 0) 
				state = HeroSelectContextUI.ContextButtonState.PULSING;
			
			_mapModeManager.rotaryActionsProxy.SetMoveContext(this, 
			                                                  GetContextString(TargettingInfo.ACTION_TYPE.NONE,cell, 0), 
			                                                  state);
		}
		else if (_state == STATE.DRAWING_PATH)
		{
			_mapModeManager.rotaryActionsProxy.SetMoveContext(this, 
			                                                  GetContextString(TargettingInfo.ACTION_TYPE.MOVE, cell, 0));
		}
		else
		{
			// Outside path drawing, the label follows the action the targeting rules allow on that
			// cell; with no action the menu is hidden.
			TargettingInfo.ACTION_TYPE action = hero.targettingInfo.GetActionForTarget(hero, cell, true);
			if (action != TargettingInfo.ACTION_TYPE.NONE)
			{
				_mapModeManager.rotaryActionsProxy.SetMoveContext(this,
				                                                  GetContextString(action, cell, 
				                                                  hero.map.Distance(hero.cellPosition, cell)));
			}
			else
			{
				HideContextMenu();
			}
		}
	}
	
	void HideContextMenu()
	{
		_mapModeManager.rotaryActionsProxy.ClearMoveContext();
	}
	#endregion
}
