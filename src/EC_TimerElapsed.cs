/*
 * Fires the condition when a timer-elapsed event names timerName; the comparison is an exact,
 * case-sensitive string match.
 */
using UnityEngine;

//EventCondition
public class EC_TimerElapsed : EventCondition
{
	public string timerName = "Timer";

	//Initialize
	override protected void Start() 
	{
		base.Start();
		//add events
		AddEvent(EVENT_TYPES.TIMER_ELAPSED, OnEventTriggered);	
	}

	protected bool OnEventTriggered(Event evt)
	{
		string temp = (string)evt.data["timerName"];
		if(temp == timerName)
			TriggerResult();
		
		return false;
	}


}
