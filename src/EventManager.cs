using UnityEngine;
using System;
using System.Collections;


[AddComponentMenu("Scripts/Common/EventManager")]
public class EventManager : MonoBehaviour
{
	/// <summary>
	/// One reusable table per nesting level; events nested deeper than 16 get a new table each
	/// time.
	/// </summary>
	private const int CACHED_HASHTABLES = 16;
	private int _eventDepth = 0;
	private Hashtable[] _cachedHashtables;
	
	ArrayList _toAdd = new ArrayList();
	ArrayList _toRemove = new ArrayList();

	// Hash by E_GAME_EVENTs with each entry being a list of functions
	Hashtable _eventHash = new Hashtable();
	
	//It is a good idea to deep copy the event struct before it's sent and 
	//delete it after it's dispatched
	public delegate bool EventCallback(Event evt);

	//static singleton property
	static EventManager _singleton = null;

	public Hashtable tempHashtable {
		get {
			// Depth rises during dispatch, so an event sent from inside a listener gets the next
			// table and does not overwrite its sender's data.
			if (_eventDepth >= CACHED_HASHTABLES)
			{
				Debug.LogWarning("Depth: " + (_eventDepth) + " creating new hashtable");
				return new Hashtable();
			}
			return _cachedHashtables[_eventDepth];
		}
	}

	void Awake()
	{
		_cachedHashtables = new Hashtable[CACHED_HASHTABLES];
		for (int i = 0; i < CACHED_HASHTABLES; i++)
		{
			_cachedHashtables[i] = new Hashtable();
		}
	}

	public static EventManager GetInstance()
	{
		// Looked up once and cached; this is null if no EventManager exists in the scene.
		if(_singleton == null)
			_singleton = (EventManager)FindObjectOfType(typeof(EventManager));
		return _singleton;
	}


	public void AddDelegate(EVENT_TYPES eventType, EventCallback function)
	{
		if(_eventHash.ContainsKey(eventType) == false)
		{
			_eventHash.Add(eventType, new ArrayList());
		}

		ArrayList array = (ArrayList)_eventHash[eventType];
		
		// A removal still pending is cancelled, so the listener stays.
		while (IsCallbackDead(function, eventType))
		{
			_toRemove.Remove(new DictionaryEntry(eventType, function));
		}
		
		// If we are not already listening (and not already in the to add list)
		// queue this up to be added to the array.
		if (array.Contains(function) == false)
		{
			// The function adds are queued and happen after we are done sending events
			// to prevent one callback from adding a callback to the list and causing that to get the event
			// being sent.  Also fixes the assert being triggered in the previous version if two
			// callbacks both add the same callback in response to an event.
			_toAdd.Add(new DictionaryEntry(eventType, function));
		}
		
		// If we are not in the middle of dispatching events,
		// add the callbacks now.
		if (_eventDepth == 0)
		{
			AddPendingCallbacks();
		}
	}

	public void RemoveDelegate(EVENT_TYPES eventType, EventCallback function)
	{
		if(_eventHash.ContainsKey(eventType) == false)
		{
			return;
		}

		// We don't remove because while dispatching there may be other delegates down this list
		// We add this event to a pending remove list and ths ensures we don't remove one of these callbacks
		// while we are in the middle of dispatching.  _toRemove entries are removed after we're done with the event dispatching
		_toRemove.Add(new DictionaryEntry(eventType, function));
	}

	public void DispatchEvent(Event evt)
	{
		if(_eventHash.ContainsKey(evt.eventType) == false)
			return;
		
		// The depth count keeps adds and removals out of the list while it is being enumerated.
		_eventDepth++;

		ArrayList array = (ArrayList)_eventHash[evt.eventType];

		try
		{
			foreach(EventCallback func in array)
			{
				// This prevents us from calling a dead callback, might be unnecessary but it's good to be careful
				if (IsCallbackDead(func, evt.eventType))
				{
					continue;
				}

				// The first callback that returns true stops later callbacks from getting this event.
				bool stopExecution = (func(evt));

				if(stopExecution)
				{
					break;
				}
			}
		}
		finally
		{
			// Clears the shared table so the next sender at this depth starts empty.
			if(evt.data != null)
				evt.data.Clear(); //clear it out
		
			_eventDepth--;

			// If all of the events have been dispatched, we can safely remove the dead callbacks and add the pending ones
			if (_eventDepth == 0)
			{
				CleanupDeadCallbacks();
				AddPendingCallbacks();
			}
		}
	}

	private bool IsCallbackDead(EventCallback callback, EVENT_TYPES type)
	{
		foreach(DictionaryEntry entry in _toRemove)
		{
			// Compares by int value because the Hashtable keys are boxed enum values.
			if((int)entry.Key == (int)type && (EventCallback)entry.Value == callback)
				return true;
		}

		return false;
	}

	// Only called if event depth is 0
	private void CleanupDeadCallbacks()
	{
		foreach(DictionaryEntry entry in _toRemove)
		{
			ArrayList array = (ArrayList)_eventHash[entry.Key];
			array.Remove(entry.Value);
		}

		_toRemove.Clear();
	}

	// Only called if event depth is 0
	private void AddPendingCallbacks()
	{
		foreach(DictionaryEntry entry in _toAdd)
		{
			ArrayList array = (ArrayList)_eventHash[entry.Key];

			if(!array.Contains(entry.Value))
				array.Add(entry.Value);
		}
		
		_toAdd.Clear();
	}
}
