/*
 * Base for spells that play out during combat. Awake builds an IDLE state machine with PLAYING and
 * DONE states, and PausableUpdate advances it on every unpaused frame. PlayVFX stores the two
 * squads, the death list and a callback, switches to PLAYING and plays the spell sound. Subclasses
 * run their effect in the PLAYING handlers and call Done. Done enters DONE, which destroys the
 * object, and then invokes the callback.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Combat Mode/Combat Spell")]
public abstract class CombatSpell : Spell
{
	// NESTED TYPES
	public delegate void SpellPlayoutCompleteCallback();
	private enum STATE
	{
		IDLE,
		PLAYING,
		DONE
	}
	
	public int rechargeTurns = 4;
    public string spellSoundFile;
	
	// PROTECTED MEMBERS
	protected CombatManager _combatManager;
	
	
	// PRIVATE MEMBERS
	private SpellPlayoutCompleteCallback _onSpellComplete;
	private SimpleStateMachine _stateMachine;
	protected ArrayList _deathList;
	
	protected CombatSquad _friendly;
	protected CombatSquad _enemy;
    private static Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("CombatSpell::PausableUpdate()");
	
	/// <summary>
	/// Clones this component's whole GameObject and returns the CombatSpell on the copy, so a
	/// prefab can act as the template.
	/// </summary>
	public CombatSpell CreateInstance()
	{
		return (CombatSpell)((GameObject)Instantiate(gameObject)).GetComponent(typeof(CombatSpell));
	}
	
	/// <summary>
	/// The default has no pre-effect and returns a zero-filled two-element array; subclasses
	/// override it.
	/// </summary>
	public virtual int[] ApplyPreEffects(CombatSquad friendly, CombatSquad enemy)
    {
		return new int[2];
	}
	
	/****
	 * PlayVFX is called by CombatManager at the correct time
	 * during combat to invoke the spell's visual effects. 
	 */
	public void PlayVFX(CombatSquad friendly, CombatSquad enemy, ArrayList deathList, SpellPlayoutCompleteCallback onSpellComplete)
	{
		_friendly = friendly;
		_enemy = enemy;
		_deathList = deathList;
		_onSpellComplete = onSpellComplete;

		// The fields above must be set before this call, because the PLAYING enter handler may
		// read them.
		_stateMachine.SetState((int)STATE.PLAYING);
        AudioMgr.GetInstance().PlayFile( spellSoundFile, 1f, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC );
	}
	
	protected override void PausableUpdate()
	{
        _pfPausableUpdate.Start();
		_stateMachine.CycleStateMachine();
        _pfPausableUpdate.End();
	}
	
	// VIRTUAL METHODS
	protected virtual void Setup()
	{
	}
	
	/// <summary>
	/// Unity defers Destroy to the end of the frame, so the callback below still runs even though
	/// entering DONE destroys the object.
	/// </summary>
	protected void Done()
	{
		_stateMachine.SetState((int)STATE.DONE);
		
		if (_onSpellComplete != null)
		{
			_onSpellComplete();
		}
	}
	
	// STATE MACHINE METHODS
	protected virtual void Enter_StatePlaying()
	{
	}
	
	protected virtual void Update_StatePlaying()
	{
	}

	protected virtual void Exit_StatePlaying()
	{
	}
	
	void Awake()
	{
		// Built in Awake so the machine exists before any PlayVFX call on a freshly created
		// instance; Start, which runs later, only fetches the manager and calls Setup.
		_stateMachine = new SimpleStateMachine((int)STATE.IDLE);
		_stateMachine.AddKnownState((int)STATE.PLAYING, Enter_StatePlaying, Update_StatePlaying, Exit_StatePlaying);
		_stateMachine.AddKnownState((int)STATE.DONE, Enter_StateDone, null, null);
	}
	
	// Use this for initialization
	void Start()
	{
		_combatManager = CombatManager.GetInstance();
		
		Setup();
	}
	
	void Enter_StateDone()
	{
		Destroy(gameObject);
	}
}
