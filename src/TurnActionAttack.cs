using UnityEngine;
using System.Collections;

/// <summary>
/// Replays one combat exchange, rewinding health to its pre-fight values and then applying the
/// recorded damage.
/// </summary>
public class TurnActionAttack : TurnAction
{
	private Squad _attacker = null;
	private int _attackerDamageDealt = 0;
	private Squad _defender = null;
	private int _defenderDamageDealt = 0;
	private float _timePlaying = 0.0f;
	private POI _poi = null;

	// Constructor
	public TurnActionAttack ()
	{
	}

	// Constructor
	public TurnActionAttack (Squad attacker, int attackerDamageDealt, Squad defender, int defenderDamageDealt, POI poi)
	{
		_attacker = attacker;
		_attackerDamageDealt = attackerDamageDealt;
		_defender = defender;
		_defenderDamageDealt = defenderDamageDealt;
		_poi = poi;
	}

	// ACTION_TYPE ///
	////////////////////////////////////////////////////////////
	public override ACTION_TYPE actionType
	{
		get
		{
			return ACTION_TYPE.ATTACK;
		}
	}

	/// SERIALIZATION
	/// /////////////////////////////////////////////////////////////

	// Deserialize a string into an action
	public override void Deserialize (string str)
	{
		string[] sections = str.Split (';');
		
		// No length check, so fewer than five sections throws. An empty fifth section gives a null
		// POI.
		_attacker = GameStateManager.GetInstance().FindPartialGameState (sections[0]) as Squad;
		_attackerDamageDealt = GameStateManager.ParseInt (sections[1]);
		_defender = GameStateManager.GetInstance().FindPartialGameState (sections[2]) as Squad;
		_defenderDamageDealt = GameStateManager.ParseInt (sections[3]);
		_poi = GameStateManager.GetInstance().FindPartialGameState (sections[4]) as POI;
	}

	// Serialize Turn Action into a string
	public override string Serialize ()
	{
		if (_attacker == null || _defender == null)
		{
			return (string.Empty);
		}

		// The trailing ';' is always written so the POI slot exists even when it is empty.
		string retString = _attacker.GetName() + ";" + _attackerDamageDealt.ToString() + ";" + _defender.GetName() + ";" + _defenderDamageDealt.ToString() + ";";
		if (_poi != null)
		{
			retString += _poi.GetName();
		}
		return (retString);
	}

	/// PLAY
	/// //////////////////////////////////////////////////////////////
	// Find out the preconditions for this action.
	// example: for a move action this would be the starting cell.
	public override void LoadPreConditions ()
	{
		if (_attacker == null || _defender == null)
		{
			return;
		}

		// Damage values on squads reflect POST battle damage, so we know how much damage the enemy took we have to add that
		// value to our health to go back to a pre-combat state.  [damageToThem == damageTakenByUs]
		_attacker.health += _defenderDamageDealt;
		_defender.health += _attackerDamageDealt;
		if (_poi != null)
		{
			// A defended POI takes the same damage as its defending squad.
			_poi.health += _attackerDamageDealt;
		}
	}

	// Start the replay of this action.
	public override void OnPlayStart ()
	{
		if (_attacker == null || _defender == null)
		{
			return;
		}

		if (_poi != null)
		{
			// Puts the defender on the POI's cell so the effects play at the site being fought
			// over.
			_defender.cellPosition = _poi.cellPosition;
		}

		_timePlaying = 0.0f;

		// Play Attack Effect on Squads
		if (_attacker.faction != null)
		{
			_attacker.PlayAttackEffect(null, _attacker.faction.color);
		}
		// A squad marked isDefender is shown through its POI, in the captor's color.
		if (_defender.isDefender == false && _defender.faction != null)
		{
			_defender.PlayAttackEffect(null, _defender.faction.color);
		}
		else if (_poi != null && _poi.captor != null)
		{
			_poi.PlayAttackEffect(null, _poi.captor.color);
		}
		
		// Play Damage Effect on Squads
		_attacker.PlayDamagedEffect(_defenderDamageDealt, _attacker.squadProperties.maxHealth);
		_defender.PlayDamagedEffect(_attackerDamageDealt, _defender.squadProperties.maxHealth);
		
		// Play Support Animations
		if (_attacker.health == 0 || _defender.health == 0)
		{
			// Do nothing if either of the squads has died, since they loaded the post conditions we don't know who might
			// have taken damage to get to 0 hp, so we can't just not run the routine, we have to make sure the people who did
			// get 2 calls to PlayAttackEffect (we do this above), and the people who didn't get zero.
		}
		else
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
				if (p != null && p.captor != null)
				{
					p.PlayAttackEffect( null, p.captor.color );
				}
			}
		}
	}

	// Replay a single frame of the action.
	// Return TRUE if you are done replaying this action, FALSE otherwise.
	public override bool PlayOneFrame ()
	{
		if (_attacker == null || _defender == null)
		{
			return true;
		}
		_timePlaying += Time.deltaTime;

		// The attack always holds for 4 seconds regardless of damage.
		if (_timePlaying >= 4.0f)
		{
			return true;
		}

		return false;
	}

	// Find out the postconditions for this action.
	// example: for a move action this would be the end cell.
	public override void LoadPostConditions ()
	{
		if (_attacker == null || _defender == null)
		{
			return;
		}

		// Damage values on squads reflect POST battle damage, so we know how much damage the enemy took we have to add that
		// value to our health to go back to a pre-combat state.  [damageToThem == damageTakenByUs]
		_attacker.health -= _defenderDamageDealt;
		_defender.health -= _attackerDamageDealt;
		if (_poi != null)
		{
			_poi.health -= _attackerDamageDealt;
		}

		// Runs after the health change so visibility reflects the outcome of the fight.
		_attacker.RedoInvisibility();
		_defender.RedoInvisibility();
	}

	// who are we tracking?
	public override MapEntity GetTrackingTarget ()
	{
		if (_attacker != null)
		{
			return _attacker;
		}
		else if (_defender != null)
		{
			return _defender;
		}

		return _poi;
	}
}
