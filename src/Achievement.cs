using UnityEngine;
/// <summary>
/// Base for one achievement. Derived classes override only the hooks they need; each hook runs
/// after the event payload is unpacked here, and unlocking goes through UnlockAchievement.
/// </summary>
public abstract class Achievement : MonoBehaviour, IPartialGameState { 

	protected Faction _localPlayerFaction;
	protected virtual void RegisterForEvents() { }
	protected virtual void OnPOICaptured( POI poi, Squad squad) { }
	protected virtual void OnTurnBegan(Faction faction) { }
	protected virtual void OnMissionAccomplished() { }
	protected virtual void OnSquadDefeated(Squad loser, Squad winner) { }

	public abstract string achievementTag 
	{ 
		get; 
	}
	public abstract string achievementID 
	{ 
		get; 
	}

	
	/// <summary>
	/// Keys run from 0 to GetKeyCount() minus one. Returning false tells the caller the key was not
	/// consumed.
	/// </summary>
	public virtual bool SetValue(int key, string value) { 
		// if you want your achievement to persist for any reason, override this and add your variables as PGS_MEMBERS in the derived classes

		// return true if your value to setting was a key your derived class understands
		return false; 
	}

	public virtual string GetValue(int key) {
		// if you want your achievement to persist for any reason, override this and add your variables as PGS_MEMBERS in the derived classes

		return string.Empty; 
	}

	public virtual int GetKeyCount() { 
		// if you want your achievement to persist for any reason, override this and add your variables as PGS_MEMBERS in the derived classes

		return 0; 
	}

	/// <summary>
	/// Unlocking does not latch here, so a derived class may call this more than once; repeat calls
	/// reach the platform session each time.
	/// </summary>
	protected void UnlockAchievement() {
		Debug.Log("Achievement " + name + " unlocked!");

		Platform.GetInstance().jetpadSession.UnlockAchievement( achievementID );
	}

	// Use this for initialization
	protected void Start () {
		// RegisterForEvents runs first so derived classes can add their own event types next to
		// the common ones.
		RegisterForEvents();
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.POI_CAPTURED, new EventManager.EventCallback(_OnPOICaptured));
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.TURN_BEGAN, new EventManager.EventCallback(_OnTurnBegan));
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.SQUAD_DEFEATED, new EventManager.EventCallback(_OnSquadDefeated));
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.MISSION_ACCOMPLISHED, new EventManager.EventCallback(_OnMissionAccomplished));
		// The local faction is only known from MAP_STARTED on, so hooks that compare against it
		// see null before then.
		EventManager.GetInstance().AddDelegate( EVENT_TYPES.MAP_STARTED, new EventManager.EventCallback( _OnMapStarted ) );
	}

	bool _OnPOICaptured(Event evt) {
		POI poi = evt.data[ "poiRef" ] as POI;
		Squad squad = evt.data[ "squadRef" ] as Squad;
		Faction faction = evt.data[ "factionRef" ] as Faction;

		// A capture with any missing reference is dropped, so derived OnPOICaptured overrides may
		// read poi, squad and squad.faction without checks.
		if( poi == null || faction == null || squad == null ) {
			return false;
		}

		OnPOICaptured( poi, squad );

		// Every handler returns false, as the other handlers do for the event manager's callback
		// contract.
		return false;
	}

	bool _OnTurnBegan(Event evt) {
		Faction faction = evt.data[ "factionRef" ] as Faction;

		if( faction == null ) {
			return false;
		}

		OnTurnBegan( faction );
		return false;
	}

	bool _OnSquadDefeated(Event evt) {
		// Neither side is checked for null here, so OnSquadDefeated overrides receive whatever the
		// event carried.
		Squad loser = evt.data[ "loser" ] as Squad;
		Squad winner = evt.data[ "winner" ] as Squad;

		OnSquadDefeated( loser, winner );
		return false;
	}

	bool _OnMissionAccomplished(Event evt) {
		OnMissionAccomplished();

		return false;
	}	
	
	bool _OnMapStarted(Event evt) {

		_localPlayerFaction = MapModeManager.GetInstance().localPlayerFaction;

		return false;
	}	



	// pgs features to allow to persist
	public string GetName() {
		// The object name serves as the save-state key, so two achievements on objects with the
		// same name would share one key.
		return this.gameObject.name;
	}

	public void OnPGSKilled( string name ) {
				
	}

	public void BeforeGamestateLoaded()
	{
		// Registers with the save system before loading so SetValue is called with the stored
		// values.
		GameStateManager.GetInstance().AddPartialGameState(this);
	}
	
	public void AfterGamestateLoaded()
	{
		
	}
}
