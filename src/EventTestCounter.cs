/*
 * Compares the counter's _value with _intCounterTestValue using the chosen Comparison; a missing
 * counter always fails.
 */
using UnityEngine;
using System;

public class EventTestCounter : EventTest 
{
	public EventCounter	_intCounter;
	public int			_intCounterTestValue;
	public Comparison	_comparisonType;
	
	protected override bool TestCondition()
	{
		// Check for bad arguments
		if (_intCounter == null)
		{
			return false;
		}
		
		switch (_comparisonType)
		{
		case Comparison.EqualTo:
			return (_intCounter._value == _intCounterTestValue);
		// The counter is the left operand: LessThan passes when the counter is below the test
		// value, e.g. 2 against 5.
		case Comparison.LessThan:
			return (_intCounter._value < _intCounterTestValue);
		case Comparison.LessThanEqualTo:
			return (_intCounter._value <= _intCounterTestValue);
		case Comparison.GreaterThan:
			return (_intCounter._value > _intCounterTestValue);
		case Comparison.GreaterThanEqualTo:
			return (_intCounter._value >= _intCounterTestValue);
		}
		
		// Reached only for a Comparison value outside the five named cases.
		return false;
	}
	
	public enum Comparison
	{
		EqualTo,
		LessThan,
		LessThanEqualTo,
		GreaterThan,
		GreaterThanEqualTo,
	}
}
