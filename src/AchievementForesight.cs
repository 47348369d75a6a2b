/*
 * Unlocks an achievement when a SQUAD_ENCOUNTERED event names a monk squad of the local player as
 * the revealer.
 */
using UnityEngine;

public class AchievementForesight : Achievement {
	public override string achievementTag {
		get {
			return "ACHIEVEMENT_FORESIGHT";
		}
	}
	
	public override string achievementID {
		get {
			return "455794";
		}
	}

	protected override void RegisterForEvents ()
	{
		// Called from the base Start, so this listener is added alongside the shared ones.
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.SQUAD_ENCOUNTERED, new EventManager.EventCallback(OnSquadEncountered));	
	}

	bool OnSquadEncountered(Event evt) {
		Squad revealingSquad = evt.data[ "revealer" ] as Squad;

		// Events without a revealer squad are ignored.
		if( revealingSquad == null ) {
			return false;
		}
		
		if( revealingSquad.faction == _localPlayerFaction && revealingSquad.squadProperties.squadType == Constants.UNIT_TYPES.MONK ) {
			UnlockAchievement();
		}
		return false;
	}
}
