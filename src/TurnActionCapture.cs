using UnityEngine;

/// <summary>
/// Replays a site changing hands, showing the previous owner first and then the new captor.
/// </summary>
public class TurnActionCapture : TurnAction
{
	private Faction _faction = null;
	private Squad _squad = null;
	private POI _poi = null;
	private Faction _prevFaction = null;
	private float _timePlaying = 0;

	// constructor
	public TurnActionCapture ()
	{
	}

	// constructor
	public TurnActionCapture (Faction faction, Squad squad, POI poi, Faction prevFaction)
	{
		_faction = faction;
		_squad = squad;
		_poi = poi;
		_prevFaction = prevFaction;
	}

	// ACTION_TYPE ///
	////////////////////////////////////////////////////////////
	public override ACTION_TYPE actionType
	{
		get
		{
			return ACTION_TYPE.CAPTURE;
		}
	}

	/// SERIALIZATION
	/// /////////////////////////////////////////////////////////////

	// Deserialize a string into an action
	public override void Deserialize (string str)
	{
		string[] sections = str.Split (';');
		// An empty faction slot looks up an empty name; the result is treated as no faction.
		if (sections.Length < 4)
		{
			return;
		}

		_faction = GameStateManager.GetInstance().FindPartialGameState (sections[0]) as Faction;
		_squad = GameStateManager.GetInstance().FindPartialGameState (sections[1]) as Squad;
		_poi = GameStateManager.GetInstance().FindPartialGameState (sections[2]) as POI;
		_prevFaction = GameStateManager.GetInstance().FindPartialGameState (sections[3]) as Faction;
	}

	// Serialize Turn Action into a string
	public override string Serialize ()
	{
		if (_squad == null || _poi == null)
		{
			return (string.Empty);
		}

		string retString = string.Empty;
		if (_faction != null)
		{
			retString += _faction.GetName();
		}
		// Separators are written even for null factions so the field positions stay fixed at four.
		retString += ";";
		retString += _squad.GetName() + ";" + _poi.GetName() + ";";
		if (_prevFaction != null)
		{
			retString += _prevFaction.GetName();
		}

		return (retString);
	}

	/// PLAY
	/// //////////////////////////////////////////////////////////////
	// Find out the preconditions for this action.
	// example: for a move action this would be the starting cell.
	public override void LoadPreConditions ()
	{
		if (_squad == null || _poi == null)
		{
			return;
		}

		// Set the POI captor to the old faction's value
		_poi.captor = _prevFaction;
		_poi.UpdateLocalFaction();
		_poi.UpdateSprites();
	}

	// Start the playback of this action.
	public override void OnPlayStart ()
	{
		if (_poi == null)
		{
			return;
		}

		// Play what the attacker is sending
		if (_squad != null)
		{
			// The faction is read with no null check, unlike the color lookup below.
			_squad.PlayAttackEffect( null, _squad.faction.color );
		}
		
		// Play what is going on on the POI side
		if (_poi != null)
		{
			// Give a reasonable default color if there isn't a captor or attacker to source color from
			Color color = Color.red;
			if (_squad != null && _squad.faction != null)
			{
				color = _squad.faction.color;
			}
			
			// Unless there is already a captor, in that case use the captors color
			if (_poi.captor != null)
			{
				color = _poi.captor.color;
			}

			// So play the effect in that color
			_poi.PlayAttackEffect( null, color );
		}
		
		_timePlaying = 0;
	}

	// Replay a single frame of the action.
	// Return TRUE if you are done replaying this action, FALSE otherwise.
	public override bool PlayOneFrame ()
	{
		if (_poi == null)
		{
			return true;
		}

		_timePlaying += Time.deltaTime;
		// The capture holds for 1.25 seconds.
		if (_timePlaying >= 1.25f)
		{
			return true;
		}
		
		return false;
	}

	// Find out the postconditions for this action.
	// example: for a move action this would be the end cell.
	public override void LoadPostConditions ()
	{
		if (_poi == null)
		{
			return;
		}

		_poi.captor = _faction;
		_poi.UpdateLocalFaction();
		_poi.UpdateSprites();

		if (_squad != null)
		{
			_squad.RedoInvisibility();
		}
	}

	// who are we tracking?
	public override MapEntity GetTrackingTarget ()
	{
		if (_squad != null)
		{
			return _squad;
		}
		else
		{
			return _poi;
		}
	}
}
