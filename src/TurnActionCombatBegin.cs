using UnityEngine;
using System.Collections;

/// <summary>
/// Replays the opening flash of a fight on both sides and on any supporting sites.
/// </summary>
public class TurnActionCombatBegin : TurnAction
{
	private Squad _attacker = null;
	private Squad _defender = null;

	// Constructor
	public TurnActionCombatBegin ()
	{
	}

	// Constructor
	public TurnActionCombatBegin (Squad attacker, Squad defender)
	{
		_attacker = attacker;
		_defender = defender;
	}

	// ACTION_TYPE ///
	////////////////////////////////////////////////////////////
	public override ACTION_TYPE actionType
	{
		get
		{
			return ACTION_TYPE.COMBAT_BEGIN;
		}
	}

	/// SERIALIZATION
	/// /////////////////////////////////////////////////////////////

	// Deserialize a string into an action
	public override void Deserialize (string str)
	{
		string[] sections = str.Split (';');
		
		// Section 1 is read unconditionally, so a string with no ';' throws.
		_attacker = GameStateManager.GetInstance().FindPartialGameState (sections[0]) as Squad;
		_defender = GameStateManager.GetInstance().FindPartialGameState (sections[1]) as Squad;
	}

	// Serialize Turn Action into a string
	public override string Serialize ()
	{
		string retString = string.Empty;
		if (_attacker != null)
		{
			retString += _attacker.GetName();
		}
		retString += ";";
		if (_defender != null)
		{
			retString += _defender.GetName();
		}
		return (retString);
	}

	/// PLAY
	/// //////////////////////////////////////////////////////////////
	// Find out the preconditions for this action.
	// example: for a move action this would be the starting cell.
	public override void LoadPreConditions ()
	{
	}

	// Start the replay of this action.
	public override void OnPlayStart ()
	{
		if (_attacker != null)
		{
			Color attackerColor = _attacker.faction.color;
			_attacker.PlayAttackEffect (null, attackerColor);
		}
		if (_defender != null)
		{
			Color defenderColor = Color.red; // random default value
			MapEntity defenderEntity = _defender; // default to defender squad	
			if (_defender.isDefender == true)
			{
				// This is read before the null check on the next line, so a null cell throws here,
				// and a cell with no POI leaves a null entity.
				defenderEntity = _defender.cellPosition.poi; // change to POI if applicable
				if (_defender.cellPosition != null && _defender.cellPosition.poi != null && _defender.cellPosition.poi.captor != null)
				{
					defenderColor = _defender.cellPosition.poi.captor.color; // pull POI color if exists
				}
			}
			defenderEntity.PlayAttackEffect (null, defenderColor); // play attack on entity
		}

		// don't update support POIs if one of the units is dead, since we loaded the post conditions we don't know which of the two
		// units were supposed to die, and so which have to actually use an attack turn.  If we didn't do this test, whoever was alive
		// would do an attack effect twice while the dead guy did 0.
		if (_attacker.health != 0 && _defender.health != 0)
		{
			// Run Calculations on what Supports would have contributed
			ArrayList attackerSupports = CombatManager.GetSupportPOIs(_attacker, _defender, true);
			ArrayList defenderSupports = CombatManager.GetSupportPOIs(_defender, _attacker, false);
			
			// Combine the two Support Arrays and play the effect on all the POIs			
			ArrayList supportPOIs = new ArrayList();
			supportPOIs.AddRange(attackerSupports);
			supportPOIs.AddRange(defenderSupports);
			
			foreach (POI p in supportPOIs)
			{
				p.PlayAttackEffect(null, p.captor.color);
			}
		}
	}

	// Replay a single frame of the action.
	// Return TRUE if you are done replaying this action, FALSE otherwise.
	public override bool PlayOneFrame ()
	{
		// This action ends on its first frame.
		return true;
	}

	// Find out the postconditions for this action.
	// example: for a move action this would be the end cell.
	public override void LoadPostConditions ()
	{
		// Tints are restored after the effects played in OnPlayStart.
		_attacker.RestorePrevTint();
		_defender.RestorePrevTint();
	}

	// who are we tracking?
	public override MapEntity GetTrackingTarget ()
	{
		return ( _attacker != null ? _attacker as MapEntity : _defender as MapEntity );
	}
}
