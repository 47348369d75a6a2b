/*
 * Fires its results when a watched integer counter reaches _intValue or a watched boolean reaches
 * _boolValue. It is checked on every COUNTER_VALUE_CHANGED event.
 */
using UnityEngine;

public class EC_CounterAt : EventCondition
{
	public EventCounter _counter;
	public EventBool _boolTest;
	public int _intValue = 1;
	public bool _boolValue = true;
	
	protected override void Start()
	{
		base.Start();
		AddEvent(EVENT_TYPES.COUNTER_VALUE_CHANGED, OnEventTriggered);
	}
	
	private bool OnEventTriggered(Event evt)
	{
		// Both counter kinds send themselves under the "counter" key, so one of these casts comes
		// back null, depending on the sender.
		EventCounter counter = evt.data["counter"] as EventCounter;
		EventBool boolCounter = evt.data["counter"] as EventBool;
		
		// The integer counter is tried first. The boolean test runs only when the event did not
		// come from _counter.
		if (_counter != null && _counter == counter)
		{
			if (_counter.value == _intValue)
			{
				TriggerResult();
			}
		}
		else if (_boolTest != null && _boolTest == boolCounter)
		{
			if (_boolTest.value == _boolValue)
			{
				TriggerResult();
			}
		}
		
		return false;
	}
}
