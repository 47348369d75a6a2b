/*
 * Counts the local player's tower captures within one turn and unlocks an achievement when the
 * count reaches six. The count is reset whenever any turn begins and is saved as one key.
 */
using UnityEngine;

public class AchievementMadWizardConvention : Achievement {
	int _towersCapturedThisTurn = 0;

	public override string achievementTag {
		get {
			return "ACHIEVEMENT_WIZARD_CONVENTION";
		}
	}
	
	public override string achievementID {
		get {
			return "455784";
		}
	}

	protected override void OnTurnBegan (Faction faction)
	{
		// Resets on every faction's turn start, not only the local player's.
		_towersCapturedThisTurn = 0;
	}

	protected override void OnPOICaptured (POI poi, Squad squad)
	{
		if( squad.faction == _localPlayerFaction && poi.specificType == Constants.MapMode.POI_TYPE.TOWER ) {
			_towersCapturedThisTurn++;

			// Equality fires once, on the sixth capture; a seventh capture in the same turn does
			// not unlock again.
			if( _towersCapturedThisTurn == 6 ) {
				UnlockAchievement();
			}
		}
	}

	enum PGS_MEMBERS {
		TOWERS_CAPTURED_THIS_TURN = 0,

		COUNT
	};

	public override int GetKeyCount() {
		return (int)PGS_MEMBERS.COUNT;
	}

	public override string GetValue(int key) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.TOWERS_CAPTURED_THIS_TURN:
			return _towersCapturedThisTurn.ToString();
		}
		return string.Empty;
	}
	
	public override bool SetValue(int key, string value) {
		switch( (PGS_MEMBERS)key ) { 
		case PGS_MEMBERS.TOWERS_CAPTURED_THIS_TURN:
			_towersCapturedThisTurn = GameStateManager.ParseInt( value );
			return true;
		}
		return false;
	}
}
