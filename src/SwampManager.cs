/*
 * Applies swamp damage whenever a squad ends a move on a swamp cell. It listens for HERO_MOVED
 * from Start. For a live, non-replay move onto a new swamp cell, by a squad that takes swamp
 * damage and is above 10% of max health, it removes 20% of max health and shows the damage effect.
 * Health is then kept at or above the 10% floor.
 */
using UnityEngine;


public class SwampManager : MonoBehaviour
{
	public int swampDamagePerMove = 1;
	
	//-------------------------------------------------------------
	void Start()
	{
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.HERO_MOVED, OnSquadMoved);
	}

	//-------------------------------------------------------------
	private bool OnSquadMoved(Event evt)
	{
		Squad squad = evt.sender as Squad;
		Map.Cell oldCell = evt.data["oldPosition"] as Map.Cell;
		// Replayed moves are skipped, so replaying a turn does not apply the damage a second time.
		bool replay = (bool)evt.data["replay"];

		// check if the squad is still alive
		if(squad != null && !replay && squad.cellPosition.terrainType == Constants.TERRAIN_TYPES.SWAMP && squad.squadProperties.takesSwampDamage && (object)squad.cellPosition != (object)oldCell && squad.health > 0.1f * squad.squadProperties.maxHealth)
		{
			// The (object) casts in the test compare cell references, so damage applies only when
			// the squad actually left its old cell.
			int damageAmount = Mathf.RoundToInt(squad.squadProperties.maxHealth * 0.2f);

			squad.health -= damageAmount;
			squad.PlayDamagedEffect(damageAmount, squad.squadProperties.maxHealth,  new Color(1, 0, 1));
			// Worked example: with max health 50 the floor is 5 and the damage is 10. A squad at
			// 12 drops to 2 and is raised back to 5. A squad at 5 or less is not damaged at all.
			if(squad.health <= 0.1f * squad.squadProperties.maxHealth)
				squad.health = Mathf.FloorToInt(0.1f * squad.squadProperties.maxHealth);
		}
		return false;
	}
} // END SwampManager CLASS
