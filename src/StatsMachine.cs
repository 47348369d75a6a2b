using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Class that keeps track of game stats that will be used
/// to generate the story of the game.
/// </summary>
class StatsMachine
{
	//A reference to the faction we're keeping track of.
	private Faction _faction = null;

	//Generic hashtable to store our stats.
	private Hashtable _stats = new Hashtable();

	/// <summary>
	/// Constructor.  Pass in the faction that we're keeping track of.
	/// </summary>
	/// <param name="faction">Faction to track.</param>
	public StatsMachine(Faction faction)
	{
		// Handlers are registered once per instance and are never removed in this class, so each
		// StatsMachine keeps receiving events for as long as the manager holds these delegates.
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.SQUAD_DEFEATED,
											   OnSquadDefeated);
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.POI_CAPTURED,
											   OnPOICaptured);
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.SPELL_CAST, 
											   OnSpellCast);
		
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.POI_LOST,
											   OnPOILost);
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.HERO_MOVED,
											   OnSquadMoved);
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.SQUAD_HEALED,
											   OnSquadHealed);
		// NumTurns is counted when a turn begins for this faction, even though the handler is
		// named for turn end.
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.TURN_BEGAN,
											   OnTurnEnded);

		// The faction is assigned after registration, so an event raised during construction would
		// compare against null.
		_faction = faction;
	}

	/// <summary>
	/// Returns a list of strings that compose the story of the player's game.
	/// </summary>
	/// <returns>Game stats as strings.</returns>
	public string[] GetStatsText()
	{
		// The order here is the order the summary lines are shown; missing stats read as "0".
		string[] ret = 
		{
			StringTable.GetString("STATS.NUMBER_OF_TURNS",GetStat("NumTurns")),
			StringTable.GetString("STATS.ENEMIES_KILLED",GetStat ("EnemiesKilled")),
			StringTable.GetString("STATS.UNITS_LOST",GetStat("UnitsLost")),
			StringTable.GetString("STATS.SPELLS_USED",GetStat("SpellsCast")),
			StringTable.GetString("STATS.POIS_CAPTURED",GetStat("POIsCaptured")),
			StringTable.GetString("STATS.POIS_LOST",GetStat("POIsLost")),
			StringTable.GetString("STATS.DISTANCE_TRAVELLED",GetStat("DistanceTravelled")),
			StringTable.GetString("STATS.TIMES_HEALED",GetStat("TimesHealed"))
		};

		return ret;
	}

	/// <summary>
	/// Saves stats to a string in a comma-delimited format.  The stats can
	/// be comprised of any ASCII string.
	/// </summary>
	/// <returns></returns>
	public string Serialize()
	{
		// Output looks like "NumTurns,5,EnemiesKilled,2,", with a trailing comma after the last
		// value. Entry order follows Hashtable enumeration and is not stable.
		string ret = string.Empty;
		foreach(DictionaryEntry de in _stats)
		{
			// Every value is cast to int, so only ints may be stored in _stats or this cast
			// throws.
			ret = ret + (string)de.Key + "," + ((int)de.Value).ToString() + ",";
		}
		return ret;
	}

	/// <summary>
	/// Loads stats into the hashtable from a comma-delimited string.
	/// </summary>
	/// <param name="str">String to pull stats from.</param>
	public void Deserialize(string str)
	{
		string[] strArr = GameStateManager.ParseArray(str);
		// Stops at i+1 < Length, so an odd trailing element such as the empty piece after a final
		// comma is skipped. Loaded values overwrite existing ones and do not clear stats absent
		// from the string.
		for(int i = 0; i+1 < strArr.Length; i+=2)
		{//Make sure we don't get an out of bounds exception while looping
			_stats[strArr[i]] = GameStateManager.ParseInt(strArr[i+1]);
		}
	}

	/// <summary>
	/// Adds one to the existing value for a statID.  If the stat doesn't exist,
	/// a new stat will be created.
	/// </summary>
	/// <param name="statID">Stat to increment.</param>
	private void IncrementStat(string statID)
	{
		//Make sure the key exists
		if(_stats.Contains(statID) == false)
		{//Doesn't exist, so add it.
			_stats[statID] = 0;
		}
		// The value is unboxed as int; a stored value of any other type would throw here.
		_stats[statID] = ((int)(_stats[statID])) + 1;
	}

	//Gets a specific stat out of the table.  Returns a string for use with
	//the StringTable.
	private string GetStat(string statID)
	{
		if(_stats.Contains(statID) == false)
		{
			return "0";
		}
		return _stats[statID].ToString();
	}

	#region EventHandlers
	
	//Event handler for squad defeated events.  See EventManager for more
	//information.
	private bool OnSquadDefeated(Event e)
	{
		// Only one stat changes per battle: a win by our faction takes precedence, so a battle
		// where our faction is both winner and loser counts only as a kill.
		Squad winner = e.data["winner"] as Squad;
		Squad loser = e.data["loser"] as Squad;
		//Make sure our faction player won the battle
		if(winner != null && winner.faction == _faction)
		{
			IncrementStat("EnemiesKilled");
		}
		//See if our faction lost the battle
		else if(loser != null && loser.faction == _faction)
		{
			IncrementStat("UnitsLost");
		}
		return false;
	}

	//Event handler for POI captured events.  See EventManager for more
	//information.
	private bool OnPOICaptured(Event e)
	{
		Faction factionRef = e.data["factionRef"] as Faction;
		//See if our faction captured this POI
		if(factionRef != null && factionRef == _faction)
		{
			IncrementStat("POIsCaptured");
		}
		return false;
	}

	//Event handler for spell cast events.  See EventManager for more
	//information.
	private bool OnSpellCast(Event e)
	{
		//We don't know the caster by faction, so get out the squad ref.
		Squad squad = e.data["squad"] as Squad;

		//See if our faction cast this spell
		if(squad != null && squad.faction == _faction)
		{
			IncrementStat("SpellsCast");
		}
		return false;
	}

	//Event handler for POI lost events.  See EventManager for more
	//information.
	private bool OnPOILost(Event e)
	{
		Faction factionRef = e.data["factionRef"] as Faction;
		//See if our faction lost this POI
		if(factionRef != null && factionRef == _faction)
		{
			IncrementStat("POIsLost");
		}
		return false;
	}

	//Event handler for squad moved events.  See EventManager for more
	//information.
	private bool OnSquadMoved(Event e)
	{
		Squad moved = e.data["squad"] as Squad;
		//See if this squad's faction is the same as the faction we're tracking
		if(moved != null && moved.faction == _faction)
		{
			// Each move event adds one, so this counts moves rather than measured distance.
			IncrementStat("DistanceTravelled");
		}
		return false;
	}

	//Event handler for squad healed events.  See EventManager for more
	//information.
	private bool OnSquadHealed(Event e)
	{
		// This event uses the key "squadRef", unlike the "squad" key in the spell and move events.
		Squad healed = e.data["squadRef"] as Squad;
		//See if this squad's faction is the same as the faction we're tracking
		if(healed != null && healed.faction == _faction)
		{
			IncrementStat("TimesHealed");
		}
		return false;
	}

	//Event handler for turn events.  See EventManager for more
	//information.
	private bool OnTurnEnded(Event e)
	{
		Faction factionRef = e.data["factionRef"] as Faction;
		//See if this is our faction's turn
		if(factionRef != null && factionRef == _faction)
		{
			IncrementStat("NumTurns");
		}
		return false;
	}
	#endregion
}
