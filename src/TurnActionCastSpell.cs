using UnityEngine;

/// <summary>
/// Plays a spell effect on the caster, which may be a Squad or a POI, then holds for a short pause.
/// </summary>
public class TurnActionCastSpell : TurnAction
{
	private MapEntity	_squad = null;

	private eSpell _spellID;

	private float _pauseTime = 1.5f;

	//Constructor
	public TurnActionCastSpell()
	{
	}
	
	//Constructor
	public TurnActionCastSpell(MapEntity squad, eSpell spellID)
	{
		_squad = squad;
		_spellID = spellID;
	}
	
	// ACTION_TYPE ///
	////////////////////////////////////////////////////////////
	public override ACTION_TYPE actionType
	{
		get
		{
			return ACTION_TYPE.CAST_SPELL;
		}
	}
	
	/// SERIALIZATION
	/// /////////////////////////////////////////////////////////////

	// Deserialize a string into an action
	public override void Deserialize(string str)
	{
		string[] sections = str.Split(';');				
		
		// No length check, so a string without a ';' throws when section 1 is read.
		_squad = GameStateManager.GetInstance().FindPartialGameState( sections[0] ) as MapEntity;
		
		_spellID = (eSpell)GameStateManager.ParseInt(sections[1]);
	}


	// Serialize Turn Action into a string
	public override string Serialize ()
	{
		if (_squad == null)
		{
			return string.Empty;
		}
		
		// Any caster other than a Squad or a POI serializes with an empty name.
		string retString = string.Empty;
		if (_squad is Squad)
		{
			retString = ((Squad)_squad).GetName();
		}
		else if (_squad is POI)
		{
			retString = ((POI)_squad).GetName();
		}
		
		return (retString + ";" + ((int)_spellID).ToString());
	}	

	/// PLAY
	/// //////////////////////////////////////////////////////////////
	// Find out the preconditions for this action.
	// example: for a move action this would be the starting cell.
	public override void LoadPreConditions ()
	{
		if (_squad == null)
		{
			return;
		}	
	}
	
	// Start the playback of this action.
	public override void OnPlayStart ()
	{
		if (_squad == null)
		{
			return;
		}
		
		// Always true after the return above, so the pause is always 0.5 seconds once a caster is
		// found.
		if (_squad != null)
		{
			_squad.PlaySpellcastEffect(_spellID);
			_pauseTime = 0.5f;
		}
		else
		{
			_pauseTime = 0.0f;
		}
	}
	
	// Replay a single frame of the action.
	// Return TRUE if you are done replaying this action, FALSE otherwise.
	public override bool PlayOneFrame ()
	{
		// With no caster the pause stays at 1.5 seconds, because OnPlayStart returns before
		// changing it.
		_pauseTime -= Time.deltaTime;
		return _pauseTime <= 0;
	}
	
	// Find out the postconditions for this action.
	// example: for a move action this would be the end cell.
	public override void LoadPostConditions ()
	{
		if (_squad != null && _squad is Squad)
		{
			((Squad)_squad).RedoInvisibility();
		}
	}
	
	// who are we tracking?
	public override MapEntity GetTrackingTarget ()
	{
		return null;
	}
}
