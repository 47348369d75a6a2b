/*
 * Classifies what occupies a map cell from the acting squad's point of view, then looks up the
 * action for that class in the targets array set on the component. The first matching entry whose
 * action passes CanPerformAction wins, so entry order is a priority order. CanPerformAction
 * applies the health and range checks for heal, attack and capture.
 */
using UnityEngine;

[System.Serializable]
public class TargettingInfo : MonoBehaviour
{
	public enum TARGET_TYPE
	{
		FRIENDLY_SQUAD,
		ENEMY_SQUAD,
		CONTROLLED_POI,
		UNCONTROLLED_POI,
		EMPTY_CELL,
		TRAVEL_POI,
		NONE
	}
	
	public enum ACTION_TYPE
	{
		ATTACK,
		HEAL,
		CAPTURE,
		USE,
		MOVE,
		NONE
	}
	
	[System.Serializable]
	public class Target
	{
		public TARGET_TYPE targetType;
		public ACTION_TYPE actionType;
		public bool stop = true;
		public bool passThrough = true;
	}
	
	public Target[] targets;
	
	public ACTION_TYPE GetActionForTarget(Squad hero, Map.Cell target, bool stop)
	{
		TARGET_TYPE targetType = TARGET_TYPE.EMPTY_CELL;
		if (target.squad != null && target.squad.IsVisibleTo(hero.faction) )
		{
			Squad squad = target.squad;
			targetType = squad.IsAlliedWith(hero) ? TARGET_TYPE.FRIENDLY_SQUAD : TARGET_TYPE.ENEMY_SQUAD;
			// The acting squad's own cell is treated as an empty cell. A squad hidden from the
			// hero's faction falls through to the POI check.
			if (squad == hero) targetType = TARGET_TYPE.EMPTY_CELL;
		}
		else if (target.poi != null)
		{
			POI poi = target.poi;
			if (poi.poiType == POI.POI_TYPE.TRAVEL)
			{
				targetType = TARGET_TYPE.TRAVEL_POI;
			}
			else
			{
				targetType = poi.IsUnderTheControlOf(hero.faction)  ? 
					TARGET_TYPE.CONTROLLED_POI : 
					TARGET_TYPE.UNCONTROLLED_POI;
				// Blocker POIs map to NONE.
				if (poi.poiType == POI.POI_TYPE.BLOCKER) targetType = TARGET_TYPE.NONE;
			}
		}
		
		foreach (Target t in targets)
		{
			// The stop flag chooses between entries meant for the path's final cell and entries
			// meant for cells passed through.
			if (t.targetType == targetType && ((stop && t.stop) || (!stop && t.passThrough)))
			{
				if (CanPerformAction(t.actionType, hero, target)) return t.actionType;
			}
		}
		
		return ACTION_TYPE.NONE;
	}
	
	/// <summary>
	/// Determines if the hero can perform its action on the specified cell (e.g.,
	/// heal a friendly unit who is at maximum health)
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance can target the specified hero cell; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='hero'>
	/// The acting squad.
	/// </param>
	public bool CanTarget(Squad hero, Map.Cell cell)
	{
		ACTION_TYPE action = GetActionForTarget(hero, cell, true);
		return CanPerformAction(action, hero, cell);
	}

	bool CanPerformAction(ACTION_TYPE action, Squad hero, Map.Cell cell)
	{
		// Actions other than heal, attack and capture pass without checks.
		int distance = hero.map.Distance(hero.cellPosition, cell);

		if (action == ACTION_TYPE.HEAL)
		{
			// Heal is rejected when there is no squad, when displayHealth is 10 or more, or when
			// health is already at maximum.
			if (cell == null || cell.squad == null || 
			    cell.squad.displayHealth >= 10 || 
			    cell.squad.health == cell.squad.maxHealth)
				return false;
		}
		else if (action == ACTION_TYPE.ATTACK)
		{
			if (distance < hero.squadProperties.minAttackRange || 
			    distance > hero.squadProperties.maxAttackRange)
				return false;
		}
		else if (action == ACTION_TYPE.CAPTURE)
		{
			if (cell.poi == null) return false;
			// Travel POIs can be captured only from an adjacent cell (distance 1 or less); other
			// POIs use the attack range.
			if (cell.poi.poiType == POI.POI_TYPE.TRAVEL)
			{
				if (distance > 1.0f) return false;
			}
			else if (	distance < hero.squadProperties.minAttackRange || 
			    	distance > hero.squadProperties.maxAttackRange)
			{
				return false;
			}
		}

		return true;
	}
}
