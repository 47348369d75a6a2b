/*
 * In multiplayer, records a turn as a queue of TurnAction objects and plays it back on the map.
 * Start subscribes game-event handlers that each enqueue one action. GetValue and SetValue turn
 * the queue into a backtick-separated string and back for the partial game state.
 * LoadPreConditions rewinds the map state, dequeues the first action and arms a start delay. Each
 * PlayOneFrame call waits for camera tracking and the delay, then steps the current action and
 * dequeues the next one when it ends. Finish, reached at the end or through the skip command,
 * applies post conditions for everything left and tears down tracking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TurnReplay : MonoBehaviour, IPartialGameState, IMenuHandler
{

    /// <summary>
    /// Action being played; null means nothing is in progress, which PlayOneFrame reports by
    /// returning true.
    /// </summary>
    private TurnAction _currentAction;
    private Queue<TurnAction> _actions;
    /// <summary>
    /// Seconds PlayOneFrame counts down before playing. It is set only in LoadPreConditions, so
    /// only the first action is delayed.
    /// </summary>
    private float _delayRemaining;
    /// <summary>
    /// True while the camera moves to the current action's target; OnTrackingComplete clears it and
    /// starts the action.
    /// </summary>
    private bool _waitingForTracking;

    private const float PRE_PLAY_DELAY = 4.0f;
    /// <summary>
    /// Tags this class's tracking request so OnTrackingComplete can ignore completions of other
    /// tracking requests.
    /// </summary>
    private const int TRACKING_ID = 1000001;

    public TurnReplay()
    {
        // Created at construction so the event handlers and SetValue can enqueue before Awake or
        // Start run.
        _actions = new Queue<TurnAction>();
    }
    
    public void RegisterActionTaken(TurnAction action)
    {
        _actions.Enqueue(action);

    }

    public void ClearActions()
    {
        _actions.Clear();
    }

    public void LoadPreConditions()
    {
        // Subscribed before PlayNextAction, which may start a tracking request whose completion
        // event must be caught.
        EventManager.GetInstance().AddDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);
        // Preconditions are applied newest first, so the oldest action's preconditions land last
        // and the map returns to its state before the turn. For a queue A, B, C the calls run C,
        // B, A.
        Stack<TurnAction> reverseStack = new Stack<TurnAction>();
        foreach (TurnAction a in _actions)
        {
            reverseStack.Push(a);
        }

        while (reverseStack.Count != 0)
        {
            TurnAction action = reverseStack.Pop() as TurnAction;
            action.LoadPreConditions();
        }
        // Removes the first action from the queue, so the queue now holds only the actions that
        // Finish would still have to apply.
        PlayNextAction();
        MapModeManager.GetInstance().rotaryActionsProxy.SetMoveContext(this, StringTable.GetString("SKIP_PLAYBACK_COMMAND"));
        // Set after PlayNextAction, so a first action without a tracking target has already had
        // OnPlayStart called but gets no frames for 4 seconds.
        _delayRemaining = PRE_PLAY_DELAY;
    }

    /// <summary>
    /// Returns false when the queue is empty and leaves _currentAction unchanged. With a tracking
    /// target, OnPlayStart waits for the TRACKING_COMPLETE event instead of running now.
    /// </summary>
    private bool PlayNextAction()
    {
        if (_actions.Count != 0 )
        {
            _currentAction = _actions.Dequeue();
            MapEntity trackingTarget = _currentAction.GetTrackingTarget();
            if (trackingTarget == null)
            {
                _waitingForTracking = false;
                _currentAction.OnPlayStart();
            }
            else
            {
                MapModeManager.GetInstance().StopTracking();
                MapModeManager.GetInstance().TrackEntity(trackingTarget, TurnReplay.TRACKING_ID, 0f, true);
                _waitingForTracking = true;
            }
            return true;
        }

        return false;
    }
    private bool OnTrackingComplete(Event evt)
    {
        int id = (int)evt.data["id"];
        if (id == TurnReplay.TRACKING_ID)
        {
            _waitingForTracking = false;
            _currentAction.OnPlayStart();
        }
  
        return false;
    }
    /// <summary>
    /// Checks run in order: no action, tracking wait, delay. The delay therefore counts down only
    /// after tracking finishes. At 0.016 s per frame, 4.0 s takes about 250 calls. The call that
    /// ends the last action still returns false; the next call returns true because Finish nulled
    /// _currentAction.
    /// </summary>
    public bool PlayOneFrame()
    {
        if (_currentAction == null)
        {
            return true;
        }

        if (_waitingForTracking)
        {
            return false;
        }

        if (_delayRemaining > 0f)
        {
            _delayRemaining -= UnityEngine.Time.deltaTime;
            return false;
        }

        bool done = _currentAction.PlayOneFrame();
        if (done)
        {
            // Post conditions set the map to the action's end state before the next action starts
            // from it.
            _currentAction.LoadPostConditions();
            _currentAction = null;

            if (!PlayNextAction())
            {
                Finish();
            }
        }
        return false;
    }

    /// <summary>
    /// Applies post conditions for the current action and then for each queued action in order, so
    /// a skipped playback leaves the map as if it had finished. After a normal finish the queue is
    /// empty and only the cleanup runs.
    /// </summary>
    public void Finish()
    {
        EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);
        if (_currentAction != null)
        {
            _currentAction.LoadPostConditions();
        }
        while (_actions.Count > 0)
        {
            _currentAction = _actions.Dequeue();
            _currentAction.LoadPostConditions();
        }
        _currentAction = null;
        MapModeManager.GetInstance().rotaryActionsProxy.ClearMoveContext();
        MapModeManager.GetInstance().mapModeCamera.StopTracking();
    }

    #region -IMenuHandler

    /// <summary>
    /// Any menu action skips the rest of the playback.
    /// </summary>
    public void OnMenuAction(int actionID)
    {
        Finish();
    }
    #endregion
    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Recording happens only in multiplayer; each handler below enqueues one action and
        // returns false.
        if (MapModeManager.GetInstance().isMultiplayer == true)
        {
            EventManager.GetInstance().AddDelegate(EVENT_TYPES.HERO_MOVE_FINISHED, OnHeroMoveFinished);
            EventManager.GetInstance().AddDelegate(EVENT_TYPES.SPELL_CAST, OnSpellCast);
            EventManager.GetInstance().AddDelegate(EVENT_TYPES.COMBAT_BEGINNING, OnCombatBeginning);
            EventManager.GetInstance().AddDelegate(EVENT_TYPES.COMBAT_FINISHED, OnCombatFinished);
            EventManager.GetInstance().AddDelegate(EVENT_TYPES.HELPER_UNIT_AWARDED, OnHelperUnitAwarded);
            EventManager.GetInstance().AddDelegate(EVENT_TYPES.SQUAD_DEFEATED, OnSquadDefeated);
            EventManager.GetInstance().AddDelegate(EVENT_TYPES.POI_CAPTURED, OnPOICaptured);
            EventManager.GetInstance().AddDelegate(EVENT_TYPES.SUPPORT_FIRED, OnSupportFired);

        }

    }

    bool OnCombatBeginning(Event evt)
    {
        Squad left = evt.data["leftSquad"] as Squad;
        Squad right = evt.data["rightSquad"] as Squad;

        _actions.Enqueue(new TurnActionCombatBegin(left, right));

        return false;
    }
    bool OnHeroMoveFinished(Event evt)
    {
        Squad sq = evt.data["squad"] as Squad;
        Map.Cell oldCell = evt.data["oldPosition"] as Map.Cell;

        // The old cell comes from the event and the new cell from the squad's position when the
        // event is handled.
        _actions.Enqueue(new TurnActionMove(sq, oldCell, sq.cellPosition, sq.isInvisibleToEnemy));
        return false;
    }
    bool OnSpellCast(Event evt)
    {
        MapEntity mapEntity = evt.data["squad"] as MapEntity;
        eSpell spell = (eSpell)((int)evt.data["spellID"]);
        bool isMapSpell = (bool)evt.data["isMapSpell"];
        if (isMapSpell == true)
        {
            string mapSpellIdentifier = (string)evt.data["identifier"];
            _actions.Enqueue(new TurnActionMapSpellCasted(mapSpellIdentifier));

        }
        else
        {
            _actions.Enqueue(new TurnActionCastSpell(mapEntity, spell));
        }
        return false;
    }

    bool OnSupportFired(Event evt)
    {


        POI poi = evt.data["poiRef"] as POI;
        Squad supportedSquad = evt.data["supportedSquad"] as Squad;

        // A support shot is dropped if the POI, its support, the support prefab or the supported
        // squad is missing. Otherwise it is recorded as a spell cast from the POI.
        if (poi == null
            || poi.combatSupport == null
            || poi.combatSupport.supportPrefab == null
            || supportedSquad == null)
        {
            return false;
        }

        _actions.Enqueue(new TurnActionCastSpell(poi, poi.combatSupport.supportPrefab.ID) );

        return false;
    }
    bool OnCombatFinished(Event evt)
    {
        Squad attacker = evt.data["attacker"] as Squad;
        Squad defender = evt.data["defender"] as Squad;
        POI poi = evt.data["poi"] as POI;
        if (attacker == null || attacker.turnLog == null)
        {
            return false;
        }

        // Attacker damage sums melee and spell damage: 12 dealt plus 5 spell damage records 17.
        _actions.Enqueue(new TurnActionAttack(attacker, (attacker.turnLog.damageDealt + attacker.turnLog.spellDamageDealt), defender, defender.turnLog.damageDealt, poi));
        return false;
    }
    bool OnHelperUnitAwarded(Event evt)
    {
        Squad helperSquad = evt.data["helperSquadRef"] as Squad;
        Faction oldFaction = evt.data["oldFaction"] as Faction;
        bool wasLocked = (bool)evt.data["wasLocked"];
        Map.Cell oldCell = evt.data["oldCell"] as Map.Cell;

        _actions.Enqueue(new TurnActionSpawn(helperSquad, oldFaction, wasLocked, oldCell, helperSquad.cellPosition));
        return false ;
    }

    bool OnSquadDefeated(Event evt)
    {
        Squad loserSquad = evt.data["loser"] as Squad;
        _actions.Enqueue(new TurnActionDie(loserSquad));
        return false;
    }
    bool OnPOICaptured(Event evt)
    {
        Faction newFaction = evt.data["factionRef"] as Faction;
        POI poi = evt.data["poiRef"] as POI;
        Squad cappingHero = evt.data["squadRef"] as Squad;
        Faction oldFaction = evt.data["oldFaction"] as Faction;

        _actions.Enqueue(new TurnActionCapture(newFaction, cappingHero, poi, oldFaction));

        return false;
    }


    #region IPartialGameState

    /// <summary>
    /// The state has a single key, actions; COUNT gives the key count.
    /// </summary>
    enum PGS_MEMBERS
    {
        actions,
        COUNT,
    };
    
    public bool SetValue(int key, string value)
    {
        PGS_MEMBERS action = (PGS_MEMBERS)key;

        switch (action)
        {
            case PGS_MEMBERS.actions:
            {
                string[] allActions = value.Split('`');
                // Entries alternate type and payload. "3`abc`5`def`" splits into five parts; i
                // takes 0 and 2, giving two actions, and the empty trailing part is skipped.
                // Unknown types, for which CreateBlank returns null, are skipped. Parsed actions
                // are appended to whatever the queue already holds.
                for (int i = 0; i < allActions.Length - 1 ; i += 2 )
                {
                    TurnAction.ACTION_TYPE actionType = (TurnAction.ACTION_TYPE)GameStateManager.ParseInt(allActions[i]);
                    TurnAction newAction = TurnAction.CreateBlank(actionType);
                    if (newAction != null)
                    {
                        newAction.Deserialize(allActions[i + 1]);
                        _actions.Enqueue(newAction);
                    }
                }
                return true;
            }

        }
        return false;
    }

    public string GetValue(int key)
    {
        PGS_MEMBERS action = (PGS_MEMBERS)key;

        switch (action)
        {
            case PGS_MEMBERS.actions:
            {
                string actions = string.Empty;

                foreach (TurnAction act in _actions)
                {
                    // Writes the type, then the payload, each followed by a backtick. The string
                    // returned keeps its trailing backtick, which the Length - 1 bound in SetValue
                    // tolerates.
                    actions += (int)act.actionType + "`" +  act.Serialize() + "`";
                }
                actions.TrimEnd('`');
                return actions;
            }
        }
        return string.Empty;
    }

    public int GetKeyCount()
    {
        // Reports zero keys outside multiplayer, so no state is saved there.
        if (MapModeManager.GetInstance().isMultiplayer == true)
        {
            return (int)PGS_MEMBERS.COUNT;
        }
        return 0;

    }

    public string GetName()
    {
        return "TurnReplay";
    }



    public void OnPGSKilled(string name)
    {
        // no-op
    }

    public void BeforeGamestateLoaded()
    {
        // Registers for saving and loading only in multiplayer, matching GetKeyCount.
        if (MapModeManager.GetInstance().isMultiplayer == true)
        {
            GameStateManager.GetInstance().AddPartialGameState(this);
        }
    }

    public void AfterGamestateLoaded()
    {
        // no-op
    }
    #endregion IPartialGameState
}
