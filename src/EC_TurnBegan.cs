/*
 * Fires the condition at the start of a turn, or its end when _turnBegan is false, for a matching
 * faction and optionally only in one round.
 */
using UnityEngine;

//EventCondition
public class EC_TurnBegan : EventCondition
{
	public Faction _faction;
	public Constants.FACTIONS _factionType = Constants.FACTIONS.NONE;
	public int _mpFactionNumber = -1;
	public int _turnIndex; //if 0 it's not used,
	public bool _turnBegan = true;

	//Initialize
	override protected void Start() 
	{
		base.Start();
		//if we want to check for turn started
		if(_turnBegan)
			AddEvent(EVENT_TYPES.TURN_BEGAN, OnEventTriggered);
		else
			AddEvent(EVENT_TYPES.TURN_ENDED, OnEventTriggered);
			
	}

	protected bool OnEventTriggered(Event evt)
	{
		Faction faction = evt.data["factionRef"] as Faction;
		
		if(_faction == faction || _factionType == faction.faction || (MapModeManager.GetInstance().isMultiplayer && faction.multiplayerPlayerNumber == _mpFactionNumber))
		{
			// A _turnIndex of 0 matches every round; otherwise only the round whose number equals
			// it, e.g. 3 fires only in round 3.
			if(_turnIndex == 0 || _turnIndex == MapModeManager.GetInstance().roundNumber)
				TriggerResult();
		}
		
		return false;
	}


}
