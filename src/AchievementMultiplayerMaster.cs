/*
 * Declares this achievement's tag, its ID and a numMPLevels setting of 7; its mission handler does
 * nothing.
 */
using UnityEngine;

public class AchievementMultiplayerMaster : Achievement {
	public int numMPLevels = 7;

	public override string achievementTag {
		get {
			return "ACHIEVEMENT_MULTIPLAYER_MASTER";
		}
	}
	
	public override string achievementID {
		get {
			return "455684";
		}
	}

	protected override void OnMissionAccomplished() {
	}	
}
