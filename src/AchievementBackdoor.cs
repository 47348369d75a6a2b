/*
 * Unlocks an achievement once the local player's flyer squads have captured every POI in
 * everythingOnCabusIsland, in any order and across turns. Each capture marks its slot in a
 * parallel bool array, which is saved and restored as one array-valued key.
 */
using UnityEngine;

public class AchievementBackdoor : Achievement {
	public POI[] everythingOnCabusIsland;

	/// <summary>
	/// Slot i is true once POI i of everythingOnCabusIsland has been captured; sized in Awake.
	/// </summary>
	private bool[] _isCaptured;

	public override string achievementTag {
		get {
			return "ACHIEVEMENT_BACKDOOR";
		}
	}
	
	public override string achievementID {
		get {
			return "455764";
		}
	}

	protected override void OnPOICaptured( POI poi, Squad squad )
	{		
		if( squad.faction == _localPlayerFaction && squad.squadProperties.squadType == Constants.UNIT_TYPES.FLYERS ) {
			int index = GetPOIIndex( poi );
			// A POI not in the list gives -1 and is ignored.
			if( index != -1 ) {
				_isCaptured[ index ] = true;
				
				if( AllCaptured() ) {
					UnlockAchievement();
				}
			}
		}
	}

	int GetPOIIndex( POI poi ) {
		for( int i = 0; i < everythingOnCabusIsland.Length; i++ ) {
			if( everythingOnCabusIsland[ i ] == poi ) {				
				return i;
			}
		}
		return -1;
	}

	bool AllCaptured() {
		for( int i = 0; i < _isCaptured.Length; i++ ) {
			if( _isCaptured[ i ] == false ) {
				return false;
			}
		}
		// An empty list counts as all captured.
		return true;
	}

	void Awake() {
		_isCaptured = new bool[ everythingOnCabusIsland.Length ];
	}

	enum PGS_MEMBERS {
		IS_CAPTURED = 0,

		COUNT
	};

	public override int GetKeyCount() {
		return (int)PGS_MEMBERS.COUNT;
	}

	public override string GetValue(int key) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.IS_CAPTURED:
			string[] stringArray = new string[ _isCaptured.Length ];
			for( int i = 0; i < _isCaptured.Length; i++ ) {
				stringArray[ i ] = _isCaptured[ i ].ToString();
			}
			return GameStateManager.ArrayToString( stringArray );
		}
		return string.Empty;
	}
	
	public override bool SetValue(int key, string value) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.IS_CAPTURED:
			string[] stringArray = GameStateManager.ParseArray( value );
			// Only _isCaptured.Length entries of the parsed array are read.
			for( int i = 0; i < _isCaptured.Length; i++ ) {
				_isCaptured[ i ] = GameStateManager.ParseBool( stringArray[ i ] );
			}
			return true;
		}
		return false;
	}
}
