/*
 * Unlocks an achievement as soon as a militia squad of the local player captures a keep.
 */
using UnityEngine;

public class AchievementMilitiaCapture : Achievement {
	public override string achievementTag {
		get {
			return "ACHIEVEMENT_MILITIA_CAPTURE";
		}
	}
	
	public override string achievementID {
		get {
			return "455814";
		}
	}
	
	protected override void OnPOICaptured (POI poi, Squad squad)
	{
		if( squad.faction == _localPlayerFaction 
		   && squad.squadProperties.squadType == Constants.UNIT_TYPES.MILITIA
		   && poi.specificType == Constants.MapMode.POI_TYPE.KEEP ) {
			
			UnlockAchievement();	
		}
	}
}
