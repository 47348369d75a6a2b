using UnityEngine;

//EventCondition
public class EC_IdolGainedLost : EventCondition
{
	public Faction _faction;
	public Constants.FACTIONS _factionType = Constants.FACTIONS.NONE;
	public IDOL_TYPES _idol;
	public bool _acquired = true;
	public int _mpFactionNumber = -1;
	
	//Initialize
	override protected void Start() 
	{
		base.Start();
		//add events
		AddEvent(EVENT_TYPES.IDOL_AWARDED, OnEventTriggered);
			
	}


	protected bool OnEventTriggered(Event evt)
	{
		IDOL_TYPES	newIdol = (IDOL_TYPES)evt.data["idol"];
		IDOL_TYPES	prevIdol = (IDOL_TYPES)evt.data["prevIdol"];
		Faction		faction = evt.data["faction"] as Faction;
		
		// A null _faction accepts any faction, unless a multiplayer number is set in a multiplayer game.
		if ((_faction == null && (_mpFactionNumber == -1 || !MapModeManager.GetInstance().isMultiplayer)) || _faction == faction || (MapModeManager.GetInstance().isMultiplayer && faction.multiplayerPlayerNumber == _mpFactionNumber))
		{		
			// Lost is read from the previous idol and gained from the new one, so a swap can count
			// as lost for one idol and gained for another.
			if (!_acquired && prevIdol == _idol)
			{
				// The requested idol was lost
				TriggerResult();
			}
			else if (_acquired && newIdol == _idol)
			{
				// The requested idol was gained
				TriggerResult();
			}
		}

		return false;
	}


}
