using UnityEngine;
using System;
using System.Collections;

//EventCondition
public class EC_EnterLeaveArea : EventCondition
{
	public Squad _squad;
	public Faction _faction;
	public Transform[] _positions;	
	public bool _entireForest;
	public bool _onEnter;
	public bool _onMoveFinished = true;

	ArrayList	_cellSet;
	

	//Initialize
	override protected void Start() 
	{

		// Chooses whether to react once the move has finished or as soon as it starts.
		if(_onMoveFinished)
		{
			AddEvent(EVENT_TYPES.HERO_MOVE_FINISHED, OnEventTriggered);			
		}
		else
		{
			AddEvent(EVENT_TYPES.HERO_MOVE_STARTED, OnEventTriggered);
		}
		AddEvent(EVENT_TYPES.MAP_STARTED, OnMapStarted);			
		
		// This extra check and reset is necessary since we don't want it to pick up things under the splash
	    // screen, and we have to wait till next scenario to move the squads out of the way.  It should be the
		// exact same behavior.  Some scenarios don't use the islandSplashPrefab though so we need this check 
		// here for the scenarios where it's not being done. August 2009
		if (_positions != null)
		{
			// Positions already at y -1000 are taken as done, so each transform is scaled and
			// moved down only once.
			float sprScale = Platform.GetInstance().spriteScale;
			foreach(Transform t in _positions)
			{
				if (t.position.y != -1000)
				{
					t.position = new Vector3(t.position.x * sprScale, -1000, t.position.z * sprScale);
				}
			}
		}
	}

	/// <summary>
	/// Turns the marker positions into map cells once the map exists; positions with no cell are
	/// dropped.
	/// </summary>
	protected bool OnMapStarted(Event evt)
	{
		Map	map = MapModeManager.GetInstance().groundMap;
		_cellSet = new ArrayList();
		for (int i = 0; i < _positions.Length; i++)
		{
			Map.Cell	cell = map.GetCell(_positions[i].position);
			if (cell != null)
			{
				_cellSet.Add(cell);
			}
		}
		
		return false;
	}
	
	protected bool OnEventTriggered(Event evt)
	{
		_lastEvent = evt;
		Squad squad = evt.data["squad"] as Squad;
		
		Map.Cell oldPosition = evt.data["oldPosition"] as Map.Cell;
		Map.Cell newPosition = squad.cellPosition;	

		// On a move start the squad is still on its old cell, so the event's cell is the
		// destination and the two are swapped.
		if (!_onMoveFinished)
		{
			newPosition = oldPosition;
			oldPosition = squad.cellPosition;
		}

		// Checked after the swap, since squad.cellPosition is read before this test and a null
		// squad would throw first.
		if ((squad == null) || (newPosition == null) || (oldPosition == null) || (_cellSet == null))
		{
			return false;
		}
		
		if (_squad != null)
		{
			if (_squad != squad)
			{
				return false;
			}
		}		
		
		// The faction filter only applies when no single squad is chosen.
		if (_squad == null && _faction != null)
		{
			if (_faction != squad.faction)
			{
				return false;
			}
		}

		if (_onEnter)
		{
			if (_entireForest)
			{
				// Forest 0 counts as no forest. Moving between two cells of the same forest does
				// not count as entering.
				int	newForest = newPosition.forest;
				if (newForest != 0 && newForest != oldPosition.forest)
				{
					// An empty cell set means any forest counts; otherwise the new forest has to
					// hold at least one marked cell.
					if (_cellSet.Count == 0)
					{
						TriggerResult();
					}
					else
					{
						foreach(Map.Cell cell in _cellSet)
						{
							if (cell.forest == newForest)
							{
								TriggerResult();
								break;
							}
						}
					}
				}
			}
			else
			{
				// Fires only when crossing the border inward, not when moving between two marked
				// cells.
				if (!_cellSet.Contains(oldPosition) && _cellSet.Contains(newPosition))
				{
					TriggerResult();
				}
			}
		}
		else
		{
			if (_entireForest)
			{
				// Leaving is the mirror case: the old cell is in a forest and the new cell is not
				// in that same forest.
				int	curForest = oldPosition.forest;
				if (curForest != 0 && newPosition.forest != curForest)
				{
					if (_cellSet.Count == 0)
					{
						TriggerResult();
					}
					else
					{
						foreach(Map.Cell cell in _cellSet)
						{
							if (cell.forest == curForest)
							{
								TriggerResult();
								break;
							}
						}
					}
				}
			}
			else
			{
				if (_cellSet.Contains(oldPosition) && !_cellSet.Contains(newPosition))
				{
					TriggerResult();
				}
			}
		}
				
		return false;
	}


}
