using UnityEngine;

/// <summary>
/// Replays a squad's death: unlocked during playback and locked again when done.
/// </summary>
public class TurnActionDie : TurnAction
{
	private Squad _squad = null;
	private float _elapsedTime = 0.0f;

	// constructor
	public TurnActionDie ()
	{
	}
	
	// constructor
	public TurnActionDie (Squad squad)
	{
		_squad = squad;
	}
	
	// ACTION_TYPE ///
	////////////////////////////////////////////////////////////
	public override ACTION_TYPE actionType
	{
		get
		{
			return ACTION_TYPE.DIE;
		}
	}
	
	/// SERIALIZATION
	/// /////////////////////////////////////////////////////////////

	// Deserialize a string into an action
	public override void Deserialize(string str)
	{
		_squad = GameStateManager.GetInstance().FindPartialGameState (str) as Squad;
	}

	
	// Serialize Turn Action into a string
	public override string Serialize ()
	{
		if (_squad != null)
		{
			return (_squad.GetName());
		}
		
		return (string.Empty);
	}	

	/// PLAY
	/// //////////////////////////////////////////////////////////////
	// Find out the preconditions for this action.
	// example: for a move action this would be the starting cell.
	public override void LoadPreConditions ()
	{
		// Defender squads keep their lock state during the replay.
		if (_squad != null && _squad.isDefender == false)
		{
			_squad.isLocked = false;
		}
		_elapsedTime = 0.0f;
	}

	// Replay a single frame of the action.
	// Return TRUE if you are done replaying this action, FALSE otherwise.
	public override bool PlayOneFrame ()
	{
		_elapsedTime += Time.deltaTime;
		// The death holds for just over one second.
		return _elapsedTime > 1.0f;
	}

	// Find out the postconditions for this action.
	// example: for a move action this would be the end cell.
	public override void LoadPostConditions ()
	{
		if (_squad != null)
		{
			_squad.isLocked = true;
			
			MapModeManager parent = MapModeManager.GetInstance();
			// Forest visibility is recomputed for the cell the squad died on; this assumes the
			// squad still has a cell.
			parent.forestManager.DetermineVisibility(_squad.cellPosition.forest);
			
			_squad.RedoInvisibility();
		}
	}

	// who are we tracking?
	public override MapEntity GetTrackingTarget ()
	{
		return _squad;
	}
}
