/*
 * Sets a switch-type point of interest on or off.
 */
using UnityEngine;

public class EA_SetSwitch : EventAction
{
	public POI _switch;
	public bool _value;
	
	public override void DoAction(EventCondition condition)
	{
		_switch.SetSwitchState(_value);
	}
}
