/*
 * Dragon fear spell. While it is active, every squad outside the caster's faction gets a defense
 * adjustment of 20% of its base physical and magical defense, and the affected enemies visible to
 * the local player are collected in row order for the visual effect. The effect runs in two phases
 * selected by _phase. In DRAGON, the camera tracks the caster, which turns red and shakes while a
 * red ring grows and fades around it for two vfxTime periods. In ENEMIES, a red star pulses over
 * each collected enemy in turn while that enemy shakes, for vfxTime2 seconds each. Every camera
 * move uses the same tracking tag, and OnTrackingComplete clears the wait and plays the hit sound
 * when that tag arrives.
 */
using System;
using System.Collections;
using UnityEngine;

public class MapSpellDragonFear : MapSpell
{
    // -------------------------------------------------------------------------
    // Vars set in the prefabs

    public string  castSoundFile;
    public string  hitSoundFile;

    /// <summary>
    /// Seconds per unit of dragon-phase progress; the phase lasts twice this. vfxTime2 is the
    /// per-enemy pulse time, and vfxShakeAmount is the largest shake offset on X and Z.
    /// </summary>
    public float   vfxTime;
    public float   vfxTime2 = 0.1f;

    public float   vfxShakeAmount = 0.1f;

    // -------------------------------------------------------------------------
    // VFX state vars

    private VFX_PHASE _phase;

    private Sprite _circleSprite;
    private Sprite _starSprite;

    private float _elapsedVFXTime;

    // Squad tint.
    private Color _startTint;
    private float _startAlpha;
    /// <summary>
    /// First holds the caster's sprite position, then during the enemy phase the current enemy's,
    /// so each shaken sprite can be put back.
    /// </summary>
    private Vector3 _startSpritePos;

    /// <summary>
    /// Shake frequencies, rolled again for each phase.
    /// </summary>
    private float _xShakeRnd;
    private float _zShakeRnd;

    // Squads to apply.
    private ArrayList _enemies;
    private int _curIndex;

    // Tracking state.
    private bool _waitingForTracking;

    // -------------------------------------------------------------------------

    const int TRACKING_ID = 129834765;

    // -------------------------------------------------------------------------
    // Getters and setters

    public MapSpellDragonFear() :
        base()
    {
    }

    public override eSpell ID
    {
        get { return eSpell.DRAGON_FEAR; }
    }

    // -------------------------------------------------------------------------

    protected override void InitSpell()
    {
        base.InitSpell();
        ApplyDurationEffect();        
    }

    protected override void FinishSpell()
    {
        UnapplyDurationEffect();

        base.FinishSpell();
    }

    protected void ApplyDurationEffect()
    {
        MapModeManager manager = MapModeManager.GetInstance();
        // The enemy list is rebuilt here, so RestoreEffects after a load refills it too.
        _enemies = new ArrayList();

        foreach (Faction faction in manager.factions)
        {
            if (faction != _castingSquad.faction)
            {
                foreach (Squad squad in faction.squads)
                {
                    // Squads already marked by this instance are skipped, so neither the bonus nor
                    // the list entry is added twice.
                    if (squad != null && !squad.HasAffectingSpell(this))
                    {
                        // The adjustment is 20% of the squad's base value; for example, a base
                        // physical defense of 40 gives 8.
                        squad.AdjustPhysicalDefense(0.2f * squad.squadProperties.physicalDefense);
                        squad.AdjustMagicalDefense(0.2f * squad.squadProperties.magicalDefense);
                        squad.AddAffectingSpell(this);

                        // Only newly affected squads that the local player can see are queued for
                        // the animation.
                        if (squad.IsVisibleTo(manager.localPlayerFaction)) 
                        {
                            _enemies.Add(squad);
                        }
                    }
                }
            }
        }
        _enemies.Sort(new SquadSorter());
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
                    if (squad != null && squad.HasAffectingSpell(this))
                    {
                        // The adjustments are set, not added: 0 takes the bonus off.
                        squad.AdjustPhysicalDefense(0.0f);
                        squad.AdjustMagicalDefense(0.0f);
                        squad.RemoveAffectingSpell(this);
                    }
                }
            }
        }
    }

    protected override void RestoreEffects()
    {
        ApplyDurationEffect();
    }

    protected override void OnVFXStarted()
    {
        MapModeManager.GetInstance().OnCinematicStarted();

        // Remember this stuff to restore later.
        _startAlpha = _castingSquad.iconAlpha;
        _startTint = _castingSquad.iconTint;
        _startSpritePos = _castingSquad.spritePosition;

        // Show the raging dragon.
        _castingSquad.SetIconAlpha(1.0f);
        _castingSquad.SetIconTint(Color.red, false);

        GameObject dragonObj = new GameObject("EFFECT_RING");
        dragonObj.transform.parent = this.transform;
        // The ring sits at the world position of the caster's cell and is a child of the spell
        // object.
        dragonObj.transform.position = _castingSquad.map.GetWorld(_castingSquad.cellPosition);

        // Add the circle sprite.
        Rect circleRect = UIAtlasGenRects.Rectangle("EFFECT_RING");

        _circleSprite = MapModeManager.GetInstance().spriteManager.AddSprite(dragonObj,
                                                                             0, 0,
                                                                             (int)circleRect.x, (int)circleRect.yMax,
                                                                             (int)circleRect.width, (int)circleRect.height,
                                                                             false);
        _circleSprite.SetColor(Color.red);
        _circleSprite.SetDrawLayer(310);

        // Scaling the frequency by vfxTime keeps the caster shaking at about 6.5 to 7 cycles per
        // second whatever vfxTime is, because the phase lasts 2 × vfxTime seconds.
        _xShakeRnd = UnityEngine.Random.Range(13.0f * vfxTime, 14.0f * vfxTime);
        _zShakeRnd = UnityEngine.Random.Range(13.0f * vfxTime, 14.0f * vfxTime);

        // Start with the dragon.
        _phase = VFX_PHASE.DRAGON;

        // Install tracking delegate to line up with sound effect.
        EventManager.GetInstance().AddDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);

        // Focus on him.
        MapModeManager.GetInstance().StopTracking();
        // The camera moves to the caster over vfxTime seconds using TRACKING_ID, the tag
        // OnTrackingComplete checks; its completion plays the hit sound.
        MapModeManager.GetInstance().TrackEntity(_castingSquad, TRACKING_ID, vfxTime, true);

        // Do our sound effect.
        AudioMgr.GetInstance().PlayFile(castSoundFile,
                                        1.0f, false, AudioMgr.CLIP_TYPES.SFX,
                                        MapAudioMode.CLIP_TYPES.MISC);
    }

    protected override void UpdateVFX()
    {
        switch(_phase)
        {
        case VFX_PHASE.DRAGON:
            UpdateDragon();
            break;
        case VFX_PHASE.ENEMIES:
            UpdateEnemies();
            break;
        }
    }

    private void UpdateDragon()
    {
        // Update the time.
        if (!_waitingForTracking)
        {
            // The timer pauses only while _waitingForTracking is set, which PlayIndex does for
            // each enemy.
            _elapsedVFXTime += Time.deltaTime;
        }

        // Do the shimmy.
        float progress = _elapsedVFXTime / vfxTime;
        // A sin/cos offset on X and Z, with a small random phase jitter each frame, shakes the
        // caster about its saved position.
        _castingSquad.spritePosition = 
            _startSpritePos +
            new Vector3(vfxShakeAmount * Mathf.Sin(progress * Mathf.PI * _xShakeRnd +
                                                   UnityEngine.Random.Range(-0.2f, 0.2f)),
                        0.0f,
                        vfxShakeAmount * Mathf.Cos(progress * Mathf.PI * _zShakeRnd +
                                                   UnityEngine.Random.Range(-0.2f, 0.2f)));

        // Grow and fade the ring.
        float size = progress * 3.5f;
        // Over the phase, progress runs from 0 to 2. The ring reaches size 3.5 with alpha 0 at
        // progress 1, then keeps growing toward 7 with a negative alpha value.
        float alpha = 1.0f - progress;
        _circleSprite.SetSizeXZ(size, size);
        _circleSprite.SetColor(new Color(1.0f, 0.0f, 0.0f, alpha));

        // After twice vfxTime, the caster's alpha, tint and position are put back and the ring is
        // destroyed before the enemy phase starts.
        if (_elapsedVFXTime > vfxTime * 2.0f)
        {
            _phase = VFX_PHASE.ENEMIES;

            // No longer shimmying, back to loafy stance.
            _castingSquad.SetIconAlpha(_startAlpha);
            _castingSquad.SetIconTint(_startTint);

            _castingSquad.spritePosition = _startSpritePos;

            // Get rid of the circle.
            MapModeManager.GetInstance().spriteManager.RemoveSprite(_circleSprite);
            UnityEngine.Object.Destroy(_circleSprite.client);
            _circleSprite = null;

            // With no visible enemies the effect ends here, and the delegate is removed first.
            if (_enemies.Count == 0)
            {
                EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);
                FinishVFX();
                MapModeManager.GetInstance().OnCinematicEnded();
                return;
            }

            // Now do the little enemies.
            GameObject starObj = new GameObject("STAR");
            starObj.transform.parent = this.transform;

            Rect starRect = UIAtlasGenRects.Rectangle("EFFECT_RADIANT_GLOW");

            _starSprite = MapModeManager.GetInstance().spriteManager.AddSprite(starObj,
                                                                               0, 0, 
                                                                               (int)starRect.x, (int)starRect.yMax,
                                                                               (int)starRect.width, (int)starRect.height,
                                                                               false);
            _starSprite.SetDrawLayer(310);
            _starSprite.SetColor(Color.red);

            // Fixed ranges for the enemy phase; UpdateEnemies scales them by 0.15, to about 5.9 to
            // 6.3.
            _xShakeRnd = UnityEngine.Random.Range(39.0f, 42.0f);
            _zShakeRnd = UnityEngine.Random.Range(39.0f, 42.0f);

            // _curIndex is not set here; UpdateEnemies reads its field default of 0, which matches
            // this first index.
            PlayIndex(0);
        }
    }

    private bool OnTrackingComplete(Event evt)
    {
        // The tag is compared as is. Every camera move here uses TRACKING_ID, so each arrival, at
        // the caster or at an enemy, clears the wait and plays the hit sound while the delegate is
        // installed.
        int id = (int)evt.data["id"];

        // Stop waiting when our effect completes.
        if (id == TRACKING_ID)
        {
            _waitingForTracking = false;
            // Do our sound effect.
            AudioMgr.GetInstance().PlayFile(hitSoundFile,
                                            1.0f, false, AudioMgr.CLIP_TYPES.SFX,
                                            MapAudioMode.CLIP_TYPES.MISC);

        }
        return false; // never consumes, we'll remove the delegate ourselves.
    }

    /// <summary>
    /// Same ordering as Chill's sorter: ascending cell y, then ascending cell x.
    /// </summary>
    private class SquadSorter : IComparer 
    { 
        int // sort by multiple axes, so the pulse will hit them in the order of 
            // their starting positions
        IComparer.Compare( System.Object x, System.Object y )
        {
          Squad squad1 = (Squad)x;
          Squad squad2 = (Squad)y;

          // sort by Z first
          if( squad1.cellPosition.y < squad2.cellPosition.y ) { return -1;}
          if( squad2.cellPosition.y < squad1.cellPosition.y ) { return 1;}

          if( squad1.cellPosition.x < squad2.cellPosition.x ) { return -1;}
          if( squad2.cellPosition.x < squad1.cellPosition.x ) { return 1;}

          return 0;
        }
   }

    private void UpdateEnemies()
    {
        // Update the time.
        if (!_waitingForTracking)
        {
            _elapsedVFXTime += Time.deltaTime;
        }

        // Each enemy's progress runs from 0 to 1 over vfxTime2.
        float progress = _elapsedVFXTime / vfxTime2;

        // Pulse the star.
        float scale = 2f * (0.5f - Mathf.Abs(progress - 0.5f));
        // scale is a triangle wave: 0 at progress 0, 1 at 0.5, and 0 again at 1.
        _starSprite.SetSizeXZ(scale, scale);

        // The channel value goes from 0.75 to 1 with scale, so the star shifts from (0.75, 0.25,
        // 0.25) to pure red at the peak and back.
        float color = 0.75f + scale / 4f;
        _starSprite.SetColor(new Color(color, 1.0f - color, 1.0f - color));

        // Shake the enemy.
        Squad enemy = _enemies[_curIndex] as Squad;
        // With the frequency scaled by 0.15, each enemy shakes through about three cycles around
        // its saved position.
        enemy.spritePosition =
            _startSpritePos +
            new Vector3(vfxShakeAmount * Mathf.Sin(progress * Mathf.PI * _xShakeRnd * 0.15f +
                                                   UnityEngine.Random.Range(-0.2f, 0.2f)),
                        0.0f,
                        vfxShakeAmount * Mathf.Cos(progress * Mathf.PI * _zShakeRnd * 0.15f +
                                                   UnityEngine.Random.Range(-0.2f, 0.2f)));

        // The star drifts 0.1 back along Z over the pulse and weaves on X around the shaken enemy
        // position.
        float zPos = enemy.spritePosition.z - progress * 0.1f;
        float xPos = enemy.spritePosition.x + 0.1f * Mathf.Sin(zPos * Mathf.PI * 5f);

        _starSprite.client.transform.position = new Vector3(xPos, 0.0f, zPos);
        _starSprite.Transform();

        // When this enemy's time is up, PlayIndex puts it back and moves on. Past the last enemy,
        // the star, the delegate and the camera focus are released and the cinematic ends.
        if (_elapsedVFXTime > vfxTime2)
        {
            if (!PlayIndex(++_curIndex))
            {
                // We're all done.
                if (_starSprite != null)
                {
                    MapModeManager.GetInstance().spriteManager.RemoveSprite(_starSprite);
                    UnityEngine.Object.Destroy(_starSprite.client);
                    _starSprite = null;
                }

                EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);

                // The camera returns to the caster after the delegate is gone, so this tracking
                // plays no hit sound.
                MapModeManager.GetInstance().TrackEntity(_castingSquad, TRACKING_ID, 0.0f, true);
                FinishVFX();
                MapModeManager.GetInstance().OnCinematicEnded();
            }
        }
    }

    private bool PlayIndex(int index)
    {
        // Restore preceding enemy.
        if (index > 0)
        {
            // The previous enemy returns to the position saved when it was picked, before
            // _startSpritePos is overwritten below.
            Squad preceding = _enemies[index - 1] as Squad;
            preceding.spritePosition = _startSpritePos;
        }

        if (index >= _enemies.Count)
        {
            return false;
        }

        // Grab new enemy.
        Squad enemy = _enemies[index] as Squad;
        _starSprite.client.transform.position = enemy.spritePosition;
        // Recorded before any shaking, so the enemy can be put back exactly.
        _startSpritePos = enemy.spritePosition;

        MapModeManager.GetInstance().TrackEntity(enemy, TRACKING_ID, 0.0f, true);

        // Pauses the pulse until the camera reaches this enemy.
        _waitingForTracking = true;
        _elapsedVFXTime = 0.0f;

        return true;
    }

    /// <summary>
    /// DRAGON runs first, and UpdateDragon switches to ENEMIES once. UpdateVFX dispatches on this
    /// value.
    /// </summary>
    private enum VFX_PHASE
    {
        DRAGON,
        ENEMIES
    }
}
