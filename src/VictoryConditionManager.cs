/*
 * Turns the first decided outcome into one mission event. A win for the local faction adds a
 * Completed tag for the loaded scene and sends MISSION_ACCOMPLISHED, while a win for any other
 * faction sends MISSION_FAILED.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/VictoryConditions/VictoryConditionManager")]
public class VictoryConditionManager : MonoBehaviour {
	#region Private Fields
	private bool _waitingForEnd;
	#endregion
	public void MissionAccomplished(Faction winningFaction)
	{
        // Set on the first decision and never cleared, so later calls are ignored; while
        // MapModeManager is disabled, calls leave it unset.
        if(!_waitingForEnd) {
            MapModeManager mmm = MapModeManager.GetInstance();
            if(mmm.enabled) {
                if(mmm.localPlayerFaction == winningFaction) {
                    _waitingForEnd = true;
                    TagCollection.GetInstance().AddTag("Completed" + LevelManager.GetInstance().loadedSceneName);
                    Hashtable parameters = EventManager.GetInstance().tempHashtable;
                    Event evt = new Event(EVENT_TYPES.MISSION_ACCOMPLISHED, this, parameters);
                    evt.Send();
				} else {
                    _waitingForEnd = true;
                    Hashtable parameters = EventManager.GetInstance().tempHashtable;
                    Event evt = new Event(EVENT_TYPES.MISSION_FAILED, this, parameters);
                    evt.Send();
                }
    		}
        }
	}
}
