/*
 * Sets an event boolean to a fixed value without sending a change event.
 */
using UnityEngine;

public class EA_BoolCounter : EventAction
{
	public EventBool _counter;
	public bool _setTo;
	
	public override void DoAction(EventCondition condition)
	{
		_counter.value = _setTo;
	}
}
