/*
 * Subscribes one handler to event types 0 through 49 and fires the condition on any of them.
 */
using UnityEngine;

//EventCondition
public class EC_EventFired : EventCondition
{

	//Initialize
	override protected void Start() 
	{
		base.Start();
		//add events
		for(int i = 0; i < 50; ++i)
			AddEvent((EVENT_TYPES)i, OnEventTriggered);			
	}

	protected bool OnEventTriggered(Event evt)
	{
		TriggerResult();
		
		return false;
	}


}
