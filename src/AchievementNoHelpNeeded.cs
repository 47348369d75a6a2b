/*
 * Unlocks an achievement when the mission is accomplished without the local player ever capturing
 * a monolith or a monastery. One such capture sets _failed, which is saved as one key.
 */
using UnityEngine;

public class AchievementNoHelpNeeded : Achievement {
	bool _failed;

	public override string achievementTag {
		get {
			return "ACHIEVEMENT_NO_HELP_NEEDED";
		}
	}
	
	public override string achievementID {
		get {
			return "455704";
		}
	}	

	protected override void OnPOICaptured (POI poi, Squad squad)
	{
		if( squad.faction == _localPlayerFaction ) {
			if( poi.specificType == Constants.MapMode.POI_TYPE.MONOLITH || poi.specificType == Constants.MapMode.POI_TYPE.MONASTERY ) {
				// Only a loaded save clears this flag, so one capture rules out the achievement
				// for the rest of the mission.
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
