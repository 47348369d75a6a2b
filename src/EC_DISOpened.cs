using UnityEngine;

//EventCondition
public class EC_DISOpened : EventCondition
{

	public bool opened = true;

	//Initialize
	override protected void Start() 
	{
		base.Start();
		//add events
		
		//if we are opening a DIS then just wait for opened
		if(opened)
			AddEvent(EVENT_TYPES.DIS_OPENED, OnEventTriggered);	
		//if we should wait for it to close
		else 
			AddEvent(EVENT_TYPES.DIS_CLOSED, OnEventTriggered);
	}


	/// <summary>
	/// Fires on every event of the chosen type, with no check of which one opened or closed.
	/// </summary>
	protected bool OnEventTriggered(Event evt)
	{
		TriggerResult();
		
		// Returning false lets the dispatcher go on to later listeners; true would stop the event
		// for them.
		return false;
	}


}
