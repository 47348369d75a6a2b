/*
 * Passes when _boolCounter is set and its _value equals _boolCounterTestValue; an unset counter
 * fails.
 */
using UnityEngine;

public class EventTestBool : EventTest 
{
	public EventBool _boolCounter;
	public bool _boolCounterTestValue;
	
	protected override bool TestCondition()
	{
		return (_boolCounter != null) && (_boolCounter._value == _boolCounterTestValue);
	}
}
