/*
 * Unlocks an achievement when a minotaur champion squad is defeated while exactly three towns have
 * been captured during the local player's current turn. Each turn start resets the town count and
 * records whether it is the local player's turn. Both values are saved as keys.
 */
using UnityEngine;

public class AchievementRelentlessAssault : Achievement {
	int _townsThisTurn;

	bool _currentlyPlayerTurn;

	public override string achievementTag {
		get {
			return "ACHIEVEMENT_RELENTLESS_ASSAULT";
		}
	}
	
	public override string achievementID {
		get {
			return "455694";
		}
	}

	protected override void OnPOICaptured (POI poi, Squad squad)
	{
		// Captures outside the local player's turn are not counted. During that turn, a town
		// capture by a squad of any faction is counted.
		if( !_currentlyPlayerTurn ) {
			return;
		}

		if( poi.specificType == Constants.MapMode.POI_TYPE.TOWN ) {
			_townsThisTurn++;
		}
	}

	protected override void OnSquadDefeated (Squad loser, Squad winner)
	{
		// The defeat may come from either side. With four towns captured, the count has passed 3
		// and nothing unlocks.
		if( loser.squadProperties.squadType == Constants.UNIT_TYPES.MINOTAUR_CHAMPION && _townsThisTurn == 3 ) {
			UnlockAchievement();
		}
	}

	protected override void OnTurnBegan (Faction faction)
	{
		_townsThisTurn = 0;

		Faction localFaction = MapModeManager.GetInstance().localPlayerFaction;
		if( faction == localFaction ) {
			_currentlyPlayerTurn = true;
		} else {
			_currentlyPlayerTurn = false;
		}
	}

	enum PGS_MEMBERS {
		TOWNS_THIS_TURN = 0,
		CURRENTLY_PLAYER_TURN,

		COUNT
	};

	public override int GetKeyCount() {
		return (int)PGS_MEMBERS.COUNT;
	}

	public override string GetValue(int key) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.TOWNS_THIS_TURN:
			return _townsThisTurn.ToString();
		case PGS_MEMBERS.CURRENTLY_PLAYER_TURN:
			return _currentlyPlayerTurn.ToString();
		}
		return string.Empty;
	}
	
	public override bool SetValue(int key, string value) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.TOWNS_THIS_TURN:
			_townsThisTurn = GameStateManager.ParseInt( value );
			return true;
		case PGS_MEMBERS.CURRENTLY_PLAYER_TURN:
			_currentlyPlayerTurn = GameStateManager.ParseBool( value );
			return true;
		}
		return false;
	}
}
