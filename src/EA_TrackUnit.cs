/*
 * Has the map mode manager track an entity, optionally wrapped in a cinematic. The cinematic ends
 * when a TRACKING_COMPLETE event for that entity arrives. With dialog skipping on, the action
 * sends that completion event at once and does no tracking.
 */
using System.Collections;
using UnityEngine;

public class EA_TrackUnit : EventAction
{
	public Squad _unit;
	public MapEntity _mapEntity;
	public int _id;
	public float _pauseTime;
	private bool _tracking;
	public bool _setCinematic = true;
	
	public override void DoAction(EventCondition condition)
	{
        if (Constants.SKIP_DIALOG)
		{
			Hashtable table = EventManager.GetInstance().tempHashtable;
			table["id"] = _id;
			table["entity"] = _mapEntity;
			Event evt = new Event(EVENT_TYPES.TRACKING_COMPLETE, this, table);
			evt.Send();
			return;
		}
		
		// A squad set on its own becomes the tracked entity.
		if (_unit != null && _mapEntity == null)
		{
			_mapEntity = _unit;
		}
		
		MapModeManager manager = MapModeManager.GetInstance();
		
		// Nothing is tracked while the manager is disabled, so _tracking stays false and later
		// completion events are ignored.
		if (manager.enabled)
		{
			if (_setCinematic)
			{
				manager.OnCinematicStarted();
			}
			
			manager.TrackEntity(_mapEntity, _id, _pauseTime, true);
			_tracking = true;
		}
	}
	
	private void Start()
	{
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);
	}
	
	private bool OnTrackingComplete(Event evt)
	{
		if (_tracking)
		{
			MapEntity entity = evt.data["entity"] as MapEntity;
			
			// Completions for other entities are ignored, so only the matching one ends the
			// cinematic.
			if (entity != _mapEntity)
			{
				return false;
			}
			
			if (_setCinematic)
			{
				MapModeManager.GetInstance().OnCinematicEnded();
			}
			_tracking = false;
		}
		
		return false;
	}
}
