/*
 * Fires the condition when an effect-finished event carries an id equal to _id; events with any
 * other id are ignored.
 */
using UnityEngine;

//EventCondition
public class EC_EffectFinished : EventCondition
{
	public int _id;

	//Initialize
	override protected void Start() 
	{
		base.Start();
		//add events
		AddEvent(EVENT_TYPES.EFFECT_FINISHED, OnEventTriggered);	
	}

	protected bool OnEventTriggered(Event evt)
	{
		int id = (int)evt.data["id"];
		if(id == _id)
		{
			TriggerResult();
		}

	
		
		return false;
	}


}
