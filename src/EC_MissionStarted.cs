/*
 * Fires the condition when a mission-started event arrives, with no filtering on the event's data.
 */
using UnityEngine;

//EventCondition
public class EC_MissionStarted : EventCondition
{
	//Initialize
	override protected void Start() 
	{
		base.Start();
		
		AddEvent(EVENT_TYPES.MISSION_STARTED, OnEventTriggered);			
	}

	protected bool OnEventTriggered(Event evt)
	{
		TriggerResult();
		
		return false;
	}


}
