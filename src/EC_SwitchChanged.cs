/*
 * Fires the condition when a switch reaches the wanted state, on any switch or only on lever when
 * set.
 */
using UnityEngine;

//EventCondition
public class EC_SwitchChanged : EventCondition
{
	public POI			lever;
	public bool			state = true;
	

	//Initialize
	override protected void Start() 
	{
		base.Start();
		//add events
		AddEvent(EVENT_TYPES.SWITCH_CHANGED, OnEventTriggered);		
	}
	

	protected bool OnEventTriggered(Event evt)
	{
		POI	poi = evt.data["poiRef"] as POI;
		bool currState = (bool)evt.data["state"];
		
		if (lever != null && poi != lever)
		{
			return false;
		}
		
		// With state false the condition waits for a switch turning off.
		if (state != currState)
		{
			return false;
		}
		
		TriggerResult();
		
		return false;
	}


}
