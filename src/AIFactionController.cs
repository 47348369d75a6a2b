/*
 * Runs an AI faction's turn through a two-state machine. OnTurnBegan switches it to OUR_TURN, and
 * each PausableUpdate cycles it. The OUR_TURN update picks the eligible squad with the highest
 * turnPriority, starts its AI, and waits for that AI to finish and for a delay to pass before
 * picking the next squad. When the faction's turn is finished or no squad can start, EndTurn
 * returns to NOT_OUR_TURN and ends the faction's turn. The current state is saved and restored as
 * a one-key partial game state.
 */
using UnityEngine;

public class AIFactionController : FactionController, IPartialGameState
{	
	/// <summary>
	/// Starts in NOT_OUR_TURN; the callbacks for both states are attached in Awake.
	/// </summary>
	SimpleStateMachine _stateMachine = new SimpleStateMachine( (int)STATE.NOT_OUR_TURN );	

	/// <summary>
	/// The squad whose AI is running; set together with _squadController, and both are cleared on
	/// entering OUR_TURN.
	/// </summary>
	Squad _curHero;
	AIHeroController _squadController;

	public float delay = 0.5f;
	/// <summary>
	/// Below zero means no wait between squads has started yet.
	/// </summary>
	float _delayElapsed = -1.0f;
	
	public override void OnSquadAdded( Squad squad )
	{
		base.OnSquadAdded( squad );
		// If the squad has no AIHeroController, the controller ends up null and GetNextSquad then
		// skips this squad.
		squad.controller = squad.GetComponent(typeof(AIHeroController)) as HeroController;
	}
	
	public override void OnTurnBegan()
	{
		base.OnTurnBegan();
		_stateMachine.SetState( (int)STATE.OUR_TURN );
	}

	#region perfLogging
	static private Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("AIFactionController::PausableUpdate()");
	#endregion

	/// <summary>
	/// Accepts every goal for every squad.
	/// </summary>
	public bool IsGoalOK( Squad squad, AIHeroController.Goal goal )
	{
		return true;
	}

	enum STATE {
		NOT_OUR_TURN = 0,
		OUR_TURN
	};

	// Use this for initialization
	void Awake()
	{
		_stateMachine.AddKnownState((int)STATE.NOT_OUR_TURN,
      	                            Enter_StateNotOurTurn,
      	                            Update_StateNotOurTurn,
      	                            Exit_StateNotOurTurn);
		
		_stateMachine.AddKnownState((int)STATE.OUR_TURN,
      	                            Enter_StateOurTurn,
      	                            Update_StateOurTurn,
      	                            Exit_StateOurTurn);
	}

	protected override void PausableUpdate()
	{
		_pfPausableUpdate.Start();
		
		base.PausableUpdate();
		
		// Runs the current state's update on each unpaused frame, after the base update.
		_stateMachine.CycleStateMachine();
		
		_pfPausableUpdate.End();
	}	
	
	void EndTurn()
	{
		_stateMachine.SetState( (int)STATE.NOT_OUR_TURN );
		faction.EndTurn();
	}

	Squad GetNextSquad()
	{
		Squad nextSquad = null;
		int maxTurnPriority = int.MinValue + 1;

		foreach( Squad squad in faction.squads )
		{
			AIHeroController squadController = squad.controller as AIHeroController;

			if( squad.isLocked || squad.usedTurn || squadController == null )
			{
				continue;
			}

			// The null check lets the first eligible squad win whatever its priority; after that
			// only a strictly higher turnPriority replaces it, so ties keep the earlier squad.
			// Example: priorities 3, 5, 5 pick the second squad.
			if( nextSquad == null || squadController.turnPriority > maxTurnPriority )
			{			
				nextSquad = squad;
				maxTurnPriority = squadController.turnPriority;
			}
		}

		return nextSquad;
	}

	void Enter_StateNotOurTurn()
	{
	}

	void Update_StateNotOurTurn()
	{

	}

	void Exit_StateNotOurTurn()
	{

	}

	void Enter_StateOurTurn()
	{
		_curHero = null;
		_squadController = null;
		// Starting at delay lets the first squad of the turn be picked without waiting, once the
		// map is running.
		_delayElapsed = delay;
	}

	void Update_StateOurTurn()
	{
		// if we are taking a cinematic shot, wait for it to be done
		if( MapModeManager.GetInstance().isPlayingCinematic ) {
			return;
		}

		if( faction.isTurnFinished )
		{
			EndTurn();
		}
		else if( _curHero == null || _squadController.isFinished == true )
		{
			// Squads are only picked while map mode is RUNNING; otherwise the wait does not
			// advance.
			if( MapModeManager.GetInstance().state == MapModeManager.STATE.RUNNING )
			{
				// trigger that we need to do the delayElapsed first
				if( _delayElapsed < 0.0f ) {
					// A wait starts at 0 and grows by Time.deltaTime each frame until it reaches
					// delay. Example: with delay 0.5 and 0.1 s frames, about five frames pass
					// before the pick.
					_delayElapsed = 0.0f;
				} else if( _delayElapsed >= delay ) {
					// Back to -1 so that a fresh wait starts once this hero finishes.
					_delayElapsed = -1.0f;
					// A squad whose StartAI returns false is passed over and the next candidate is
					// tried; when none is left, the turn ends.
					do
					{
						_curHero = GetNextSquad();
						if( _curHero == null )
						{
							EndTurn();
							return;
						}
						_squadController = _curHero.controller as AIHeroController;
					} while( _squadController.StartAI() == false );
				} else {
					_delayElapsed += Time.deltaTime;
				}
			}
		}
	}	

	void Exit_StateOurTurn()
	{
	}

	#region ipartialgamestate functions
	enum PGS_MEMBERS {
		state = 0,

		COUNT
	};

	public bool SetValue( int key, string value ) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.state:
			// The value is the state number written by GetValue, parsed back and applied with
			// SetState.
			_stateMachine.SetState( GameStateManager.ParseInt( value ) );
			break;
		}
		
		return false;
	}
	
	public string GetValue( int key ) {
		switch( (PGS_MEMBERS)key ) {
		case PGS_MEMBERS.state:
			return _stateMachine.CurrentState.ToString();
		}
		
		return string.Empty;
	}
	
	public int GetKeyCount() {
		return (int)PGS_MEMBERS.COUNT;
	}

	public string GetName()
	{
		// Prefixing the faction name gives each AI faction's saved entry its own name.
		return this.faction.name + "AIFactionController";
	}

	public void OnPGSKilled( string name )
	{
		
	}
		
	public void BeforeGamestateLoaded()
	{
		// Registers with the game state manager so the state key can be read and written.
		GameStateManager.GetInstance().AddPartialGameState( this );
	}

	public void AfterGamestateLoaded()
	{
	
	}
	#endregion	
}
