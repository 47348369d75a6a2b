/*
 * Unlocks an achievement when the mission is accomplished with a round number of 10 or less.
 */
using UnityEngine;

public class AchievementEfficientGorgonSlayer : Achievement {
	public override string achievementTag {
		get {
			return "ACHIEVEMENT_EFFICIENT_GORGON_SLAYER";
		}
	}
	
	public override string achievementID {
		get {
			return "455714";
		}
	}

	protected override void OnMissionAccomplished() {
		int turnsTaken = (int)MapModeManager.GetInstance().roundNumber;
		if( turnsTaken <= 10 ) {
			UnlockAchievement();
		}
	}	
}
