/*
 * Changes an event counter: it adds _amount when _increment is set, and otherwise overwrites the
 * counter with _amount.
 */
using UnityEngine;

public class EA_IncrementCounter : EventAction
{
	public EventCounter _counter;
	public int _amount;
	public bool _increment;
	
	public override void DoAction(EventCondition condition)
	{
		if (_increment)
		{
			_counter.IncrementValue(_amount);
		}
		else
		{
			_counter.SetValue(_amount);
		}
	}
}
