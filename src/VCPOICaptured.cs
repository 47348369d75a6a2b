/*
 * Victory condition that, on each POI_CAPTURED event, reads poiRef and factionRef from the event
 * data and reports a win for the local player's faction when both match goalPOI and goalFaction; a
 * missing key leaves its value null.
 */
using UnityEngine;

[AddComponentMenu("Scripts/VictoryConditions/VCPOICaptured")]
public class VCPOICaptured : VictoryCondition {
	public Faction goalFaction;
	public POI goalPOI;
	
	// Use this for initialization
	void Start () {
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.POI_CAPTURED, OnEventTriggered);
	}
	
	bool OnEventTriggered(Event evt){
		POI poi = null;
		Faction faction = null;
        if(evt.data.ContainsKey("poiRef")) {
		    poi = evt.data["poiRef"] as POI;
        }

        if(evt.data.ContainsKey("factionRef")) {
    		faction = evt.data["factionRef"] as Faction;
        }
		
		if(poi == goalPOI && faction == goalFaction)
		{
			victoryConditionManager.MissionAccomplished(MapModeManager.GetInstance().localPlayerFaction);
		}
		return false;
	}
}
