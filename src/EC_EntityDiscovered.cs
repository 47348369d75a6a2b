/*
 * Fires the condition on each squad-encountered event whose squad is _squad, or on every such
 * event when _squad is unset.
 */
using UnityEngine;

//EventCondition
public class EC_EntityDiscovered : EventCondition
{
	public Squad _squad;
	
	//Initialize
	override protected void Start() 
	{
		base.Start();
		//add events
		AddEvent(EVENT_TYPES.SQUAD_ENCOUNTERED, OnEventTriggered);
			
	}

	protected bool OnEventTriggered(Event evt)
	{
		if(_squad == null || evt.data["squad"] as Squad == _squad)
			TriggerResult();	
		
		return false;
	}


}
