/*
 * Unlocks this achievement whenever a mission-accomplished event arrives, with no other condition.
 */
using UnityEngine;

public class AchievementMultiplayerVictory : Achievement {
	public override string achievementTag {
		get {
			return "ACHIEVEMENT_MULTIPLAYER_VICTORY";
		}
	}
	
	public override string achievementID {
		get {
			return "455674";
		}
	}

	protected override void OnMissionAccomplished() {
		UnlockAchievement();
	}	
}
