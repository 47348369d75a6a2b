/*
 * Moves a squad straight to the map cell under a target transform. It can optionally shift to the
 * nearest open cell instead of the exact one.
 */
using UnityEngine;

public class EA_MoveUnit : EventAction
{
	public Squad _squad;
	public Transform _newPosition;
	public bool _findNearestSafeSpot;
	
	public override void DoAction(EventCondition condition)
	{
		Map map = _squad.map;
		Map.Cell newCell = map.GetCell(_newPosition.position);
		
		if (_findNearestSafeSpot)
		{
			newCell = map.FindNearestOpenCell(newCell, _squad);
		}
		
		_squad.cellPosition = newCell;
	}
}
