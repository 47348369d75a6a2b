/*
 * Base for spells cast on the map that have an effect lasting a number of turns plus a separate
 * recharge count. PerformSpell records the caster, registers the spell with the caster's faction,
 * loads both counters from the prefab values, then calls the InitSpell hook and starts the visual
 * effect. DecrementSpellLife counts the turns down. PausableUpdate checks the counters every
 * frame: first it ends the effect through FinishSpell, and later it removes and destroys the spell
 * through DestroySpell. BuildPGSString and RestoreFromSave turn the live state into a
 * hyphen-separated string and back.
 */
using System;
using UnityEngine;

public abstract class MapSpell : Spell
{
    // -------------------------------------------------------------------------
    // Vars set in the prefabs

    public bool  givesDebuff;
    public int   _turnsDuration;
    protected int _turnsRemaining;

    public int   _rechargeDuration;
    protected int _rechargeTurnsRemaining;

    // Sound.
    public string soundKey = "MAP_SPELL_GENERIC";

    // -------------------------------------------------------------------------
    // Getters and setters

    public Squad castingSquad 
    { 
        get { return _castingSquad; } 
    }

    // -------------------------------------------------------------------------
    // Spell state vars
    
    protected bool  _isSpellActive;
    
    protected Squad _castingSquad;

    // VFX state vars
    protected bool _isPlayingVFX;
    protected VFXFinishedCallback _onVFXFinished;

    // -------------------------------------------------------------------------
    // Spell state helpers

    public int cooldownTurnsRemaining
    { 
        // Turns shown until the spell is usable again. For example, 1 effect turn and 3 recharge
        // turns remaining shows 3.
        get { return Mathf.Max(_turnsRemaining, _rechargeTurnsRemaining); } 
    }

    public virtual bool setCinematic
    {
        get { return true; }
    }

    public virtual void Undo()
    {
    }

    public virtual void Redo()
    {
    }

    // -------------------------------------------------------------------------

    public void PerformSpell(Squad castingSquad)
    {
        // The caster is stored first because subclass InitSpell and VFX code read
        // _castingSquad.faction.
        _castingSquad = castingSquad;

        // Activate it
        _isSpellActive = true;
        castingSquad.faction.AddToActiveSpells(this);
        
        // Initialize the spell's life
        _rechargeTurnsRemaining = _rechargeDuration;
        _turnsRemaining = _turnsDuration;

        InitSpell();
        PlayVFX(null);
    }

    public void DecrementSpellLife()
    {
        if (_isSpellActive)
        {
            // Effect turns stop counting once the spell is finished. The recharge keeps counting
            // and can go below zero.
            _turnsRemaining--;
        }
        _rechargeTurnsRemaining--;
    }

    private static Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("MapSpell::PausableUpdate()");

    protected override void PausableUpdate()
    {
        _pfPausableUpdate.Start();
        if (_isPlayingVFX)
        {
            UpdateVFX();
        }

        // Example with duration 2 and recharge 3: after two decrements the counters are 0 and 1,
        // so FinishSpell ends the effect. After one more decrement the recharge is 0 and
        // DestroySpell removes the spell. A recharge shorter than the duration still waits for the
        // effect turns to run out.
        if (_turnsRemaining <= 0)
        {
            if (_rechargeTurnsRemaining <= 0)
            {
                DestroySpell();
            }
            else if (_isSpellActive)
            {
                FinishSpell();
            }
        }
        _pfPausableUpdate.End();
    }

    protected virtual void InitSpell()
    {
    }

    protected virtual void FinishSpell()
    {
        _isSpellActive = false;
        _turnsRemaining = 0;
    }

    protected virtual void DestroySpell()
    {
        // The effect is ended before the spell leaves the faction's active list and its GameObject
        // is destroyed, so a subclass FinishSpell can still undo what it applied.
        if (_isSpellActive)
        {
            FinishSpell();
        }

        _castingSquad.faction.RemoveFromActiveSpells(this);
        Destroy(gameObject);
    }

    protected virtual void RestoreEffects()
    {

    }

    public delegate void VFXFinishedCallback();

    /// <summary>
    /// setCinematic is true unless a subclass overrides it, so each effect starts a cinematic here
    /// and FinishVFX ends it. The callback may be null and runs when FinishVFX is reached.
    /// </summary>
    public void PlayVFX(VFXFinishedCallback onVFXFinished)
    {
        _isPlayingVFX = true;
        _onVFXFinished = onVFXFinished;

        //Fancy triggering for faction->map->Action Camera
        if (setCinematic)
        {
            MapModeManager.GetInstance().OnCinematicStarted();
        }
        OnVFXStarted();
    }

    // Child class implementation hook
    protected virtual void OnVFXStarted()
    {
    }

    /// <summary>
    /// Without an override, the effect ends on the first PausableUpdate after PlayVFX.
    /// </summary>
    protected virtual void UpdateVFX()
    {
        // Default is to immediately finish the VFX
        FinishVFX();
    }

    protected virtual void FinishVFX()
    {
        _isPlayingVFX = false;

        if (setCinematic)
        {
            MapModeManager.GetInstance().OnCinematicEnded();
        }

        // The callback runs after the cinematic has ended.
        if (_onVFXFinished != null)
        {
            _onVFXFinished();
        }
    }

    private void ResetSpellLife()
    {
        _turnsRemaining = _turnsDuration;
    }

    // -------------------------------------------------------------------------
    // Methods for maintaining consistency in savefiles

    public string BuildPGSString()
    {
        // Persistent information not directly related to spell graphics, name for spell lookup
        string paramString = name;
        // The field order is the format: 0 name, 1 numeric spell ID, 2 caster name, 3 effect
        // turns, 4 recharge turns, 5 active flag, 6 name again, 7 subclass payload.
        // RestoreFromSave reads the fields back by these indices.
        paramString += "-" + ((int)(ID)).ToString();
        paramString += "-" + _castingSquad.GetName();
        paramString += "-" + _turnsRemaining;
        // Clamped at 0 because the recharge counter may have gone negative.
        paramString += "-" + Mathf.Max(0, _rechargeTurnsRemaining);
        paramString += "-" + _isSpellActive;

        // Save the object name as well as the name of the prefab
        paramString += "-" + name;

        // Useful for storing prefix variables
        paramString += "-" + _saveData;

        return paramString;
    }

    public static MapSpell RestoreFromSave(string paramString)
    {
        // The caster is found by its saved name, then the saved ID picks a MapSpell from that
        // squad's available spells to clone. Returns null when the squad is missing or has no
        // matching spell.
        string[] tokens = paramString.Split('-');

        Squad squad = GameStateManager.GetInstance().FindPartialGameState(tokens[2]) as Squad;
        if (squad != null)
        {
            foreach (Spell s in squad.availableSpells)
            {
                MapSpell spell = s as MapSpell;
                if (spell != null && (int)spell.ID == int.Parse(tokens[1]))
                {
                    MapSpell mapSpell = UnityEngine.Object.Instantiate(spell) as MapSpell;

                    mapSpell.RestoreState(tokens[0], squad,
                                          System.Convert.ToInt32(tokens[3]),
                                          System.Convert.ToInt32(tokens[4]),
                                          System.Convert.ToBoolean(tokens[5]),
                                          tokens[6],
                                          tokens[7]);

                    return mapSpell;
                }
            }
        }

        // We could not find a match!
        return null;
    }

    private void RestoreState(string objectName, Squad castingSquad, int turnsRemaining, int rechargeRemaining, bool active, string name, string saveData)
    {
        gameObject.name = objectName;
        _castingSquad = castingSquad;

        // Counters are set directly, without rerunning InitSpell or the VFX.
        _turnsRemaining = turnsRemaining;
        _rechargeTurnsRemaining = rechargeRemaining;

        _isSpellActive = active;
        // Effects are reapplied only for a spell saved while active; a spell that was only
        // recharging needs none.
        if (_isSpellActive)
        {
            RestoreEffects();
        }

        _saveData = saveData;
        // Subclasses parse their own payload here, after the base fields are set.
        OnStateRestored(_saveData);
    }

    protected virtual void OnStateRestored(string saveData)
    {

    }

    // Payload data for save/load logic.
    protected string _saveData = string.Empty;
}
