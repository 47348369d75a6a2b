/*
 * Listens for a POI being captured, or lost when captured is false, and fires the condition only
 * after the event passes every configured filter.
 */
using UnityEngine;

//EventCondition
public class EC_POICaptured : EventCondition
{
	public POI			_poi;
	public Squad		_unit;
	public Faction		_faction;
	public bool			captured = true;
	public Constants.MapMode.POI_TYPE _poiType = Constants.MapMode.POI_TYPE.NONE;
	public Constants.FACTIONS _factionType = Constants.FACTIONS.NONE;
	public int			_mpFactionNumber = -1;

	//Initialize
	override protected void Start() 
	{
		base.Start();
		//add events
		if(captured)
			AddEvent(EVENT_TYPES.POI_CAPTURED, OnEventTriggered);	
		else
			AddEvent(EVENT_TYPES.POI_LOST, OnEventTriggered);

			
	}
	

	protected bool OnEventTriggered(Event evt)
	{
		POI					targetPOI = evt.data["poiRef"] as POI;
		Faction				targetFaction = evt.data["factionRef"] as Faction;
		Squad				targetUnit = evt.data["squadRef"] as Squad;
		
		bool isMP = MapModeManager.GetInstance().isMultiplayer;
		
		// Events without a POI reference are dropped before any filter runs.
		if (targetPOI == null)
		{
			return false;
		}
		
		if (_faction != null && targetFaction != _faction)
		{
			return false;
		}
		
		// NONE switches the faction-type filter off; when it is set, an event with no faction
		// fails it.
		if (_factionType != Constants.FACTIONS.NONE)
		{
			if (targetFaction == null || targetFaction.faction != _factionType)
			{
				return false;
			}
		}

		// The player-number filter applies only in multiplayer; in single-player it is skipped
		// even when set.
		if (isMP && _mpFactionNumber != -1)
		{
			if (targetFaction == null || targetFaction.multiplayerPlayerNumber != _mpFactionNumber)
			{
				return false;
			}
			
			// Rejects a POI whose name contains the player's number as text: for player 2, a POI
			// named Keep2 does not count.
			if (targetPOI.name.IndexOf(targetFaction.multiplayerPlayerNumber.ToString()) != -1)
			{
				return false;
			}
		}
	
		if (_poi != null && targetPOI != _poi)
		{
			return false;
		}
		
		// NONE for _poiType switches that filter off, like the null checks on _poi and _unit.
		if (_poiType != Constants.MapMode.POI_TYPE.NONE && targetPOI.specificType != _poiType)
		{
			return false;
		}
				
		if (_unit != null && targetUnit != _unit)
		{
			return false;
		}
		
		TriggerResult();
		
		return false;
	}


}
