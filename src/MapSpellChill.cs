/*
 * Chill spell. While it is active, every squad outside the caster's faction has its move range
 * reduced by one, and casting also calls DamageSquad on enemies the local player cannot see that
 * are not locked. The visual effect then visits each enemy visible to the local player in row
 * order. PlayIndex moves a blue ring onto the squad and asks the camera to track it with a tag of
 * index plus 1000. OnTrackingComplete clears the wait when that tag arrives, and UpdateVFX tints
 * the squad and grows and fades the ring over vfxTime seconds before moving on. When the list is
 * used up, the ring and the event delegate are removed, the camera returns to the caster, and
 * FinishVFX ends the effect.
 */
using System;
using System.Collections;
using UnityEngine;

public class MapSpellChill : MapSpell
{
    // -------------------------------------------------------------------------
    // Vars set in the prefabs

    public string castSoundFile;
    public string hitSoundFile;

    /// <summary>
    /// Seconds each visible enemy's animation lasts once the camera has arrived.
    /// </summary>
    public float  vfxTime = 0.333f;

    // -------------------------------------------------------------------------
    // VFX state vars

    // Ring indicator.
    private Sprite _circleSprite;
    private Color _blue = new Color(0.5f, 0.5f, 1.0f);
    private float _elapsedVFXTime;

    // Squad tint.
    private Color _startTint;

    // Squads to apply.
    private int _curIndex;
    /// <summary>
    /// Visible enemies sorted by SquadSorter; _curIndex is the one being animated.
    /// </summary>
    private ArrayList _enemies;

    // Tracking state.
    private bool _waitingForTracking;

    // Have we applied damage for this chill?
    private bool _damaged;

    // -------------------------------------------------------------------------
    // Getters and setters

    public MapSpellChill() :
        base()
    {
    }

    public override eSpell ID
    {
        get { return eSpell.CHILL; }
    }

    // -------------------------------------------------------------------------

    protected override void InitSpell()
    {
        base.InitSpell();
        
        MapModeManager manager = MapModeManager.GetInstance();
        // Decrease movement for all visible enemies not currently being attacked
        // Damage all enemies that are not visible
        foreach (Faction faction in manager.factions)
        {
            // Squads of the caster's own faction are never touched.
            if (faction != _castingSquad.faction)
            {
                foreach (Squad squad in faction.squads)
                {
                    // Don't automatically damage visible enemies.
                    if (!squad.IsVisibleTo(manager.localPlayerFaction))
                    {
                        if (!squad.isLocked)
                        {
                            DamageSquad(squad);
                        }
                    }
                }
            }
        }

        // The move penalty goes on all enemy squads, visible or not, after the hidden ones have
        // been handled.
        ApplyDurationEffect();
    }

    public override void Undo()
    {
        UnapplyDurationEffect();
    }

    public override void Redo()
    {
        ApplyDurationEffect();
    }

    private void DamageSquad(Squad squad)
    {
    }

    protected override void FinishSpell()
    {
        // Restores the move range before the base clears the active flag.
        UnapplyDurationEffect();

        base.FinishSpell();
    }

    protected void ApplyDurationEffect()
    {
        MapModeManager manager = MapModeManager.GetInstance();
        foreach (Faction faction in manager.factions)
        {
            if (faction != _castingSquad.faction)
            {
                foreach (Squad squad in faction.squads)
                {
                    // HasAffectingSpell keeps the penalty from stacking when Redo or
                    // RestoreEffects reapplies it, so each squad loses at most one move per Chill
                    // instance.
                    if (squad != null && !squad.HasAffectingSpell(this))
                    {
                        squad.AdjustMoveRange(-1);
                        squad.AddAffectingSpell(this);
                    }
                }
            }
        }
    }

    protected void UnapplyDurationEffect()
    {
        MapModeManager manager = MapModeManager.GetInstance();
        foreach (Faction faction in manager.factions)
        {
            if (faction != _castingSquad.faction)
            {
                foreach (Squad squad in faction.squads)
                {
                    // Only squads marked by this instance get their move back, so the penalty is
                    // never refunded twice.
                    if (squad != null && squad.HasAffectingSpell(this))
                    {
                        squad.AdjustMoveRange(+1);
                        squad.RemoveAffectingSpell(this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loading an active Chill reapplies the move penalty through the same path that skips squads
    /// already marked.
    /// </summary>
    protected override void RestoreEffects()
    {
        ApplyDurationEffect();
    }

    protected override void OnVFXStarted()
    {
        // The ring is parented to the spell object, so destroying the spell destroys the ring with
        // it.
        GameObject circleObj = new GameObject("EFFECT_RING");
        circleObj.transform.parent = this.transform;

        // Add the circle sprite.
        Rect circleRect = UIAtlasGenRects.Rectangle("EFFECT_RING");

        _circleSprite = MapModeManager.GetInstance().spriteManager.AddSprite(circleObj, 0, 0,
                                                                             (int)circleRect.x, (int)circleRect.yMax, (int)circleRect.width, (int)circleRect.height,
                                                                             false);

        _circleSprite.SetColor(_blue);

        // Find visible enemies.
        _enemies = new ArrayList();

        MapModeManager manager = MapModeManager.GetInstance();
        foreach (Faction faction in MapModeManager.GetInstance().factions)
        {
            if (faction != _castingSquad.faction)
            {
                foreach (Squad squad in faction.squads)
                {
                    // Only enemies the local player can see are animated, including locked ones.
                    if (squad.IsVisibleTo(manager.localPlayerFaction))
                    {
                        _enemies.Add(squad);
                    }
                }
            }
        }

        // With no visible enemies, no delegate or sound is set up, and UpdateVFX finishes on its
        // next call.
        if (_enemies.Count != 0)
        {
            _enemies.Sort(new SquadSorter());

            // Install tracking delegate.
            EventManager.GetInstance().AddDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);

            _curIndex = 0;
            PlayIndex(_curIndex);

            AudioMgr.GetInstance().PlayFile(castSoundFile,
                                            1.0f, false, AudioMgr.CLIP_TYPES.SFX,
                                            MapAudioMode.CLIP_TYPES.MISC);
        }
    }

    /// <summary>
    /// Orders squads by cell y, then cell x, both ascending. For example, cells (3,1), (0,2) and
    /// (1,1) sort as (1,1), (3,1), (0,2).
    /// </summary>
    private class SquadSorter : IComparer
    {
        // Sort by multiple axes, so the ice wave will hit them
        // in the order of their starting positions.
        int  IComparer.Compare(System.Object x, System.Object y)
        {
            Squad squad1 = x as Squad;
            Squad squad2 = y as Squad;

            // Sort by Z first.
            if (squad1.cellPosition.y < squad2.cellPosition.y)
            {
                return -1;
            }

            if (squad2.cellPosition.y < squad1.cellPosition.y)
            {
                return 1;
            }

            if (squad1.cellPosition.x < squad2.cellPosition.x)
            {
                return -1;
            }

            if (squad2.cellPosition.x < squad1.cellPosition.x)
            {
                return 1;
            }

            return 0;
        }
    }

    private bool OnTrackingComplete(Event evt)
    {
        // PlayIndex tags tracking with index + 1000, so subtracting 1000 recovers the enemy index;
        // tag 1002 clears the wait only while _curIndex is 2. The hit sound below plays for every
        // tracking-complete event while the delegate is installed, whatever its tag.
        int id = (int)evt.data["id"] - 1000;

        // Stop waiting when our effect completes.
        if (id == _curIndex)
        {
            _waitingForTracking = false;
        }

        // Do our sound effect.
        AudioMgr.GetInstance().PlayFile(hitSoundFile,
                                        1.0f, false, AudioMgr.CLIP_TYPES.SFX,
                                        MapAudioMode.CLIP_TYPES.MISC);

        return false; // never consumes, we'll remove the delegate ourselves.
    }

    protected override void UpdateVFX()
    {
        if (_enemies.Count == 0)
        {
            FinishVFX();
            return;
        }

        // Update the time.
        if (!_waitingForTracking)
        {
            // Time advances only after the camera has reached the current enemy, so each animation
            // starts with the enemy in view.
            _elapsedVFXTime += Time.deltaTime;
        }

        // Update the iceSize
        float iceRndAdd = UnityEngine.Random.Range(-0.1f, 0.1f) * Time.deltaTime;

        // Make the sprite pulsate.
        float progress = _elapsedVFXTime / vfxTime;

        // Progress runs from 0 to just over 1 across vfxTime. The tint blends from white toward
        // blue by it, and Color.Lerp clamps the blend at 1.
        Squad enemy = _enemies[_curIndex] as Squad;
        enemy.SetIconTint(Color.Lerp(Color.white, Color.blue, progress), false);

        // Move the sprite a little bit.
        _circleSprite.client.transform.position +=
            new Vector3(iceRndAdd, 0.0f, iceRndAdd);

        // Ring size grows exponentially with progress, from about 0.69 at progress 0 to about 1.88
        // at progress 1, and the X size is 0.7 of that. Over the same span the alpha falls from 1
        // to 0.
        float size = 1.5f * Mathf.Exp(progress + 0.001f) / 2.17f;
        _circleSprite.SetColor(new Color(_blue.r, _blue.g, _blue.b, 1.0f - progress));

        // Shrink size post-tween.
        if (!_waitingForTracking)
        {
            // While the camera is still tracking, the ring keeps the zero size PlayIndex gave it.
            _circleSprite.SetSizeXZ(0.7f * size, size);
        }

        // DamageSquad runs once per enemy, at three quarters of the animation; with vfxTime 0.333
        // that is about 0.25 seconds in. PlayIndex resets _damaged for the next enemy.
        if (progress >= 0.75f && !_damaged)
        {
            _damaged = true;			
            // Do damage.
            DamageSquad(enemy);
        }

        if (_elapsedVFXTime > vfxTime)
        {
            // Moves to the next enemy. Past the end, PlayIndex restores the last enemy's tint and
            // returns false, and everything this effect installed is then torn down.
            if (!PlayIndex(++_curIndex))
            {
                // We're all done.
                MapModeManager.GetInstance().spriteManager.RemoveSprite(_circleSprite);
                UnityEngine.Object.Destroy(_circleSprite.client);

                EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);

                // The camera returns to the caster after the delegate has been removed, so this
                // tracking plays no hit sound.
                MapModeManager.GetInstance().TrackEntity(_castingSquad, 0, 0.0f, true);
                FinishVFX();
            }
        }
    }

    private bool PlayIndex(int index)
    {
        // Restore preceding enemy.
        if (index > 0)
        {
            // The previous enemy's tint comes from _startTint before _startTint is overwritten
            // with the new enemy's tint below, so this order must stay.
            Squad preceding = _enemies[index - 1] as Squad;
            preceding.SetIconTint(_startTint);
        }

        if (index >= _enemies.Count)
        {
            return false;
        }

        // Grab new enemy.
        Squad enemy = _enemies[index] as Squad;
        MapModeManager.GetInstance().TrackEntity(enemy, index + 1000 /*tracking tag*/, 0.0f, true);

        _elapsedVFXTime = 0.0f;
        // Saves the tint for later restoring, then resets the icon to white so the blue blend
        // starts from white.
        _startTint = enemy.iconTint;

        _circleSprite.client.transform.position = enemy.spritePosition;
        _circleSprite.SetSizeXZ(0.0f, 0.0f);

        enemy.SetIconTint(Color.white);
        // Pauses the timer until the tracking for this index completes, and rearms the one-time
        // damage.
        _waitingForTracking = true;
        _damaged = false;
        _circleSprite.SetSizeXZ(0.0f, 0.0f);

        return true;
    }
}
