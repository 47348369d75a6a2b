using UnityEngine;

//EventCondition
public class EC_UnitKilled : EventCondition
{
	public Squad _unit;
	public Faction _faction;
	public Constants.UNIT_TYPES _unitType = Constants.UNIT_TYPES.NONE;
	public Constants.FACTIONS _factionType = Constants.FACTIONS.NONE;
	public int	_mpFactionNumber = -1;


	//Initialize
	override protected void Start() 
	{
		base.Start();
		//add events
		AddEvent(EVENT_TYPES.SQUAD_DEFEATED, OnEventTriggered);			
	}


	protected bool OnEventTriggered(Event evt)
	{
		// Get the info on the losing squad
		Squad loser = evt.data["loser"] as Squad;

		bool isMP = MapModeManager.GetInstance().isMultiplayer;
		
		// Check and see if the events squad matches the conditions squad, If that matches
		if (_unit != null && _unit == loser) 
		{
			// Check to see if the faction matches, if they match, check the type
			if(_faction != null && _faction == loser.faction)
			{
				TriggerResult();
			}
			else if (_factionType != Constants.FACTIONS.NONE && _factionType == loser.faction.faction)
			{
				TriggerResult();
			}
			else if (_mpFactionNumber != -1 && isMP && loser.faction.multiplayerPlayerNumber == _mpFactionNumber)
			{
				TriggerResult();
			}
			// There was no faction or faction type required, TriggerResult
			else if ( _factionType == Constants.FACTIONS.NONE && _faction == null && (!isMP || _mpFactionNumber == -1))
			{
				TriggerResult();
			}
		}
		// Check to see if the unit type matches, or that no unit or unit type was required
		else if ((_unitType != Constants.UNIT_TYPES.NONE && _unitType == loser.squadProperties.squadType) || (_unit == null && _unitType == Constants.UNIT_TYPES.NONE))
		{
			// Check to see if the faction matches, if they match, check the type
			if(_faction != null && _faction == loser.faction)
			{
				TriggerResult();
			}
			else if (_factionType != Constants.FACTIONS.NONE && _factionType == loser.faction.faction)
			{
				TriggerResult();
			}
			else if (_mpFactionNumber != -1 && isMP && loser.faction.multiplayerPlayerNumber == _mpFactionNumber)
			{
				TriggerResult();
			}
			// There was no faction or faction type required, TriggerResult
			else if (_factionType == Constants.FACTIONS.NONE && _faction == null &&(!isMP || _mpFactionNumber == -1))
			{
				TriggerResult();
			}
		}
		
		return false;
	}
}
