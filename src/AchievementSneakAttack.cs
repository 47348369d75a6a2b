/*
 * Unlocks an achievement when a rogue squad defeats a gorgon elder squad, whichever faction the
 * rogue belongs to.
 */
using UnityEngine;

public class AchievementSneakAttack : Achievement {
	public override string achievementTag {
		get {
			return "ACHIEVEMENT_SNEAK_ATTACK";
		}
	}
	
	public override string achievementID {
		get {
			return "455724";
		}
	}

	protected override void OnSquadDefeated (Squad loser, Squad winner)
	{
		if( winner.squadProperties.squadType == Constants.UNIT_TYPES.ROGUE
		   && loser.squadProperties.squadType == Constants.UNIT_TYPES.GORGON_ELDER ) {
			UnlockAchievement();
		}
	}
}
