/*
 * Fires its results when a combat begins that involves a chosen squad, faction, faction type or
 * multiplayer player number. The checks run in turn, and the first match triggers and returns, so
 * a single combat fires at most one result.
 */
using UnityEngine;

public class EC_CombatStarting : EventCondition
{
	public Squad _squad;
	public Faction _faction;
	public Constants.FACTIONS _factionType = Constants.FACTIONS.NONE;
    public int _mpFactionNumber = -1;
	
	protected override void Start()
	{
		base.Start();
		AddEvent(EVENT_TYPES.COMBAT_BEGINNING, OnEventTriggered);
	}
	
	private bool OnEventTriggered(Event evt)
	{
		// With no squad, faction or faction type set, and no multiplayer number in a multiplayer
		// game, every combat fires this trigger.
		if (_squad == null && _faction == null && _factionType == Constants.FACTIONS.NONE && (_mpFactionNumber == -1 || !MapModeManager.GetInstance().isMultiplayer))
		{
			TriggerResult();
			return false;
		}
		
		Squad left = evt.data["leftSquad"] as Squad;
		Squad right = evt.data["rightSquad"] as Squad;
		
		if (_squad == null)
		{
			// this is a faction check
			if (left.faction == _faction || right.faction == _faction)
			{
				TriggerResult();
				return false;
			}
		}
		
		if (_squad == left || _squad == right)
		{
			TriggerResult();
			
			return false;
		}
		
		if (_squad == null)
		{
			// Faction type is compared only when no squad is set. For example, _factionType DECAY
			// matches any combat where either side's faction is DECAY.
			if (_factionType == left.faction.faction || _factionType == right.faction.faction)
			{
				TriggerResult();
				return false;
			}
		}

		// The multiplayer player number is checked last, after every other field has failed to
		// match.
		if (MapModeManager.GetInstance().isMultiplayer)
		{
			if (left.faction.multiplayerPlayerNumber == _mpFactionNumber || right.faction.multiplayerPlayerNumber == _mpFactionNumber)
			{
				TriggerResult();
			}
		}
		
		return false;
	}
}
