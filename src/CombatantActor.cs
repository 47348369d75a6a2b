/*
 * Drives one combat unit through a fight: an outer state machine (waiting, pre-attack delay,
 * attacking, dead, done) is cycled each PausableUpdate, with nested machines for the waiting and
 * dead phases. Subclasses fill in the attacking phase through the three overridable hooks. Callers
 * steer the actor with Initialize, PrepareToBeAttacked, Attack, OnAttacked and OnKilled. The actor
 * reports back through CombatManager.OnAttack for each target and squad.OnAttackRunComplete when
 * its run ends. Start must run before any of these, since it builds the state machines and then
 * calls Setup. Every timer advances by the combat manager's deltaTime, and a shadow object follows
 * the actor each frame.
 */
using UnityEngine;


[AddComponentMenu("Combat Mode/Combatant Actor")]
public abstract class CombatantActor : PausableBehaviour
{
    /// <summary>
    /// Times each PausableUpdate call; being static, one instance collects the timings of every
    /// actor.
    /// </summary>
    private static Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("VFX::PausableUpdate()");

    public enum ATTACK_METHOD
    {
        MELEE,
        RANGED,
    }

    public enum GENDER
    {
        NEUTER,
        MALE,
        FEMALE,
    }

    /// <summary>
    /// Read by CombatantPlaceholder.Initialize to choose between adding the placeholder's rotation
    /// and mirroring the x scale.
    /// </summary>
    public enum ROTATE_METHOD
    {
        ROTATE, //Rotate normally, Right points to the right, forward points to front
        INVERT_SCALE_LEFT, //Invert the scale of the character (inverting the z-axis until you are facing to the right
        INVERT_SCALE_RIGHT, //Same as above but reverse
    }

    public GameObject deathVFXPrefab;
    public GameObject shadowPrefab; //Shadow prefab to instantiate for this combatant
    public float verticalOffset; //In world units, the vertical offset the actor is supposed to be from the ground
    public GENDER gender = GENDER.NEUTER;
    public ROTATE_METHOD rotateMethod = ROTATE_METHOD.ROTATE;
    public Transform transformParent; //The parent the shadow should follow. If null, then the shadow will follow the transform this script is attached to
    /// <summary>
    /// Distance at which a melee attacker stops in front of its target; it also scales the shadow
    /// by meleeRange / 7.
    /// </summary>
    public float meleeRange = 2.5f;
    public bool invertFwd = false;

    public string attackSoundKey = "BLUNT_ATTACK";
    public string soundPrefix = "GENERIC";
    /// <summary>
    /// Finds the Animation lazily, first on this object and then in its children, and caches it;
    /// while none is found the cache stays null, so every access searches again and logs the
    /// warning again.
    /// </summary>
    public Animation anim
    {
        get
        {
            if (_animation == null)
            {
                _animation = gameObject.animation;

                //If the animation wasn't attached to this gameobject try to get it
                //in the children
                if(_animation == null)
                {
                    _animation = (Animation)GetComponentInChildren(typeof(Animation));
                    if (_animation == null)
                    {
                        Debug.LogWarning(name+" has no animation!");
                    }
                }
            }

            return _animation;
        }
    }
    protected enum STATE
    {
        WAITING_FOR_ATTACK,
        PREATTACK_DELAY,
        ATTACKING,
        DEAD,
        DONE,
    }

    enum WAITING_SUBSTATE
    {
        NOT_WAITING,
        IDLE,
        RECOILING,
    }

    enum DEAD_SUBSTATE
    {
        NOT_DEAD,
        PLAYING_DEATH_ANIM,
        DONE,
    }

    //Animation
    private Animation _animation;
    /// <summary>
    /// Read only through isFrozen and isIncapacitated; the state machines never look at it.
    /// </summary>
    bool _isFrozen = false;

    //Who are we attacking?
    protected CombatantActor[] _attackTargets;
    protected CombatManager _combatManager;
    protected CombatSquad _enemySquad;
    protected bool _isDead;


    private GameObject _shadow;

    // save this between animations so we can resume it.
    string _curAnim;

    //Public properties
    public CombatSquad squad
    {
        get { return _squad; }
    }

    /// <summary>
    /// Turning this off stops all playback; turning it back on replays _curAnim, the last name
    /// PlayAnimation accepted, which keeps its value while animation is off.
    /// </summary>
    public bool animate
    {
        get { return _animate; }

        set
        {
            _animate = value;
            
            if (!_animate)
            {
                anim.Stop();
            }
            else
            {
                PlayAnimation(_curAnim);
            }
        }
    }

    /// <summary>
    /// Skins from the squad's unit type and faction; LYCAN squads get the HUNTER skin here, and
    /// LycanCombatSquad applies the LYCAN skin itself after transforming.
    /// </summary>
    public void Initialize(CombatSquad csquad)
    {
        _squad = csquad;
        if (csquad.properties.squadType != Constants.UNIT_TYPES.LYCAN)
            SetSkin(csquad.properties.squadType, csquad.faction);
        else
            SetSkin(Constants.UNIT_TYPES.HUNTER, csquad.faction);

    }

    SimpleStateMachine _stateMachine;
    float _preAttackDelayRemaining;
    CombatSquad _squad;

    //Some public accessors
    public bool isDead
    {
        get { return _isDead; }

        // True enters DEAD; false returns the outer machine to PreviousState, whichever state came
        // before the last change.
        set
        {
            _isDead = value;
            if(value)
            {
                _stateMachine.SetState((int)STATE.DEAD);
            }
            else //Go back to state before dead
            {
                _stateMachine.SetState(_stateMachine.PreviousState);
            }
        }
    }

    public bool isIncapacitated
    {
        get {return isDead || isFrozen; }
    }

    public bool isFrozen
    {
        get { return _isFrozen; }
        set 
          {
              _isFrozen = value; 
          }
    }
    
    //Some public messages
    public void PrepareToBeAttacked()
    {
        // A dead actor stays dead; any other state, even mid-attack, is reset to waiting.
        if(_stateMachine.CurrentState != (int)STATE.DEAD)
        {
             _stateMachine.SetState( (int)STATE.WAITING_FOR_ATTACK);
        }
    }

    /// <summary>
    /// The targets array is stored by reference, and the delay counts down in
    /// Update_StatePreattackDelay before the ATTACKING hooks run.
    /// </summary>
    public void Attack(CombatantActor[] targets, float delay)
    {
        _attackTargets = targets;
        _preAttackDelayRemaining = delay;

        _stateMachine.SetState( (int)STATE.PREATTACK_DELAY);
    }

    /// <summary>
    /// The recoil timer advances only while the outer state is WAITING_FOR_ATTACK, since only that
    /// state cycles the waiting substate.
    /// </summary>
    public void OnAttacked()
    {
        //Go into recoil state
        _waitingSubstate.SetState( (int)WAITING_SUBSTATE.RECOILING);
    }

    /// <summary>
    /// Enters DEAD and then marks the actor dead; from then on PlayAnimation refuses every name
    /// except DEATH.
    /// </summary>
    public void OnKilled() 
    {
        _stateMachine.SetState((int)STATE.DEAD);
        _isDead = true;
    }

    /// <summary>
    /// The shadow is instantiated without a parent, so destroying the actor alone would leave it
    /// behind; subclasses may extend this.
    /// </summary>
    public virtual void Cleanup()
    {
        if(_shadow != null)
        {
            Destroy(_shadow);
        }
    }

    private SimpleStateMachine _waitingSubstate;  
    private float _recoilTime;
    private bool _animate = true;
    
    /**
     * LOAD THE PROPER SKIN FOR THIS CHARACTER
     **/
    public void SetSkin(Constants.UNIT_TYPES type, Constants.FACTIONS faction)
    {
        // Tries <type>_<faction> first, then <type> alone; if neither exists skin is null and the
        // loop below clears the textures.
        string filePath = Platform.GetInstance().qualitySubfolder + "/Combat/Characters/Textures/";
        Texture2D skin = Resources.Load(filePath + type + "_" + faction) as Texture2D;
        if (skin == null)
            skin = Resources.Load(filePath + type) as Texture2D;

        // BOTH THE BODY AND THE HEAD HAVE RENDERER COMPONENT
        // SO WE'LL JUST SET THE TEXTURES OF BOTH OF THEM
        Component[] renderComponents = GetComponentsInChildren(typeof(Renderer));
        // Renderers on objects carrying DontSkinMe keep their own textures.
        foreach (Renderer rend in renderComponents)
        {
            if (rend.gameObject.GetComponent(typeof(DontSkinMe)) != null)
                continue;

            // Reading rend.materials gives this renderer its own material copies, so other objects
            // sharing the material are not re-skinned.
            foreach (Material changeMaterial in rend.materials)
            {
                    changeMaterial.mainTexture = skin;
            }
        }
    }

    private void SetTextureRecursively(Texture tex)
    {
        Component[] renderComponents = GetComponentsInChildren(typeof(Renderer));
        foreach (Renderer rend in renderComponents)
        {
            rend.material.mainTexture = tex;
        }
    }


    #region State Machine Callbacks

    /////////////////////////////////////
    //Pausable
    /////////////////////////////////////
    protected virtual void Setup()
    {
        // Set before the squad check so that even a squad-less actor has a valid state.
        _stateMachine.SetState((int)STATE.WAITING_FOR_ATTACK);

        //If we don't have a squad then there was a fatal error setting up combat
        if (_squad == null)
            return;

        // Applied once; MoveTo and the shadow formula below also treat verticalOffset as the
        // resting height.
        transform.position += Vector3.up * verticalOffset;

        //Create a shadow if we've been provided a shadow prefab
        if (shadowPrefab != null)
        {
            _shadow = Instantiate(shadowPrefab) as GameObject;

            // Without a parent set, the shadow follows the actor itself.
            if (transformParent == null)
            {
                transformParent = transform;
            }

            // Shrinks the shadow with height and scales it with reach: offset 0 and meleeRange 2.5
            // give 1 × 2.5 / 7 ≈ 0.36, and offset 5 gives 0.6 × 0.36 ≈ 0.21.
            float shadowScale = -0.08f * verticalOffset + 1;
            //Adjust the shadow scale depening on the range
            shadowScale *= (meleeRange / 7f);
            _shadow.transform.localScale = Vector3.one * shadowScale;
        }

    }

    protected override void PausableUpdate()
    {
        _pfPausableUpdate.Start();

        //Update State Machine
        _stateMachine.CycleStateMachine();

        //Update shadow
        if (_shadow != null)
        {
            // Pins the shadow to y 0.035 under transformParent and recomputes its scale each frame
            // from the parent's current height, using the same formula as Setup.
            Vector3 currPos = transformParent.position;
            _shadow.transform.position = new Vector3(currPos.x, .035f, currPos.z);

            float shadowScale = -0.08f * currPos.y + 1;
            //Adjust the shadow scale depening on the range
            shadowScale *= (meleeRange / 7f);
            _shadow.transform.localScale = Vector3.one * shadowScale;
        }

        _pfPausableUpdate.End();
    }

    protected STATE _state
    {
        get { return (STATE)_stateMachine.CurrentState; }
    }

    protected void AttackTargets()
    {
        // Each target is handed to the combat manager, which decides what the hit does.
        foreach (CombatantActor target in _attackTargets)
        {
            _combatManager.OnAttack(target);
        }
    }

    protected void OnAttackRunComplete()
    {
        // Marks this actor DONE before telling the squad, so the squad already sees it finished
        // inside the callback.
        _stateMachine.SetState((int)STATE.DONE);
        squad.OnAttackRunComplete(this);
    }

    float _deathAnimTime;

    protected void PlayAnimation(string a)
    {
        // This if cases will prevent any other animation
        // to play after death
        if (isDead && a != "DEATH")
            return;

        // Names missing from the Animation are ignored and leave _curAnim unchanged.
        if (anim[a] == null)
            return;

        // Remembered even while animate is off, so turning animate on again resumes it.
        _curAnim = a;

        if (animate)
        {
            anim.Play(_curAnim);
        }
    }

    /// <summary>
    /// Speed 0 freezes every clip in place and speed 1 resumes it; the clips are not stopped, so
    /// they continue from where they were.
    /// </summary>
    protected void PauseAnimations(bool pause)
    {
        foreach(AnimationState state in anim)
        {
            state.speed = (pause) ? 0 : 1;
        }
    }

    /// <summary>
    /// Registered with EventManager in Start and removed in OnDisable.
    /// </summary>
    bool OnGamePaused(Event evt)
    {
        PauseAnimations(true);
        return false;
    }

    bool OnGameUnpaused(Event evt)
    {
        PauseAnimations(false);
        return false;
    }

    #endregion
#region Overridable

    //Override for time after we play idle animation plus 'pre attack delay'
    protected virtual void Enter_StateAttacking()
    {
    }

    protected virtual void Update_StateAttacking()
    {
    }

    protected virtual void Exit_StateAttacking()
    {
    }
    #endregion

    #region Event callbacks

    void Start()
    {
        // Cached here; every timer in this class reads its deltaTime.
        _combatManager = CombatManager.GetInstance();

        //Default animation state
        anim.Stop();
        PlayAnimation("Idle");
        // Clips default to playing once; only Idle and Run are set to loop, and the null checks
        // allow for models that lack a clip.
        anim.wrapMode = WrapMode.Once;

        if (anim["Idle"] != null) anim["Idle"].wrapMode = WrapMode.Loop;
        if (anim["Run"] != null) anim["Run"].wrapMode = WrapMode.Loop;
        if (anim["Attack"] != null) anim["Attack"].wrapMode = WrapMode.Once;
        if (anim["Recoil"] != null) anim["Recoil"].wrapMode = WrapMode.Once;
        if (anim["Death"] != null) anim["Death"].wrapMode = WrapMode.Once;

        //Setup the actor's state machine
        _stateMachine = new SimpleStateMachine((int)STATE.WAITING_FOR_ATTACK);
        _stateMachine.AddKnownState((int)STATE.WAITING_FOR_ATTACK, Enter_StateWaitingForAttack, Update_StateWaitingForAttack, Exit_StateWaitingForAttack);
        _stateMachine.AddKnownState((int)STATE.PREATTACK_DELAY, Enter_StatePreattackDelay, Update_StatePreattackDelay, Exit_StatePreattackDelay);
        _stateMachine.AddKnownState((int)STATE.ATTACKING, Enter_StateAttacking, Update_StateAttacking, Exit_StateAttacking);
        _stateMachine.AddKnownState((int)STATE.DEAD, Enter_StateDead, Update_StateDead, Exit_StateDead);
        _stateMachine.AddKnownState((int)STATE.DONE, Enter_StateDone, Update_StateDone, Exit_StateDone);

        // The dead and waiting substates start in a value with no registered callbacks, which
        // stands for inactive.
        _deadSubstate = new SimpleStateMachine((int)DEAD_SUBSTATE.NOT_DEAD);
        _deadSubstate.AddKnownState((int)DEAD_SUBSTATE.PLAYING_DEATH_ANIM, Enter_DeadSubstate_PlayingDeathAnim, Update_DeadSubstate_PlayingDeathAnim, Exit_DeadSubstate_PlayingDeathAnim);
        _deadSubstate.AddKnownState((int)DEAD_SUBSTATE.DONE, Enter_DeadSubstate_Done, Update_DeadSubstate_Done, Exit_DeadSubstate_Done);

        _waitingSubstate = new SimpleStateMachine((int)WAITING_SUBSTATE.NOT_WAITING);
        _waitingSubstate.AddKnownState((int)WAITING_SUBSTATE.IDLE, Enter_WaitingSubstate_Idle, Update_WaitingSubstate_Idle, Exit_WaitingSubstate_Idle);
        _waitingSubstate.AddKnownState((int)WAITING_SUBSTATE.RECOILING, Enter_WaitingSubstate_Recoiling, Update_WaitingSubstate_Recoiling, Exit_WaitingSubstate_Recoiling);

        // Without an EventManager no pause handlers are registered.
        EventManager em = EventManager.GetInstance();
        if(em != null)
        {
            em.AddDelegate(EVENT_TYPES.GAME_PAUSED, OnGamePaused);
            em.AddDelegate(EVENT_TYPES.GAME_UNPAUSED, OnGameUnpaused);
        }

        // Runs last because Setup calls SetState and subclasses build their own substates in it.
        Setup();
    }

    void OnDisable()
    {
        EventManager em = EventManager.GetInstance();
        if(em != null)
        {
            em.RemoveDelegate(EVENT_TYPES.GAME_PAUSED, OnGamePaused);
            em.RemoveDelegate(EVENT_TYPES.GAME_UNPAUSED, OnGameUnpaused);
        }
    }
    #endregion

    void Enter_StatePreattackDelay()
    {

    }

    void Update_StatePreattackDelay()
    {
        // A 0.5 delay with 0.2-second steps reads 0.3, then 0.1, then -0.1, and switches on the
        // third cycle; a delay of zero or less switches on the first.
        _preAttackDelayRemaining -= _combatManager.deltaTime;

        if(_preAttackDelayRemaining <= 0)
        {
            _stateMachine.SetState( (int)STATE.ATTACKING);
        }
    }

    void Exit_StatePreattackDelay()
    {
    }


    //////////////////////////////////////
    // Waiting For Attack
    /////////////////////////////////////
    void Enter_StateWaitingForAttack()
    {
        // Entering the waiting phase always starts idle, cancelling any earlier recoil.
        _waitingSubstate.SetState((int)WAITING_SUBSTATE.IDLE);
    }

    void Update_StateWaitingForAttack()
    {
        _waitingSubstate.CycleStateMachine();
    }

    void Exit_StateWaitingForAttack()
    {
        // Parks the substate in its inactive value while other outer states run.
        _waitingSubstate.SetState((int)WAITING_SUBSTATE.NOT_WAITING);
    }

    void Enter_WaitingSubstate_Idle()
    {
        PlayAnimation("Idle");
    }
    void Update_WaitingSubstate_Idle()
    {
    }
    void Exit_WaitingSubstate_Idle()
    {
    }

    void Enter_WaitingSubstate_Recoiling()
    {
        // Sound keys are the upper-cased unit type plus a suffix, here _HURT.
        PlayAnimation("Recoil");

        //Play the character's hurt
        AudioMgr.GetInstance().PlayClip(squad.properties.squadType.ToString().ToUpper() + "_HURT");
        _recoilTime = 0;
    }
    void Update_WaitingSubstate_Recoiling()
    {
        // Returns to idle once combat time reaches the Recoil clip's length.
        _recoilTime += _combatManager.deltaTime;

        if (_recoilTime >= anim["Recoil"].length)
        {
            //When recoil is complete go back to idle
            _waitingSubstate.SetState((int)WAITING_SUBSTATE.IDLE);
        }
    }
    void Exit_WaitingSubstate_Recoiling()
    {
    }

    //////////////////////////////////////
    // Dead
    /////////////////////////////////////
    SimpleStateMachine _deadSubstate;
    void Enter_StateDead()
    {
        //Play the character's death
        AudioMgr.GetInstance().PlayClip(squad.properties.squadType.ToString().ToUpper() + "_DEATH");

        _deadSubstate.SetState((int)DEAD_SUBSTATE.PLAYING_DEATH_ANIM);
    }
    void Update_StateDead()
    {
        _deadSubstate.CycleStateMachine();
    }
    void Exit_StateDead()
    {
        // Resetting here means a later death replays the death animation from its start.
        _deadSubstate.SetState((int)DEAD_SUBSTATE.NOT_DEAD);
    }

    void Enter_DeadSubstate_PlayingDeathAnim()
    {
        // Calls anim.Play directly because PlayAnimation lets only the name DEATH through once the
        // actor is dead.
        anim.Play("Death");
        _deathAnimTime = 0;

        //Play the character's death
        AudioMgr.GetInstance().PlayClip(squad.properties.squadType.ToString().ToUpper() + "_DEATH");

        if (deathVFXPrefab != null) VFX.PlayVFX(deathVFXPrefab, gameObject, null);
    }
    void Update_DeadSubstate_PlayingDeathAnim()
    {
        _deathAnimTime += _combatManager.deltaTime;

        // After the clip's length in combat time, moves to DONE, which stops all playback.
        if(_deathAnimTime >= anim["Death"].length)
        {
            _deadSubstate.SetState((int)DEAD_SUBSTATE.DONE);
        }
    }
    void Exit_DeadSubstate_PlayingDeathAnim()
    {

    }
    void Enter_DeadSubstate_Done()
    {
        anim.Stop();
    }
    void Update_DeadSubstate_Done()
    {

    }
    void Exit_DeadSubstate_Done()
    {
    }

    //////////////////////////////////////
    // Done
    /////////////////////////////////////
    void Enter_StateDone()
    {
        // A finished attacker goes back to its idle loop.
        PlayAnimation("Idle");
    }
    void Update_StateDone()
    {
    }
    void Exit_StateDone()
    {
    }
}
