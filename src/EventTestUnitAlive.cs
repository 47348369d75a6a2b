/*
 * Passes only for a set unit that is not locked and has health above zero.
 */
using UnityEngine;

public class EventTestUnitAlive : EventTest 
{
	public Squad _unit;

	protected override bool TestCondition()
	{
		return _unit != null && !_unit.isLocked && _unit.health > 0;
	}
}
