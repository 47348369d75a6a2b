/*
 * Makes the casting squad invisible under the SNEAK flag until it takes part in a combat, or until
 * the spell is finished or undone. The apply and unapply helpers check HasAffectingSpell, so
 * repeated calls from InitSpell, Redo, RestoreEffects, FinishSpell or Undo change nothing twice.
 * While the spell is applied, OnAttack listens for COMBAT_BEGINNING and finishes the spell when
 * the caster is one of the combatants. The visual part shows a pulsing ring on the caster, but
 * only when the local player can see it, and only after the camera has tracked there.
 */
using UnityEngine;

public class MapSpellSneakiness : MapSpell
{
	/// <summary>
	/// Passed to TrackEntity so that OnTrackingComplete can recognise the tracking request made by
	/// this spell.
	/// </summary>
	private const int TRACKING_ID = 123498765;

	public string castSoundFile;

	/// <summary>
	/// Set when the effect is removed, so that the COMBAT_BEGINNING listener is dropped on the next
	/// PausableUpdate instead of inside UnapplyDurationEffect.
	/// </summary>
	private bool _waitingForCleanup = false;
	private bool _waitingForTracking = false;
	private float _elapsedVFXTime = 0;
	private float _vfxTime = 0.3f;
	private Sprite _circleSprite;
	private bool _playerCanSee = true;

	//-------------------------------------------------------------
	override public eSpell ID
	{
		get { return eSpell.SNEAKINESS; }
	}
	
	//-------------------------------------------------------------
	override protected void InitSpell()
	{
		base.InitSpell();
		ApplyDurationEffect();
	}

	//-------------------------------------------------------------
	override protected void FinishSpell()
	{
		base.FinishSpell();
		UnapplyDurationEffect();
	}

	//-------------------------------------------------------------
	override public void Undo()
	{
		UnapplyDurationEffect();
	}

	//-------------------------------------------------------------
	override public void Redo()
	{
		ApplyDurationEffect();
	}

	//-------------------------------------------------------------
	protected void ApplyDurationEffect()
	{
		// The guard stops a second listener and a second affecting-spell entry when the effect is
		// applied again, for example on Redo after InitSpell.
		if (!_castingSquad.HasAffectingSpell(this))
		{
            EventManager.GetInstance().AddDelegate(EVENT_TYPES.COMBAT_BEGINNING, OnAttack);
            _castingSquad.SetInvisible(true, Squad.INVISIBLE_FLAGS.SNEAK, false);
            _castingSquad.AddAffectingSpell(this);
        }
    }
    
    protected void UnapplyDurationEffect()
	{
        if (_castingSquad.HasAffectingSpell(this))
        {
            _castingSquad.SetInvisible(false, Squad.INVISIBLE_FLAGS.SNEAK, false);
            _castingSquad.RemoveAffectingSpell(this);
            // UnapplyDurationEffect can be reached from OnAttack through FinishSpell while
            // COMBAT_BEGINNING is still being handled. So the listener removal is deferred to
            // PausableUpdate.
            _waitingForCleanup = true;
		}
	}

	//-------------------------------------------------------------
	override protected void RestoreEffects()
	{
		ApplyDurationEffect();
	}

	//-------------------------------------------------------------
	override protected void PausableUpdate()
	{
		base.PausableUpdate();

		if(_waitingForCleanup)
		{
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.COMBAT_BEGINNING, OnAttack);
			_waitingForCleanup = false;
		}
	}

	//-------------------------------------------------------------
	private bool OnAttack(Event evt)
	{
		Squad leftSquad = evt.data["leftSquad"] as Squad;
		Squad rightSquad = evt.data["rightSquad"] as Squad;
		
		// The spell ends if the caster is on either side of the combat.
		if(leftSquad != null && leftSquad == _castingSquad || rightSquad != null && rightSquad == _castingSquad)
		{
			FinishSpell();
		}
		
		return false;
	}

	// Initiate the Visual Effect Sequence
	//-------------------------------------------------------------
	override protected void OnVFXStarted()
	{
		_playerCanSee = true;
		// When the caster is hidden from the local player, no ring or camera move is made.
		// UpdateVFX then finishes the VFX on its first call.
		if(!_castingSquad.IsVisibleTo(MapModeManager.GetInstance().localPlayerFaction))
		{
			_playerCanSee = false;
			return;
		}

		GameObject temp = new GameObject("EFFECT_RING");
		temp.transform.parent = this.transform;
		temp.transform.position = _castingSquad.spritePosition;
		Rect spriteRect = UIAtlasGenRects.Rectangle("EFFECT_RING");

		_circleSprite = MapModeManager.GetInstance().spriteManager.AddSprite(temp, 0, 0.0f, (int) spriteRect.xMin, (int) spriteRect.yMax,  (int) spriteRect.width, (int) spriteRect.height, false);
        _circleSprite.SetColor(new Color(0.75f, 0.75f, 1.0f));
        _circleSprite.SetDrawLayer(310);
		
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);
		MapModeManager.GetInstance().TrackEntity(_castingSquad, TRACKING_ID, 0, true);
		_waitingForTracking = true;

		AudioMgr.GetInstance().PlayFile(castSoundFile, 1, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
	}

	// Update the Visual Effect
	//-------------------------------------------------------------
	override protected void UpdateVFX()
	{
		if(!_playerCanSee)
		{
			FinishVFX();
			return;
		}

		// The ring waits until tracking completes and the caster has stopped moving. It follows
		// the caster's sprite position each frame after that.
		if(_waitingForTracking || _castingSquad.controller.isMoving)
			return;

        _circleSprite.client.transform.position = _castingSquad.spritePosition;
		_elapsedVFXTime += Time.deltaTime;

		float vfxPercent = _elapsedVFXTime/_vfxTime;
		// The scale is 0.5·cos(2πp + π) + 1. It gives 0.5 at p = 0, 1.5 at p = 0.5 and 0.5 again
		// at p = 1, while the alpha fades from 1 to 0 over the 0.3 s run.
		float newscale = 0.5f * Mathf.Cos(2.0f * vfxPercent * Mathf.PI + Mathf.PI) + 1.0f;
        _circleSprite.SetSizeXZ(newscale, newscale);
		_circleSprite.SetColor(new Color(0.75f, 0.75f, 1.0f, (1.0f - vfxPercent)));
	
		if(vfxPercent >= 1.0f)
		{
			// Destroy the ring sprite.
            MapModeManager.GetInstance().spriteManager.RemoveSprite(_circleSprite);
			Destroy(_circleSprite.client);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);
			FinishVFX();
		}
	}


	private bool OnTrackingComplete(Event evt)
	{
		int id = (int) evt.data["id"];
		Squad squad = (Squad) evt.data["entity"];
		// The wait ends for this spell's own tracking id, or for any tracking whose entity is a
		// rogue-type squad. The entity is cast straight to Squad.
		if (id == TRACKING_ID ||
		    squad.squadProperties.squadType == Constants.UNIT_TYPES.ROGUE)
		{
			_waitingForTracking = false;
		}
		return false;
	}
} // END MapSpellSneakiness CLASS
