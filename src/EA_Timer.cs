/*
 * Writes a named timer's duration into a static table shared by all timers. Awake seeds the entry
 * with -1, the same value as an unset seconds field.
 */
using System.Collections;
using UnityEngine;

public class EA_Timer : EventAction
{
	public static Hashtable _timers = new Hashtable();
	
	public string uniqueName = "Timer1";
	public float seconds = -1.0f;
	
	public override void DoAction(EventCondition condition)
	{
		_timers[uniqueName] = seconds;
	}
	
	private void Awake()
	{
		_timers[uniqueName] = -1.0f;
	}
}
