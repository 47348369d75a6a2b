/*
 * Marks each listed squad's turn as used or unused.
 */
using UnityEngine;

public class EA_SetMoved : EventAction
{
	public Squad[] _squads;
	public bool _moved;
	
	public override void DoAction(EventCondition condition)
	{
		foreach (Squad squad in _squads)
		{
			squad.usedTurn = _moved;
		}
	}
}
