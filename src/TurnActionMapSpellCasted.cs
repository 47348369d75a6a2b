using UnityEngine;

/// <summary>
/// Replays a map spell found by the name of its GameObject: the spell is undone, its effect plays,
/// then it is redone.
/// </summary>
public class TurnActionMapSpellCasted : TurnAction
{
	private string _mapSpellName = string.Empty;
	private MapSpell _spell = null;

	private bool _done = false;
	private bool _redone = false;
	private bool _playing = false;

	// constructor
	public TurnActionMapSpellCasted ()
	{
	}

	// constructor
	public TurnActionMapSpellCasted (string mapSpellName)
	{
		_mapSpellName = mapSpellName;
		// The name is stored by Deserialize, which assigns it again.
		Deserialize (_mapSpellName);
	}

	// ACTION_TYPE ///
	////////////////////////////////////////////////////////////
	public override ACTION_TYPE actionType
	{
		get
		{
			return ACTION_TYPE.CAST_MAP_SPELL;
		}
	}

	/// SERIALIZATION
	/// /////////////////////////////////////////////////////////////

	// Deserialize a string into an action
	public override void Deserialize (string str)
	{
		_mapSpellName = str;
	}

	// Serialize Turn Action into a string
	public override string Serialize ()
	{
		return _mapSpellName;
	}

	/// PLAY
	/// //////////////////////////////////////////////////////////////
	// Find out the preconditions for this action.
	// example: for a move action this would be the starting cell.
	public override void LoadPreConditions ()
	{
		// Setting true stops LoadPostConditions from redoing a spell that was never undone here.
		_redone = true;   // don't post conditionize something that hasnt happened in game
	}

	// Start the playback of this action.
	public override void OnPlayStart ()
	{
		GameObject obj = GameObject.Find (_mapSpellName);
		if (obj != null)
		{
			_spell = obj.GetComponent (typeof(MapSpell)) as MapSpell;
		}
		
		if (_spell != null)
		{
			// The spell is undone so its visual effect can replay the change. _redone false lets
			// LoadPostConditions redo it if playback ends early.
			_spell.Undo ();
			_redone = false;
		}
		
		// With no spell found, the action finishes at once.
		_done = true;
		if (_spell != null)
		{
			_done = false;
			_playing = false;
		}
	}

	private void OnVFXFinished ()
	{
		_done = true;
		// The visual-effect callback redoes the spell, so LoadPostConditions skips the redo when
		// the callback has already run.
		_spell.Redo ();
		_redone = true;
		_spell.castingSquad.UpdateSprites ();
	}

	// Replay a single frame of the action.
	// Return TRUE if you are done replaying this action, FALSE otherwise.
	public override bool PlayOneFrame ()
	{
		if (_playing == false)
		{
			if (_spell != null)
			{
				_spell.PlayVFX (new MapSpell.VFXFinishedCallback (this.OnVFXFinished));
			}
			// Set even without a spell, so the effect is started at most once.
			_playing = true;
		}
		return _done;
	}

	// Find out the postconditions for this action.
	// example: for a move action this would be the end cell.
	public override void LoadPostConditions ()
	{
		if (_spell != null && _redone == false)
		{
			_spell.Redo ();
			_redone = true;
			_spell.castingSquad.RedoInvisibility ();
		}
	}
	
	// who are we tracking?
	public override MapEntity GetTrackingTarget ()
	{
		return null;
	}
}
