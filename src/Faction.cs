/*
 * Tracks one side of the map game: its squads, awarded spells, active map spells, combat spell
 * cooldowns and turn flags. Awake picks a controller component by faction type, and squad
 * additions, removals and turn events are forwarded to it. A turn runs from OnTurnBegan, which
 * resets the log, ages spells and cooldowns and notifies squads, to EndTurn, which notifies squads
 * and the controller, sends TURN_ENDED and hands control back to MapModeManager. Saved state goes
 * through the PGS_MEMBERS keys, and loaded cooldowns wait in a cache that PausableUpdate copies in
 * on the next update.
 */
using UnityEngine;
using System;
using System.Collections;

public class Faction : PausableBehaviour, IPartialGameState {
	#region private members
		private Squad _mindControlledUnit;
		private Faction _prevFactionOfMindControlledUnit;
		private int _factionID;
		private IDOL_TYPES _idol = IDOL_TYPES.NONE;
		
		protected FactionController _controller;
		
		private StatsMachine _statsMachine;
	#endregion
	
	#region inspector members
		/// <summary>
		/// Setting a new unit first returns the current one to the faction it came from, then takes
		/// over the new one, so at most one unit is held at a time; assigning null only releases.
		/// </summary>
		public Squad mindControlledUnit {
			get {
				return _mindControlledUnit;
			}
			
			set {
				if (_mindControlledUnit != null) {
					int delta = Mathf.RoundToInt((_mindControlledUnit.maxHealth * 0) / 10.0f);
					if (_mindControlledUnit.health + delta > _mindControlledUnit.maxHealth) {
						_mindControlledUnit.health = _mindControlledUnit.maxHealth;
					}
					else {
						_mindControlledUnit.health += delta;
					}
					
					_mindControlledUnit.SetFaction(_prevFactionOfMindControlledUnit);
				}
				
				// This must be read before SetFaction(this) below, otherwise the stored previous
				// faction would be this faction itself.
				if (value != null) {
					_prevFactionOfMindControlledUnit = value.faction;
				}
				
				_mindControlledUnit = value;
				
				if (_mindControlledUnit != null) {
					_mindControlledUnit.SetFaction(this);
				}
			}
		}

		public int factionID {
			get { return _factionID; }
			set { _factionID = value; }
		}
		/// <summary>
		/// In multiplayer, colors depend on the viewer: the local player's faction gets index 0 and
		/// every other faction gets index 1. Otherwise the index is the faction enum's integer
		/// value.
		/// </summary>
		public Color color {
			get {
				if (MapModeManager.GetInstance().isMultiplayer) {
					if (MapModeManager.GetInstance().localPlayerFaction == this) {
						return Constants.FACTION_COLORS[0];
					}
					return Constants.FACTION_COLORS[1];
				}
				return Constants.FACTION_COLORS[(int)faction];
			}
		}
		public string[] StatsText {
			get {
				return _statsMachine.GetStatsText();
			}
		}

		public eFactionType type = eFactionType.AI;
		public Constants.FACTIONS faction;
		public Faction[] alliedFactions;
		public Squad poiDefender, elitePOIDefender;
		public Texture factionImage;
		public string displayName = "DISPLAY NAME NOT SET";
		public int multiplayerPlayerNumber = -1;

		public TurnLog turnLog {
			get {
				return _turnLog;
			}
		}
		
		public bool isTurnFinished {
			get {
				return _isTurnFinished;
			}
		}

		public bool isTurnStarted {
			get {
				return _isTurnStarted;
			}
		}
		
		/// <summary>
		/// Returns the first squad, in add order, that has not used its turn, or null once every
		/// squad has acted.
		/// </summary>
		public Squad activeSquad {
			get {
				foreach (Squad hero in _heroes) {
					if (!hero.usedTurn) {
						return hero;
					}
				}
				
				return null;
			}
		}

		/// <summary>
		/// When every squad has acted, this falls back to the first squad in add order.
		/// </summary>
		public Squad anySquad
		{
			get {
				Squad squad = activeSquad;
				if (squad == null) {
					squad = _heroes[0] as Squad;
				}
				return squad;
			}
		}

		/// <summary>
		/// Returns the live list rather than a copy, so changes made by callers alter this
		/// faction's roster.
		/// </summary>
		public ArrayList squads
		{
			get {
				return _heroes;
			}
		}
	
		public FactionController controller
		{
			get
			{
				return _controller;
			}
		}
		
		public IDOL_TYPES idol {
			get {
				return _idol;
			}
			set {
				_idol = value;
			}
		}
	#endregion

	#region other members
		protected ArrayList _allies = new ArrayList();
		protected ArrayList _pois = new ArrayList();
		protected ArrayList _heroes = new ArrayList();
		protected ArrayList _spells = new ArrayList();//the ArrayList of awarded spells
		protected ArrayList _activeSpells = new ArrayList();//the ArrayList of the currently active spells
		protected bool _isTurnFinished = true;
		protected bool _isTurnStarted = false;
		private TurnLog _turnLog = new TurnLog();
		private Hashtable _combatSpellCooldowns = new Hashtable(); //This is a map of the spellID to number of turns till the spell can be used
		/// <summary>
		/// Holds cooldowns read from a save, keyed by eSpell, until PausableUpdate copies them into
		/// _combatSpellCooldowns; it is null when nothing is pending.
		/// </summary>
		private Hashtable _cachedCooldowns = null;
	#endregion

	#region spell management
		/// <summary>
		/// Builds a new list on each call, keeping only spells whose giver exists and is unlocked;
		/// spells with no giver are left out.
		/// </summary>
		public ArrayList availableSpells {
			get {
				ArrayList result = new ArrayList();
				
				foreach (Spell spell in _spells) {
					if (spell.giver != null && !spell.giver.isLocked)
						result.Add(spell);
				}
				
				return result;
			}
		}
		
		public ArrayList awardedSpells {
			get {
				return _spells;
			}
		}
		
		/// <summary>
		/// A duplicate is not added to the list again, but the spell is still passed to
		/// SpellDictionary on every call.
		/// </summary>
		public void AddSpell(Spell spell) 
		{
			if (!_spells.Contains(spell)) 
				_spells.Add(spell);
			
			SpellDictionary.AddToDictionary(spell);
		}
		
		/// <summary>
		/// SPELL_LOST is sent only when the spell was actually held.
		/// </summary>
		public void RemoveSpell(Spell spell) 
		{
			if (_spells.Contains(spell)) {
				_spells.Remove(spell);
	
				//send an event for spell getting removed to update the gui
				Hashtable hash = EventManager.GetInstance().tempHashtable;
				hash["faction"] = this;
				hash["spell"] = spell;
				Event ev = new Event(EVENT_TYPES.SPELL_LOST, this, hash);
				ev.Send();
			}
		}
		

		//this is only for map spells
		public void AddToActiveSpells(MapSpell spell) 
		{
			_activeSpells.Add(spell);
		}
		 
		/// <summary>
		/// SPELL_READY is sent with the spell's ID even when the spell was not in the active list.
		/// </summary>
		public void RemoveFromActiveSpells(MapSpell spell) { 
			_activeSpells.Remove(spell);

			Hashtable hash = EventManager.GetInstance().tempHashtable;
			hash["spell"] = spell.ID;
			hash["faction"] = this;
			Event ev = new Event(EVENT_TYPES.SPELL_READY, this, hash);
			ev.Send();
		}

		public bool IsSpellActive(eSpell spellID) 
		{
			bool result = false;
			
			foreach (MapSpell spell in _activeSpells) {
				if (spell.ID == spellID) {
					result = true;
					break;
				}
			}
			
			return result;
		}
		
		//returns the active MapSpell for the given ID, or null if not found
		public MapSpell GetActiveMapSpell(eSpell spellID) 
		{
			MapSpell result = null;
			
			foreach (MapSpell spell in _activeSpells) {
				if (spell.ID == spellID) {
					result = spell;
					break;
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Starting a cooldown that is already running resets it to the full recharge count rather
		/// than adding to it; a spell with rechargeTurns 3 stores 3, which drops to 2 at the next
		/// OnTurnBegan.
		/// </summary>
		public void StartCooldown(CombatSpell spell) 
		{
			if (!IsSpellCoolingDown(spell))
				_combatSpellCooldowns.Add(spell.ID, spell.rechargeTurns);
			else
				_combatSpellCooldowns[spell.ID] = spell.rechargeTurns;
		}
		
		public bool IsSpellCoolingDown(CombatSpell spell) 
		{
			return _combatSpellCooldowns.Contains(spell.ID);
		}
	 
		/// <summary>
		/// A null spell and a spell that is not cooling down both give 0, so 0 means the spell can
		/// be used.
		/// </summary>
		public int GetTurnsUntilCooledDown(CombatSpell spell) 
		{ 
			if (spell == null) 
				return 0;
			if (!IsSpellCoolingDown(spell)) 
				return 0;
			
			int result = (int)_combatSpellCooldowns[spell.ID];
			return result;
		}
		
		//Returns the number of spells that are currently on cooldown
		public int spellsOnCooldown {
			get {
				return _combatSpellCooldowns.Count;
			}
		}
	#endregion
	
	#region AI managment
		/// <summary>
		/// The hero's adjustments are cleared before it is given this faction's idol.
		/// </summary>
		public virtual void AddHero(Squad hero) 
		{
			hero.ClearAdjustments();
			_heroes.Add(hero);
			_controller.OnSquadAdded(hero);
			hero.idol = idol;
		}
		
		/// <summary>
		/// Undoes AddHero: the squad leaves the list, the controller is told, and the squad loses
		/// its faction and idol.
		/// </summary>
		public virtual void RemoveHero(Squad hero) { 
			_heroes.Remove(hero); 
			_controller.OnSquadRemoved(hero);
			hero.faction = null;
			hero.idol = IDOL_TYPES.NONE;
		}
	#endregion

	#region turn management
		/// <summary>
		/// Order matters here. The log is reset and spell counters are aged before squads get
		/// OnTurnBegan, and the controller is called last, after TURN_BEGAN has gone out. A faction
		/// with no squads sends no TURN_BEGAN.
		/// </summary>
		public virtual void OnTurnBegan() 
		{
			_turnLog.Reset();
			_isTurnStarted = true;
			_isTurnFinished = false;
			
			DecrementSpellCounters();
			
			foreach (Squad squad in _heroes) { 
				squad.OnTurnBegan(); 
			}

			if (_heroes.Count > 0) {
				Hashtable hash = EventManager.GetInstance().tempHashtable;
				hash["factionRef"] = this;
				Event ev = new Event(EVENT_TYPES.TURN_BEGAN, this, hash);
				ev.Send();
			}

			_controller.OnTurnBegan();
		}
	
		//decrement map spells' counts
		private void DecrementSpellCounters()
		{
			foreach (MapSpell spell in _activeSpells) { 
				spell.DecrementSpellLife();
			}
			
			Hashtable buffer = new Hashtable();
			
			foreach (DictionaryEntry entry in _combatSpellCooldowns) { 
				if ((int)entry.Value - 1 > 0) {
					buffer.Add(entry.Key, (int)entry.Value - 1);
				}
				else {
					Hashtable hash = EventManager.GetInstance().tempHashtable;
					hash["spell"] = entry.Key;
					hash["faction"] = this;
					Event ev = new Event(EVENT_TYPES.SPELL_READY, this, hash);
					ev.Send();
				}
			}
			
			_combatSpellCooldowns = buffer;
			
			Hashtable cooldownCache = new Hashtable();
			if (_cachedCooldowns != null) {
				foreach (DictionaryEntry entry in _cachedCooldowns) {
					cooldownCache[(eSpell)((int)entry.Key)] = (int)entry.Value - 1;
				}
			}
			_cachedCooldowns = cooldownCache;
		}

		/// <summary>
		/// Returns true when every squad has used its turn, including when the faction has no
		/// squads.
		/// </summary>
		public bool HasTurnEnded() 
		{
			//search the squad set for any squad that hasn't acted yet
			foreach (Squad squad in _heroes) {
				if (squad.usedTurn == false) {
					return false;
				}
			}

			return true;
		}
		
		/// <summary>
		/// Null and this faction count as allied; otherwise only factions listed in alliedFactions
		/// do.
		/// </summary>
		public bool IsAlliedWith(Faction otherFaction) 
		{
			if (otherFaction == null || otherFaction == this) {
				return true;
			}
			
			foreach (Faction faction in alliedFactions) {
				if (faction == otherFaction) {
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// The flags are set even when this is not the active faction, but squads, the controller,
		/// TURN_ENDED and MapModeManager.EndTurn are reached only for the active one.
		/// </summary>
		public void EndTurn() {
			_isTurnFinished = true;
			_isTurnStarted = false;

			//if the current turn wasn't meant for us, then just get out of here
			if (MapModeManager.GetInstance().activeFaction != this) {
				return;
			}

			foreach (Squad squad in _heroes) { 
				squad.OnTurnEnded(); 
			}
			
			_controller.OnTurnEnded();
			
			Hashtable hash = EventManager.GetInstance().tempHashtable;
			hash["factionRef"] = this;
			Event ev = new Event(EVENT_TYPES.TURN_ENDED, this, hash);
			ev.Send();
			
			MapModeManager.GetInstance().EndTurn();
		}
	#endregion
	
	#region monobehaviour
		/// <summary>
		/// Records the squads that acted this turn, in order and keeping duplicates. OnTurnBegan
		/// clears it.
		/// </summary>
		public class TurnLog		
		{
			private ArrayList _squads = new ArrayList();

			public TurnLog()
			{
				
			}
			
			public ArrayList squads {
				get {
					return _squads;
				}
			}
			
			public void RegisterActionTaken(Squad squad)
			{
				_squads.Add(squad);
			}
			
			public void Reset()
			{
				_squads.Clear();
			}
		}
		
		/// <summary>
		/// MONSTER factions use the AI controller just as AI factions do, and every other type uses
		/// the local controller. The chosen component is enabled here, so it must exist on the same
		/// object.
		/// </summary>
		private void Awake() {
			switch (type) {
				case eFactionType.AI:
					_controller = GetComponent(typeof(AIFactionController)) as FactionController;
				break;
				
				case eFactionType.MONSTER:
					_controller = GetComponent(typeof(AIFactionController)) as AIFactionController;
				break;
			
				default:
					_controller = GetComponent(typeof(LocalFactionController)) as FactionController;
				break;
			}
			
			_controller.enabled = true;
		}
		
		/// <summary>
		/// Locks the regular defender. When no elite defender is set, the regular one is reused in
		/// its place; a separate elite defender is locked as well. Available spells are then
		/// registered with SpellDictionary.
		/// </summary>
		public void OnMapStarted() 
		{
			if (poiDefender != null)
				poiDefender.isLocked = true;
			
			if (elitePOIDefender == null)
				elitePOIDefender = poiDefender;
			else
				elitePOIDefender.isLocked = true;
		
			foreach (Spell spell in availableSpells) {
				SpellDictionary.AddToDictionary(spell);
			}
		}
		
		/// <summary>
		/// After a load, each cached cooldown is matched to an available spell by integer ID, and
		/// then the cache is cleared. Entries for spells that are not currently available are
		/// discarded.
		/// </summary>
		protected override void PausableUpdate() {
			// Fix for cooldown spell loading bug
			if (_cachedCooldowns != null) {
				foreach (DictionaryEntry entry in _cachedCooldowns) {
					foreach (Spell spell in availableSpells) {
						if ((int)spell.ID == (int)entry.Key) {
							_combatSpellCooldowns[spell.ID] = (int)entry.Value;
						}
					}
				}
				_cachedCooldowns = null;
			}
		}
	#endregion
	
	#region partial game state
	
		/// <summary>
		/// SetValue and GetValue receive these members as integer keys, and GetKeyCount reports
		/// COUNT, so COUNT must stay last.
		/// </summary>
		enum PGS_MEMBERS {
			SPELLS,
			isTurnFinished,
			turnLog,
			combatSpellCooldowns,
			stats,
			mindControlledUnit,
			prevFactionOfMindControlledUnit,
			COUNT
		}
		
		/// <summary>
		/// Returns false only for unknown keys. An empty string leaves the mind-controlled unit and
		/// its previous faction unchanged. Assigning mindControlledUnit goes through its setter,
		/// which moves the unit into this faction; a later prevFactionOfMindControlledUnit value
		/// overwrites what the setter recorded.
		/// </summary>
		public bool SetValue(int key, string value) {
			switch ((PGS_MEMBERS) key) {
			case PGS_MEMBERS.mindControlledUnit:
				if (value != string.Empty) {
					mindControlledUnit = GameStateManager.GetInstance().FindPartialGameState(value) as Squad;
				}
				return true;
			case PGS_MEMBERS.prevFactionOfMindControlledUnit:
				if (value != string.Empty) {
					_prevFactionOfMindControlledUnit = GameStateManager.GetInstance().FindPartialGameState(value) as Faction;
				}
				return true;
			// Restored map spells are appended to the active list, and empty entries are skipped.
			case PGS_MEMBERS.SPELLS:
				string[] spells = GameStateManager.ParseArray(value);
				for (int i=0;i<spells.Length;++i) {
				
					if (spells[i] == null || spells[i].Length == 0) {
						continue;
					}
				
					MapSpell mapSpell = MapSpell.RestoreFromSave(spells[i]);
					if (mapSpell != null) {
						AddToActiveSpells(mapSpell);
					}
				}
			break;
			case PGS_MEMBERS.isTurnFinished:
				_isTurnFinished = GameStateManager.ParseBool(value);
			return true;
			// Squads are looked up by name, and names that no longer resolve are dropped.
			case PGS_MEMBERS.turnLog:
				string[] units = GameStateManager.ParseArray(value);
				
				foreach (string unitGUID in units) {
					Squad unit = (GameStateManager.GetInstance().FindPartialGameState(unitGUID)) as Squad;
					
					if (unit != null) {
						_turnLog.RegisterActionTaken(unit);
					}
				}
			break;
			// The expected form is "ids;values", each a comma-separated list with a trailing
			// comma, as GetValue writes it; the empty trailing items are skipped. For example,
			// "3,7,;2,1," caches spell 3 for 2 turns and spell 7 for 1 turn. A value that does not
			// split into exactly two parts leaves an empty cache.
			case PGS_MEMBERS.combatSpellCooldowns:
				if (value == string.Empty) {
					return true;
				}
		
				_cachedCooldowns = new Hashtable();
				string[] combined = value.Split(';');
				if (combined.Length != 2) {
					return true;
				}
				string[] keyStrings = combined[0].Split(',');
				string[] valueStrings = combined[1].Split(',');
				for (int i = 0;i < keyStrings.Length;++i) {
					if (keyStrings[i] == string.Empty || valueStrings[i] == string.Empty)
						continue;
					eSpell id = (eSpell)GameStateManager.ParseInt(keyStrings[i]);
					_cachedCooldowns[id] = GameStateManager.ParseInt(valueStrings[i]);
				}
			break;
			case PGS_MEMBERS.stats: 
				_statsMachine.Deserialize(value);
			break;
			default:
				return false;
			}
			
			return true;
		}
		
		public string GetValue(int key) {
			int i = 0;
			
			switch ((PGS_MEMBERS) key) {
			case PGS_MEMBERS.mindControlledUnit:
				if (_mindControlledUnit != null) {
					return _mindControlledUnit.GetName();
				}
				return string.Empty;
			case PGS_MEMBERS.prevFactionOfMindControlledUnit:
				if (_prevFactionOfMindControlledUnit != null) {
					return _prevFactionOfMindControlledUnit.GetName();
				}
				return string.Empty;
			case PGS_MEMBERS.SPELLS:
				// An entry that is not a MapSpell leaves a null slot in the array.
				string[] spells = new string[_activeSpells.Count];
				for (i=0;i<_activeSpells.Count;++i) {
					MapSpell mapSpell = _activeSpells[i] as MapSpell;
					if (mapSpell != null) {
						spells[i] = mapSpell.BuildPGSString();
					}
				}
				return GameStateManager.ArrayToString(spells);
			case PGS_MEMBERS.isTurnFinished:
				return _isTurnFinished.ToString();
			case PGS_MEMBERS.turnLog:
				string[] squads = new string[_turnLog.squads.Count];
				for (i = 0; i < squads.Length; ++i) {
					squads[i] = ((Squad)_turnLog.squads[i]).GetName();
				}
				return GameStateManager.ArrayToString(squads);
			case PGS_MEMBERS.combatSpellCooldowns:
				if (_combatSpellCooldowns.Count == 0) return string.Empty;
				
				string keyStr = string.Empty;
				string valueStr = string.Empty;
				// Keys and values are written in the same enumeration order, so position i in each
				// list belongs to the same spell.
				foreach (DictionaryEntry entry in _combatSpellCooldowns) {
					keyStr += ((int)entry.Key) + ",";
					valueStr += ((int)entry.Value) + ",";
				}
				
				return keyStr + ";" + valueStr;
			case PGS_MEMBERS.stats: return _statsMachine.Serialize();
			}
			
			return string.Empty;
		}
		
		public int GetKeyCount() {
			return (int) PGS_MEMBERS.COUNT;
		}
		
		/// <summary>
		/// The GameObject name is the identity that other saved values use to find this faction
		/// through FindPartialGameState.
		/// </summary>
		public string GetName() {
			return gameObject.name;
		}
		
		public void OnPGSKilled(string name) {
		}
		
		/// <summary>
		/// The StatsMachine is created here, so StatsText and the stats key need this method to
		/// have run first.
		/// </summary>
		public void BeforeGamestateLoaded() {
			_statsMachine = new StatsMachine(this);
			GameStateManager.GetInstance().AddPartialGameState(this);
		}
		
		public void AfterGamestateLoaded() {
		}
		
	#endregion
	
		/// <summary>
		/// Loads the detailed info screen prefab, instantiates it, and gives it a STATS briefing
		/// marked LOCAL or ENEMY, depending on whether this is the local player's faction.
		/// </summary>
		public void ShowStatsScreen() {
			BriefingInfo info = new BriefingInfo();
		
			info.factionType = (this == MapModeManager.GetInstance().localPlayerFaction) ? 
				BriefingInfo.eFactionType.LOCAL : BriefingInfo.eFactionType.ENEMY;
			info.objectRef = gameObject;
			info.type = BriefingInfo.eInfoType.STATS;
			
			GameObject statsScreenPrefab = (GameObject)Platform.GetInstance().LoadResource("User Interface/Detailed Info Screen");
			GameObject statsScreenInstance = Instantiate(statsScreenPrefab) as GameObject;
			DetailedInfoScreen dm = statsScreenInstance.GetComponent(typeof(DetailedInfoScreen)) as DetailedInfoScreen;
			
			dm.inputManager = MapModeManager.GetInstance().mapInputProxy._inputManager;
			dm.info = info;
		}
}
