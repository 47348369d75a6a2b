/*
 * Counts monastery captures and unlocks an achievement at mission end if there was at most one.
 * The count is saved as one key.
 */
using UnityEngine;

public class AchievementMonkShortage : Achievement {
	int _monasteriesCaptured;
	public override string achievementTag {
		get {
			return "ACHIEVEMENT_MONK_SHORTAGE";
		}
	}
	
	public override string achievementID {
		get {
			return "455734";
		}
	}

	protected override void OnPOICaptured (POI poi, Squad squad)
	{
		// Captures by any faction count, and each capture of the same monastery adds one.
		if( poi.specificType == Constants.MapMode.POI_TYPE.MONASTERY ) {
			_monasteriesCaptured++;
		}
	}

	protected override void OnMissionAccomplished() {
		// Example: zero or one capture unlocks; two captures do not.
		if( _monasteriesCaptured <= 1 ) {
			UnlockAchievement();
		}
	}	

	enum PGS_MEMBERS {
		MONASTERIES_CAPTURED = 0,
		
		COUNT
	};
	
	public override int GetKeyCount() {
		return (int)PGS_MEMBERS.COUNT;
	}
	
	public override string GetValue(int key) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.MONASTERIES_CAPTURED:
			return _monasteriesCaptured.ToString();
		}
		return string.Empty;
	}
	
	public override bool SetValue(int key, string value) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.MONASTERIES_CAPTURED:
			_monasteriesCaptured = GameStateManager.ParseInt( value );
			return true;
		}
		return false;
	}
}
