/*
 * Fires the condition when tracking completes for the same id and entity; both must match, so a
 * null entity only matches events without one.
 */
using UnityEngine;

//EventCondition
public class EC_TrackingFinished : EventCondition
{
	public int id;
	public MapEntity entity;
	//Initialize
	override protected void Start() 
	{
		base.Start();
		AddEvent(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);	
	}

	protected bool OnTrackingComplete(Event evt)
	{
		MapEntity target = evt.data["entity"] as MapEntity;
		int targetID = (int)evt.data["id"];

		if(id == targetID &&  target == entity)
			TriggerResult();
		
		return false;
	}


}
