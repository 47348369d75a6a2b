/*
 * Turns a list of scene objects on or off as a scripted event action. Map entities are locked or
 * unlocked. Squads also get their turn back, refresh forest visibility and raise a
 * squad-encountered event when they appear inside a forest. Other objects fall back to enabling or
 * disabling an event condition, or to toggling the whole game object.
 */
using System.Collections;
using UnityEngine;

public class EA_Activate : EventAction
{
	public GameObject[] _objects;
	public bool _activate;
	
	public override void DoAction(EventCondition condition)
	{
        foreach (GameObject go in _objects)
		{
			MapEntity entity = go.GetComponent(typeof(MapEntity)) as MapEntity;
			
			if (entity != null)
			{
				// Entities already in the requested state are skipped, so no duplicate encounter
				// event or turn reset happens.
				if (entity.isLocked == !_activate)
				{
					continue;
				}
				
				// Captured before the lock changes, and used below to find a squad standing on a
				// POI's cell.
				MapEntity oldEntity = entity.cellPosition.entity;
				entity.isLocked = !_activate;
				
				Squad squad = entity as Squad;
				
				if (squad != null)
				{
					if (squad.faction == MapModeManager.GetInstance().activeFaction)
					{
						squad.usedTurn = false;
					}
					
					ForestManager forestManager = MapModeManager.GetInstance().forestManager;
					forestManager.DetermineVisibility(squad.cellPosition.forest);
					
					// Only squads in a nonzero forest raise the encounter event. The revealer is
					// the moving squad when the last event was a finished hero move, and null
					// otherwise.
					if (squad.cellPosition.forest != 0)
					{
						Hashtable table = EventManager.GetInstance().tempHashtable;
						table["squad"] = squad;
						
						Squad revealer = null;
						
						if (condition != null && condition.lastEvent != null && condition.lastEvent.eventType == EVENT_TYPES.HERO_MOVE_FINISHED)
						{
							revealer = condition.lastEvent.data["squad"] as Squad;
						}
						
						table["revealer"] = revealer;
						
						Event evt = new Event(EVENT_TYPES.SQUAD_ENCOUNTERED, this, table);
						evt.Send();
					}
				}
				else	// presumed to be a POI because Squad and POI are the only classes that inherit from MapEntity
				{
					POI poi = entity as POI;
					
					if (poi != null)
					{
						if (oldEntity != null && oldEntity as Squad)
						{
							// A POI coming back pushes any squad on its cell to the nearest open
							// cell.
							oldEntity.cellPosition = oldEntity.map.FindNearestOpenCell(oldEntity.cellPosition, null);
						}
					}
				}
			}
			else
			{
				EventCondition eventCondition = go.GetComponent(typeof(EventCondition)) as EventCondition;
				
				if (eventCondition != null)
				{
					if (_activate)
					{
						eventCondition.SetEnabled();
					}
					else
					{
						eventCondition.SetDisabled();
					}
				}
				else
				{
					go.SetActiveRecursively(_activate);
				}
			}
		}
	}
}
