using UnityEngine;

/// <summary>
/// Replays a squad appearing on the map: the old cell, faction, lock and turn state are restored,
/// then the new ones applied.
/// </summary>
public class TurnActionSpawn : TurnAction
{
	private Squad _squad = null;
	private float _timeSpent = 0.0f;
	private Faction _oldFaction = null;
	private bool _wasLocked = false;
	private Map.Cell _oldCellPosition;
	private Map.Cell _newCellPosition;
	private bool _usedTurn = false;
	private Faction _newFaction;

	// constructor
	public TurnActionSpawn ()
	{
	}

	// constructor
	public TurnActionSpawn (Squad squad, Faction oldFaction, bool wasLocked, Map.Cell oldCellPosition, Map.Cell newCellPosition)
	{
		_squad = squad;
		_oldFaction = oldFaction;
		_wasLocked = wasLocked;
		_oldCellPosition = oldCellPosition;
		_newCellPosition = newCellPosition;
	}

	// ACTION_TYPE ///
	////////////////////////////////////////////////////////////
	public override ACTION_TYPE actionType
	{
		get
		{
			return ACTION_TYPE.SPAWN;
		}
	}

	/// SERIALIZATION
	/// /////////////////////////////////////////////////////////////

	// Deserialize a string into an action
	public override void Deserialize (string str)
	{
		string[] sections = str.Split (';');
		// Sections 3 and 4 are indexed below, so this check alone does not guard a string of three
		// or four sections.
		if (sections.Length < 3)
		{
			return;
		}

		_squad = GameStateManager.GetInstance().FindPartialGameState (sections[0]) as Squad;
		_oldFaction = GameStateManager.GetInstance().FindPartialGameState (sections[1]) as Faction;
		_wasLocked = GameStateManager.ParseBool (sections[2]);
		if (_squad != null)
		{
			Vector2 temp;
			// An empty old-cell slot means the squad had no cell before spawning.
			if (sections[3] != string.Empty)
			{
				temp = GameStateManager.ParseVector2 (sections[3]);
				_oldCellPosition = _squad.map.GetCell ((int)temp.x, (int)temp.y);
			}
			temp = GameStateManager.ParseVector2 (sections[4]);
			_newCellPosition = _squad.map.GetCell ((int)temp.x, (int)temp.y);
		}
	}

	// Serialize Turn Action into a string
	public override string Serialize ()
	{
		string retString = string.Empty;
		if (_squad != null)
		{
			retString += _squad.GetName();
		}
		retString += ";";
		if (_oldFaction != null)
		{
			retString += _oldFaction.GetName();
		}
		retString += ";" + _wasLocked.ToString();
		retString += ";";
		if (_oldCellPosition != null)
		{
			retString += _oldCellPosition.ToVector2().ToString();
		}
		// The new cell is required; a null value throws here.
		retString += ";" + _newCellPosition.ToVector2().ToString();
		
		return (retString);
	}

	/// PLAY
	/// //////////////////////////////////////////////////////////////
	// Find out the preconditions for this action.
	// example: for a move action this would be the starting cell.
	public override void LoadPreConditions ()
	{
		if (_squad != null)
		{
			// The new faction and used-turn flag are saved here and read back in
			// LoadPostConditions, so LoadPostConditions must run after this.
			_squad.cellPosition = _oldCellPosition;
			_squad.isLocked = _wasLocked;
			_newFaction = _squad.faction;
			_squad.faction = _oldFaction;
			_usedTurn = _squad.usedTurn;
			// The used-turn flag is cleared while the squad is shown in its old state and restored
			// in LoadPostConditions.
			_squad.usedTurn = false;	
			_squad.UpdateLocalFaction();
			_squad.RedoInvisibility();
		}
	}

	// Start the playback of this action.
	public override void OnPlayStart ()
	{
		_timeSpent = 0.0f;
		// The spawn is applied right at play start; the frames afterward only hold for 0.75
		// seconds.
		LoadPostConditions ();
	}

	// Replay a single frame of the action.
	// Return TRUE if you are done replaying this action, FALSE otherwise.
	public override bool PlayOneFrame ()
	{
		_timeSpent += Time.deltaTime;
		if (_timeSpent > 0.75f)
		{
			return true;
		}

		return false;
	}

	// Find out the postconditions for this action.
	// example: for a move action this would be the end cell.
	public override void LoadPostConditions ()
	{
		if (_squad != null)
		{
			_squad.isLocked = false;
			_squad.usedTurn = _usedTurn;
			_squad.faction = _newFaction;
			_squad.cellPosition = _newCellPosition;

			MapModeManager parent = MapModeManager.GetInstance();
			parent.forestManager.DetermineVisibility(_squad.cellPosition.forest);

			_squad.UpdateLocalFaction();
			_squad.RedoInvisibility ();
		}
	}

	// who are we tracking?
	public override MapEntity GetTrackingTarget ()
	{
		return _squad;
	}
}
