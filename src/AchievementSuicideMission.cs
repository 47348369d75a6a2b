/*
 * Unlocks an achievement at mission end if townAcrossTheBridge was the local player's first town
 * capture. Each other town capture raises _townsCaptured, and once that count is above zero the
 * bridge town can no longer set _success. Both values are saved as keys.
 */
using UnityEngine;

public class AchievementSuicideMission : Achievement {
	public POI townAcrossTheBridge;
	int _townsCaptured;

	bool _success;

	public override string achievementTag {
		get {
			return "ACHIEVEMENT_SUICIDE_MISSION";
		}
	}
	
	public override string achievementID {
		get {
			return "455744";
		}
	}

	protected override void OnPOICaptured (POI poi, Squad squad)
	{
		if( squad.faction == _localPlayerFaction ) {
			// Example: capturing the bridge town first sets _success for good. Capturing another
			// town first makes the count 1, so a later capture of the bridge town only adds to the
			// count.
			if( _townsCaptured == 0 && poi == townAcrossTheBridge ) {
				_success = true;
			} else  if( poi.specificType == Constants.MapMode.POI_TYPE.TOWN ) {
				_townsCaptured++;
			}
		}
	}

	protected override void OnMissionAccomplished() {
		if( _success ) {
			UnlockAchievement();
		}
	}	

	enum PGS_MEMBERS {
		TOWNS_CAPTURED = 0,
		SUCCESS,
		
		COUNT
	};
	
	public override int GetKeyCount() {
		return (int)PGS_MEMBERS.COUNT;
	}
	
	public override string GetValue(int key) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.TOWNS_CAPTURED:
			return _townsCaptured.ToString();
		case PGS_MEMBERS.SUCCESS:
			return _success.ToString();
		}
		return string.Empty;
	}
	
	public override bool SetValue(int key, string value) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.TOWNS_CAPTURED:
			_townsCaptured = GameStateManager.ParseInt( value );
			return true;
		case PGS_MEMBERS.SUCCESS:
			_success = GameStateManager.ParseBool( value );
			return true;
		}
		return false;
	}

}
