/*
 * Fires its results when a combat ends between the configured attacker and defender. A side left
 * null matches any squad.
 */
using UnityEngine;

public class EC_CombatFinished : EventCondition
{
	public Squad attacker;
	public Squad defender;
	
	protected override void Start()
	{
		AddEvent(EVENT_TYPES.COMBAT_FINISHED, OnEventTriggered);
	}
	
	private bool OnEventTriggered(Event evt)
	{
		Squad evtAttacker = evt.data["attacker"] as Squad;
		Squad evtDefender = evt.data["defender"] as Squad;
		
		if (attacker != null && evtAttacker != attacker)
		{
			return false;
		}
		
		if (defender != null && evtDefender != defender)
		{
			return false;
		}
		
		TriggerResult();
		
		return false;
	}
}
