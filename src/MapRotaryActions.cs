/*
 * Connects the map's hero-select context UI to the map mode manager. It forwards spell casts and
 * recharge queries, cycles the local player's hero selection forwards and backwards, and switches
 * the context button between an end-turn label and a caller's move label. Start registers this
 * component with the UI in both callback roles, so button presses come back through OnMenuAction
 * and the hero-selection methods. _contextButtonState is shared by Update and the
 * SetMoveContext/ClearMoveContext pair: while it is MOVING, Update leaves the button alone, and
 * any other value lets Update recompute the end-turn state each frame. SetSelectedEntity and the
 * cycling methods share _lastSelectedSquad, so cycling continues from the hero the player last
 * picked.
 */
using UnityEngine;
using System;
using System.Collections;

public class MapRotaryActions : MonoBehaviour, ISpellCaster, IMenuHandler, IHeroSelector
{
    // -------------------------------------------------------------------------

    public HeroSelectContextUI heroSelectContextUI;
    public string endTurnStringID;
    
    // -------------------------------------------------------------------------
    // SpellCaster/MapModeManager

    public MapModeManager mapModeManager
    {
        get { return _mapModeManager; }
        set { _mapModeManager = value; }
    }

    private MapModeManager _mapModeManager;

    // -------------------------------------------------------------------------

    bool ISpellCaster.CastSpell(eSpell spellID)
    {
        bool castSuccess = false;

        // With no manager assigned, the cast reports failure instead of throwing; otherwise the
        // result is whatever the manager's CastSpell returns.
        if (_mapModeManager != null)
        {
            castSuccess = _mapModeManager.CastSpell(spellID);
        }

        return castSuccess;
    }

    bool ISpellCaster.GetRechargeState(eSpell spellID, out int turnsRemaining)
    {
        bool spellFound = false;
        turnsRemaining = 0;

        if (_mapModeManager != null)
        {
            // Only spells in the local player's active list are found, so a spell that was never
            // cast, or whose object has been destroyed, reports false with 0 turns. The count is
            // cooldownTurnsRemaining, the larger of remaining effect turns and remaining recharge
            // turns.
            MapSpell spell = _mapModeManager.localPlayerFaction.GetActiveMapSpell(spellID);
            if (spell != null)
            {
                turnsRemaining = spell.cooldownTurnsRemaining;
                spellFound = true;
            }
        }

        return spellFound;
    }

    bool ISpellCaster.GetCastingState(eSpell spellID, out float castingTimePercent)
    {
        // There is never a partial casting time to report on the map, so this always answers false
        // with 0.
        castingTimePercent = 0.0f;
        return false;
    }

    // -------------------------------------------------------------------------

    private enum ContextButtonState
    {
        MOVING,
        END_TURN_EARLY,
        END_TURN,
        DISABLED
    }

    /// <summary>
    /// Start sets this to DISABLED. Update pushes a new label only when its computed state differs
    /// from this value, so the UI is touched on changes rather than every frame.
    /// </summary>
    private ContextButtonState _contextButtonState;

    void IMenuHandler.OnMenuAction(int actionID)
    {
        Faction activeFaction = _mapModeManager.activeFaction;
        // Only a player-type active faction can end its turn from this button. If it still has an
        // active squad, ending goes through a confirmation box whose OK handler ends the turn;
        // with none left, the turn ends at once.
        if (activeFaction.type == eFactionType.PLAYER)
        {
            if (activeFaction.activeSquad != null)
            {
                _mapModeManager.confirmationBox.Show(ConfirmationBox.OPTION_FLAGS.SHOW_OK_BUTTON | ConfirmationBox.OPTION_FLAGS.SHOW_CANCEL_BUTTON,
                                                     StringTable.GetString("CONFIRMATION.TITLE.END_TURN"),
                                                     StringTable.GetString("CONFIRMATION.TEXT.END_TURN"),
                                                     OnEndTurnConfirmationOK,
                                                     OnEndTurnConfirmationCancel);
            }
            else
            {
                activeFaction.EndTurn();
            }
        }
    }

    /// <summary>
    /// Last hero picked by cycling or by the player selecting one of their own squads. It is the
    /// starting point for both next and previous searches, and it may no longer be in the squad
    /// list.
    /// </summary>
    private Squad _lastSelectedSquad = null;

    void IHeroSelector.SelectHero(Squad squad)
    {
        _mapModeManager.SelectHero(squad);
    }

    void IHeroSelector.SelectNextHero()
    {
        ArrayList squads = _mapModeManager.localPlayerFaction.squads;

        // Cycling is ignored while any squad's controller reports that it is executing.
        foreach (Squad squad in squads)
        {
            if (squad.controller.isExecuting)
            {
                return;
            }
        }

        int curIndex = 0;
        int startIndex = 0;
        // With no previous hero, the search begins at index 0; otherwise it begins one past the
        // last hero, wrapping. If the last hero has left the list, startIndex becomes Count - 1,
        // so the search begins at 0. Example with three squads and the last hero at index 2:
        // startIndex 2, curIndex 0.
        if (_lastSelectedSquad != null)
        {
            startIndex = squads.IndexOf(_lastSelectedSquad);
            if (startIndex < 0)
            {
                startIndex = squads.Count - 1;
            }
            curIndex = (startIndex + 1) % squads.Count;
        }
        // Skips locked squads and squads that used their turn. When the walk reaches startIndex it
        // stops and selects that squad, whatever its state. Example: squads A, B, C with B last
        // and A and C both used gives curIndex 2, then 0, then 1, and B is selected again.
        while (((Squad)squads[curIndex]).isLocked || ((Squad)squads[curIndex]).usedTurn)
        {
            curIndex = (curIndex + 1) % squads.Count;

            if (curIndex == startIndex)
            {
                break;
            }
        }

        _lastSelectedSquad = (Squad)squads[curIndex];

        _mapModeManager.SelectHero(_lastSelectedSquad);
    }

    void IHeroSelector.SelectPreviousHero()
    {
        if (_mapModeManager == null || _mapModeManager.localPlayerFaction == null ||
            _mapModeManager.localPlayerFaction.squads == null)
        {
            // This catches cases where the UI is still open but for whatever reason
            // the map mode is dead (I encountered this from the network troop capture bug).
            return;
        }

        ArrayList squads = _mapModeManager.localPlayerFaction.squads;

        // Same guard as SelectNextHero, but it also tolerates null squads and null controllers.
        foreach (Squad squad in squads)
        {
            if (squad != null && squad.controller != null && squad.controller.isExecuting)
            {
                return;
            }
        }

        // Mirror of the forward search, walking downwards. With no previous hero, it starts at the
        // last index; otherwise it starts one below the last hero, wrapping from 0 to Count - 1. A
        // last hero no longer in the list gives startIndex 0 and curIndex Count - 1.
        int curIndex = squads.Count - 1;
        int startIndex = curIndex;
        if (_lastSelectedSquad != null)
        {
            startIndex = squads.IndexOf(_lastSelectedSquad);
            if (startIndex < 0)
            {
                startIndex = 0;
            }
            curIndex = startIndex - 1;
            if (curIndex < 0)
            {
                curIndex = squads.Count - 1;
            }
        }
        // Same skip rule as the forward search: when the walk comes back round to startIndex, that
        // squad is chosen regardless of its state.
        while (((Squad)squads[curIndex]).isLocked || ((Squad)squads[curIndex]).usedTurn)
        {
            curIndex--;
            if (curIndex < 0)
            {
                curIndex = squads.Count - 1;
            }

            if (curIndex == startIndex)
            {
                break;
            }
        }

        _lastSelectedSquad = (Squad)squads[curIndex];

        _mapModeManager.SelectHero(_lastSelectedSquad);
    }

    // -------------------------------------------------------------------------

    private void Start()
    {
        _contextButtonState = ContextButtonState.DISABLED;

        // The UI gets this component in both roles, which is how the explicitly implemented
        // interface members above become reachable from the UI.
        heroSelectContextUI.SetCallbacks(this /*IHeroSelector*/, this /*IMenuHandler*/);
    }

    // -------------------------------------------------------------------------

    public void SetSelectedEntity(MapEntity entity, bool selected)
    {
        Squad squad = entity as Squad;
        POI poi = entity as POI;
        Faction faction = null;

        // A squad passes its faction to the UI only when it is the manager's current selection;
        // otherwise the faction stays null. A POI always passes its owning faction, and any other
        // entity passes null.
        if (squad != null)
        {
            if (squad == _mapModeManager.currentSelectedEntity)
            {
                faction = squad.faction;
            }

            // Only the player's own selected squad becomes the cycle point. Deselections and other
            // factions' squads leave it unchanged.
            if (selected && faction == _mapModeManager.localPlayerFaction)
            {
                _lastSelectedSquad = squad;
            }
        }
        else if (poi != null)
        {
            faction = poi.owningFaction;
        }

        heroSelectContextUI.SetSelectedEntity(entity, faction, selected);
    }

    // -------------------------------------------------------------------------

    public void SetMoveContext(IMenuHandler callback, string contextString)
    {
        SetMoveContext(callback, contextString, HeroSelectContextUI.ContextButtonState.NORMAL);
    }

    /// <summary>
    /// Entering MOVING hands the button to the caller's handler and label. Update then stops
    /// overriding the button until ClearMoveContext runs.
    /// </summary>
    public void SetMoveContext(IMenuHandler callback, string contextString, HeroSelectContextUI.ContextButtonState state)
    {
        _contextButtonState = ContextButtonState.MOVING;
        heroSelectContextUI.SetContextButtonString(callback, contextString, state);
    }

    public void ClearMoveContext()
    {
        // Resetting to DISABLED makes the next Update recompute the state and, on a player turn,
        // restore the end-turn label.
        _contextButtonState = ContextButtonState.DISABLED;
        heroSelectContextUI.ClearContextButtonString();
    }

    /// <summary>
    /// Hiding and unhiding leave _contextButtonState untouched.
    /// </summary>
    public void HideMoveContext()
    {
        heroSelectContextUI.HideContextButton(true);
    }

    public void UnhideMoveContext()
    {
        heroSelectContextUI.UnhideContextButton();
    }

    private void Update()
    {
        // Nothing is updated while the game is not running.
        if (!GameManager.isGameRunning)
        {
            return;
        }

        if (_contextButtonState != ContextButtonState.MOVING)
        {
            // The state is END_TURN when the player faction has no active squad, END_TURN_EARLY
            // while one is still active, and DISABLED for any non-player faction.
            ContextButtonState contextButtonState = ContextButtonState.DISABLED;
            Faction activeFaction = _mapModeManager.activeFaction;
            if (activeFaction.type == eFactionType.PLAYER)
            {
                contextButtonState = (activeFaction.activeSquad == null) ? ContextButtonState.END_TURN : ContextButtonState.END_TURN_EARLY;
            }

            if (contextButtonState != _contextButtonState)
            {
                switch (contextButtonState)
                {
                    // An early end turn shows the label darkened and a due end turn shows it
                    // highlighted. Both pass this component as the handler, so presses arrive at
                    // OnMenuAction.
                    case ContextButtonState.END_TURN_EARLY:
                        heroSelectContextUI.SetContextButtonString(this, StringTable.GetString(endTurnStringID), HeroSelectContextUI.ContextButtonState.DARKENED);
                        break;
                    
                    case ContextButtonState.END_TURN:
                        heroSelectContextUI.SetContextButtonString(this, StringTable.GetString(endTurnStringID), HeroSelectContextUI.ContextButtonState.HIGHLIGHTED);
                        break;

                    case ContextButtonState.DISABLED:
                        heroSelectContextUI.ClearContextButtonString();
                        break;
                }

                _contextButtonState = contextButtonState;
            }
        }
    }

    private void OnEndTurnConfirmationOK()
    {
        // Re-reads the active faction when OK is pressed and ends the turn only if that faction is
        // still player-type.
        Faction activeFaction = _mapModeManager.activeFaction;
        if (activeFaction.type == eFactionType.PLAYER)
        {
            activeFaction.EndTurn();
        }
    }

    /// <summary>
    /// Cancelling leaves the turn running.
    /// </summary>
    private void OnEndTurnConfirmationCancel()
    {
    }
}
