/*
 * Fires the condition when support fires and the event's POI and supported faction pass every
 * configured filter; a null field or NONE switches that filter off.
 */
using UnityEngine;

public class EC_SupportFired : EventCondition
{
	public Faction supportedFaction;
	public Constants.MapMode.POI_TYPE poiType;
	public POICombatSupport.POI_COMBAT_SUPPORT_TYPE supportType;
	public Constants.FACTIONS supportedFactionType = Constants.FACTIONS.NONE;
	override protected void Start() 
	{
		base.Start();

		AddEvent(EVENT_TYPES.SUPPORT_FIRED, OnEventTriggered);			
	}
	

	protected bool OnEventTriggered(Event evt)
	{
		MapEntity entity = evt.data["poiRef"] as MapEntity;
	
		POI poi = entity as POI;
		
		// This local shadows the field of the same name, so the field is reached through this.
		Faction supportedFaction = evt.data["supportedFaction"] as Faction;
		
		// Does the POI that supplied support meet requirements
		if (this.supportedFaction != null && supportedFaction != this.supportedFaction)
		{
			return false;
		}
		
		if (supportedFactionType != Constants.FACTIONS.NONE && supportedFactionType != supportedFaction.faction)
		{
			return false;
		}

		// The event's poiRef is a MapEntity; when it is not a POI, any POI-type or support-type
		// filter fails.
		if (poiType != Constants.MapMode.POI_TYPE.NONE && (poi == null || poi.specificType != this.poiType))
		{
			return false;
		}
		
		if (supportType != POICombatSupport.POI_COMBAT_SUPPORT_TYPE.NONE)
		{
			if (poi == null || poi.combatSupport.supportPrefab.supportType != supportType)
			{
				return false;
			}
		}
				
		// Everything matches, we're done!
		TriggerResult();
		
		return false;
	}
}
