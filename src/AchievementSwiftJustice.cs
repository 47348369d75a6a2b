/*
 * Unlocks an achievement when the mission is accomplished in the same turn in which the local
 * player captured islandTown. Any turn start clears the flag, so a capture in an earlier turn does
 * not count. The flag and _playerTurn are saved as two keys.
 */
using UnityEngine;

public class AchievementSwiftJustice : Achievement {
	public POI islandTown;

	bool _playerTurn;
	bool _islandTownCapturedThisTurn;

	public override string achievementTag {
		get {
			return "ACHIEVEMENT_SWIFT_JUSTICE";
		}
	}
	
	public override string achievementID {
		get {
			return "455774";
		}
	}
	
	protected override void OnPOICaptured (POI poi, Squad squad)
	{
		if( squad.faction == _localPlayerFaction && poi == islandTown ) {
			_islandTownCapturedThisTurn = true;
		}
	}

	protected override void OnTurnBegan(Faction faction) {
		// Cleared at the start of every faction's turn, including the local player's.
		_islandTownCapturedThisTurn = false;
	}

	protected override void OnMissionAccomplished() {
		if( _islandTownCapturedThisTurn ) {
			UnlockAchievement();
		}
	}

	enum PGS_MEMBERS {
		PLAYER_TURN = 0,
		ISLAND_TOWN_CAPTURED_THIS_TURN,

		COUNT
	};

	public override int GetKeyCount() {
		return (int)PGS_MEMBERS.COUNT;
	}
	
	public override string GetValue(int key) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.PLAYER_TURN:
			return _playerTurn.ToString();
		case PGS_MEMBERS.ISLAND_TOWN_CAPTURED_THIS_TURN:
			return _islandTownCapturedThisTurn.ToString();
		}
		return string.Empty;
	}
	
	public override bool SetValue(int key, string value) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.PLAYER_TURN:
			_playerTurn = GameStateManager.ParseBool( value );
			return true;
		case PGS_MEMBERS.ISLAND_TOWN_CAPTURED_THIS_TURN:
			_islandTownCapturedThisTurn = GameStateManager.ParseBool( value );
			return true;
		}
		return false;
	}
}
