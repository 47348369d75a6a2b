/*
 * Unlocks an achievement when the mission is accomplished and none of the squads in originalUnits
 * was defeated. One defeat sets _failed, which is saved as one key.
 */
using UnityEngine;

public class AchievementCannonFodder : Achievement {
	public Squad[] originalUnits;

	bool _failed = false;

	public override string achievementTag {
		get {
			return "ACHIEVEMENT_CANNON_FODDER";
		}
	}
	
	public override string achievementID {
		get {
			return "455754";
		}
	}

	protected override void OnSquadDefeated (Squad loser, Squad winner)
	{
		// Any match sets _failed; only loading a saved value changes it back.
		foreach( Squad squad in originalUnits ) {
			if( squad == loser ) {
				_failed = true;
			}
		}
	}

	protected override void OnMissionAccomplished() {
		if( !_failed ) {
			UnlockAchievement();
		}
	}	

	enum PGS_MEMBERS {
		FAILED = 0,

		COUNT
	};

	public override int GetKeyCount() {
		return (int)PGS_MEMBERS.COUNT;
	}

	public override string GetValue(int key) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.FAILED:
			return _failed.ToString();
		}
		return string.Empty;
	}
	
	public override bool SetValue(int key, string value) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.FAILED:
			_failed = GameStateManager.ParseBool( value );
			return true;
		}
		return false;
	}
}
