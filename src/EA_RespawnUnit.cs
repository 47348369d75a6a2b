/*
 * Revives a squad with a share of its max health and gives its turn back. A locked squad is also
 * unlocked and placed on the nearest open cell.
 */
using UnityEngine;

public class EA_RespawnUnit : EventAction
{
	public Squad _unit;
	public int _health = -1;
	
	public override void DoAction(EventCondition condition)
	{
		int health = 10;
		
		if (_health != -1)
		{
			health = _health;
		}
		
		// Health is set in tenths of max, and -1 means full. For example, _health 4 with maxHealth
		// 25 gives 25 * 4 / 10 = 10.
		_unit.health = Mathf.RoundToInt((float)_unit.squadProperties.maxHealth * (float)health / 10.0f);
		
		if (_unit.isLocked)
		{
			_unit.isLocked = false;
			_unit.cellPosition = _unit.map.FindNearestOpenCell(_unit.cellPosition, _unit);
			ForestManager forestManager = MapModeManager.GetInstance().forestManager;
			forestManager.DetermineVisibility(_unit.cellPosition.forest);
		}
	
		_unit.usedTurn = false;
	}
}
