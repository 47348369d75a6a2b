/*
 * Unlocks an achievement as soon as a mad mage squad of the local player captures a tower.
 */
using UnityEngine;

public class AchievementWizardCapture : Achievement {
	public override string achievementTag {
		get {
			return "ACHIEVEMENT_WIZARD_CAPTURE";
		}
	}
	
	public override string achievementID {
		get {
			return "455804";
		}
	}

	protected override void OnPOICaptured (POI poi, Squad squad)
	{
		if( squad.faction == _localPlayerFaction 
		   && squad.squadProperties.squadType == Constants.UNIT_TYPES.MAD_MAGE
		   && poi.specificType == Constants.MapMode.POI_TYPE.TOWER ) {
			
			UnlockAchievement();	
		}
	}
}
