using UnityEngine;

//EventCondition
public class EC_MindControlled : EventCondition
{
	public Squad[] victims;
	
	//Initialize
	override protected void Start() 
	{
		base.Start();
		//add events
		AddEvent(EVENT_TYPES.MIND_CONTROLLED, OnEventTriggered);
	}

	protected bool OnEventTriggered(Event evt)
	{
		// Get the new squad
		Squad victim = evt.data["victim"] as Squad;

		// Error checking
		if (victim == null)
			return false;
		
		// No victims specified?  Any mind controlled unit is a victim.
		if (victims.Length == 0)
		{
			TriggerResult();
			return false;
		}

		// Check to see if the given victim was in the list
		foreach(Squad v in victims)
		{
			if (v == victim)
			{
				TriggerResult();
				return false;
			}
		}
		
		// We didn't find the victim in the list!
		return false;
	}


}
