/*
 * Lets the caster kill one of its own squads, then heals its damaged squads one after another with
 * a light effect. OnVFXStarted builds a state machine that starts in NONE and moves to
 * WAITING_FOR_SELECTION, which offers the candidate squads for selection. OnUnitSelected either
 * cancels or kills the chosen squad and switches to HEALING. Enter_Healing heals squads hidden
 * from the local player at once, queues the visible ones in board order and starts the first.
 * Update_Healing then runs each squad's light animation and steps to the next squad through
 * PlayIndex. Every heal is appended to _saveData as name and amount pairs.
 */
using UnityEngine;
using System.Collections;

public class MapSpellSacrifice : MapSpell
{
	/// <summary>
	/// NONE is both the starting state and the state set once the spell is cancelled or all healing
	/// is done.
	/// </summary>
	private enum STATE { WAITING_FOR_SELECTION, HEALING, NONE }

	public string castSoundFile;
	public string hitSoundFile;

	private SimpleStateMachine	_stateMachine;
	private ArrayList			_squadsToHeal;

	public float				vfxTime;
	public float				vfxShakeAmount = 0.1f;

	private Sprite				_lightSprite;
	private Vector3				_startPosition;
	private float				_startAlpha;
	private Color				_startColor;
	private float				_spriteHeight;
	private float				_elapsedVFXTime = 0;
	private int					_curIndex = 0;
	private bool				_healed = false;

	private bool				_waitingForTracking = false;
	public bool					_shouldPlay = false;
	
	//-------------------------------------------------------------
	override public eSpell ID
	{
		get { return eSpell.SACRIFICE; }
	}
	
	//-------------------------------------------------------------
	override public bool setCinematic
	{
		get { return false; }
	}

	//-------------------------------------------------------------
	protected override void InitSpell()
	{
		base.InitSpell();
	}

	//-------------------------------------------------------------
	private void OnUnitSelected(MapEntity entity)
	{
		MapModeManager.GetInstance().bannerOverride = string.Empty;

		_castingSquad.map.DeactivateAllEffects();

		if(entity == null)
		{
			DestroySpell();
			FinishVFX();
			// Cancelling destroys the spell and ends the VFX without any squad being killed.
			_stateMachine.SetState((int)STATE.NONE);
		}
		else
		{
			AudioMgr.GetInstance().PlayFile("spell_sacrifice_execute_01.wav", 1, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
			Squad squad = entity as Squad;
			// The chosen squad is killed with the caster passed in as the killer, before healing
			// begins.
			squad.OnKilled(_castingSquad);
			_stateMachine.SetState((int)STATE.HEALING);
		}
	}
	// Initiate the Visual Effect Sequence
	//-------------------------------------------------------------
	override protected void OnVFXStarted()
	{
		_stateMachine = new SimpleStateMachine ((int)STATE.NONE);
		_stateMachine.AddKnownState((int)STATE.WAITING_FOR_SELECTION, Enter_WaitingForSelection, Update_WaitingForSelection, Exit_WaitingForSelection);
		_stateMachine.AddKnownState((int)STATE.HEALING, Enter_Healing, Update_Healing, Exit_Healing );

		_stateMachine.SetState((int)STATE.WAITING_FOR_SELECTION);
	}

	// Update the Visual Effect
	//-------------------------------------------------------------
	override protected void UpdateVFX()
	{
		_stateMachine.CycleStateMachine();
	}

	private void Enter_WaitingForSelection()
	{
		ArrayList squads = new ArrayList();

		// add all sacrificable squads to the array.
		foreach(Squad squad in _castingSquad.faction.squads)
		{
			// Only the caster's own squads that are neither heroes nor mechanical can be
			// sacrificed.
			if(!squad.squadProperties.hero && squad.squadProperties.squadClass != Constants.UNIT_CLASSES.MECHANICAL)
				squads.Add(squad);
		}

		MapModeManager.GetInstance().AllowUnitSelection(squads, new MapModeManager.UnitSelectedCallback(OnUnitSelected), StringTable.GetString("SACRIFICE.CONTEXT_OK"), StringTable.GetString("SACRIFICE.CONTEXT_CANCEL"));
		MapModeManager.GetInstance().bannerOverride = StringTable.GetString("SACRIFICE.BANNER");
	}
	
	//-------------------------------------------------------------
	private void Update_WaitingForSelection()
	{
	}

	//-------------------------------------------------------------
	private void Exit_WaitingForSelection()
	{
	}

	private bool OnTrackingComplete(Event evt)
	{
		_waitingForTracking = false;
		AudioMgr.GetInstance().PlayFile(hitSoundFile, 1, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
		return false;
	}

	//-------------------------------------------------------------
	private void HealSquad(Squad squad)
	{
		int healAmount = GetHealingForSquad(squad);

		squad.health += healAmount;

		if(_saveData != string.Empty)
			_saveData += "`";

		// Entries are separated by backticks, as in "name`amount`name`amount", so _saveData always
		// holds an even number of tokens.
		_saveData += squad.GetName() + "`" + healAmount;
		AudioMgr.GetInstance().PlayFile("spell_sacrifice_heal_01_01.wav", 1, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
	}

	//-------------------------------------------------------------
	private bool PlayIndex(int index)
	{
		// The previous squad's tint and alpha are restored before the bounds check. This way the
		// last squad is also restored when the index runs past the end.
		if(index > 0)
		{
			Squad prev = _squadsToHeal[index-1] as Squad;
			prev.SetIconTint(_startColor);
			prev.SetIconAlpha(_startAlpha);
		}

		if(index >= _squadsToHeal.Count)
			return false;
					
		Squad squad = _squadsToHeal[index] as Squad;

		// The light starts one sprite height below the squad's cell on z and rises from there in
		// Update_Healing.
		_startPosition = squad.map.GetWorld(squad.cellPosition) - new Vector3(0, 0, _spriteHeight);
		_startAlpha = squad.iconAlpha;
		_startColor = squad.iconTint;

		_lightSprite.client.transform.position = _startPosition;
		// Tracking sets _waitingForTracking, which freezes _elapsedVFXTime until
		// OnTrackingComplete clears it. The animation therefore starts only once the camera has
		// arrived.
		MapModeManager.GetInstance().TrackEntity(squad, 0, 0, true);
		_waitingForTracking = true;
		_healed = false;

		_elapsedVFXTime = 0;
		return true;
	}

	//-------------------------------------------------------------
	private int GetHealingForSquad(Squad squad)
	{
		// The heal is a quarter of squadProperties.maxHealth, rounded, and is capped so that
		// health does not pass squad.maxHealth. For example, with a max of 40 the heal is 10, but
		// a squad at 35 of 40 gets 5.
		int healAmount = Mathf.RoundToInt(squad.squadProperties.maxHealth * 0.25f);

		if(healAmount + squad.health > squad.maxHealth)
			healAmount = squad.maxHealth - squad.health;

		return healAmount;
	}

	private void Cleanup()
	{
		EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);
		MapModeManager.GetInstance().spriteManager.RemoveSprite(_lightSprite);
		Destroy(_lightSprite.client);
	}

	//-------------------------------------------------------------
	// Heal for each of these squads.
	private void Enter_Healing()
	{
		MapModeManager.GetInstance().OnCinematicStarted();

		Faction faction = _castingSquad.faction;

		// grab all of the squads that need healing (Not full health).]
		//  otherwise just heal them automatically
		_squadsToHeal = new ArrayList();
		foreach(Squad squad in faction.squads)
		{
			if(squad.health < squad.squadProperties.maxHealth)
			{
				// Damaged squads the local player cannot see are healed at once with no animation
				// or camera move. Only visible ones are queued.
				if(squad.IsVisibleTo(MapModeManager.GetInstance().localPlayerFaction))
					_squadsToHeal.Add(squad);
				else
					HealSquad(squad);
			}
		}

		// Sorting orders the queue by cell row (y) and then by column (x), so the camera sweeps
		// across the board in a fixed order.
		_squadsToHeal.Sort(new SquadSorter());

		EventManager.GetInstance().AddDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);
		GameObject temp = new GameObject("EFFECT_HOLY_LIGHT");
		temp.transform.parent = this.transform;
		_spriteHeight = 0.7f;
		temp.transform.Rotate(Vector3.up, 180);
		Rect spriteRect = UIAtlasGenRects.Rectangle("EFFECT_HOLY_LIGHT");
		_lightSprite = MapModeManager.GetInstance().spriteManager.AddSprite(temp, 0.5f, 0.0f, (int) spriteRect.xMin, (int) spriteRect.yMax,  (int) spriteRect.width, (int) spriteRect.height, false);
		_lightSprite.SetColor(Color.yellow);
		_lightSprite.SetDrawLayer(310);

		_curIndex = 0;
		_shouldPlay = true;
		// If no visible squad needs healing, the animation is switched off and the state machine
		// leaves HEALING straight away.
		if(!PlayIndex(_curIndex))
		{
			_shouldPlay = false;
			_stateMachine.SetState((int)STATE.NONE);
		}
		AudioMgr.GetInstance().PlayFile(castSoundFile, 1, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
	}

	//-------------------------------------------------------------
	private void Update_Healing()
	{
		if(!_shouldPlay)
			return;
		
		if(!_waitingForTracking)
			_elapsedVFXTime += Time.deltaTime;

		Squad squad = _squadsToHeal[_curIndex] as Squad;

		// should only fade in and out.
		// position is at the squad and scale is fixed.
		// Tint is yellow
		// Fade from transparent yellow to transparent
		float vfxPercent = 1.25f * _elapsedVFXTime/vfxTime;
		// vfxPercent runs from 0 to 1.25 over vfxTime. The light's height and alpha grow with it,
		// and its centre rises by half its height.
		_lightSprite.client.transform.position = _startPosition + new Vector3(0, 0, (vfxPercent * _spriteHeight)/2);
		_lightSprite.SetSizeXZ(0.5f, vfxPercent);
		_lightSprite.SetColor(new Color(1, 1, 0, vfxPercent));

		// The squad's icon darkens as the light grows but never below 0.2, so it stays visible.
		float squadColor = Mathf.Clamp(1 - vfxPercent, 0.2f, 1.0f);
		squad.SetIconTint(new Color(squadColor, squadColor, squadColor));

		// The heal happens once, when vfxPercent reaches 0.75, which is 60% of vfxTime. For
		// example, with vfxTime 2 it comes at 1.2 seconds and the next squad starts after 2
		// seconds.
		if(vfxPercent >= 0.75f && !_healed)
		{
			_healed = true;
			squad.PlayDamagedEffect(GetHealingForSquad(squad), squad.squadProperties.maxHealth, Color.yellow);
			HealSquad(squad);
		}

		// once the vfx has finished the squad has been healed.
		if(_elapsedVFXTime > vfxTime)
		{
			// Moving to the next index also restores this squad's icon inside PlayIndex.
			_curIndex++;
			// if no more squads are found to heal then move on.
			if(!PlayIndex(_curIndex))
			{
				_stateMachine.SetState((int)STATE.NONE);
			}
		}
	}

	//-------------------------------------------------------------
	private void Exit_Healing()
	{
		Cleanup ();
	
		FinishVFX();
		MapModeManager.GetInstance().OnCinematicEnded();
	}

	class SquadSorter : IComparer
	{
		int IComparer.Compare( object x, object y )
		{
			Squad squad1 = x as Squad;
			Squad squad2 = y as Squad;

			// Orders by cell y first and uses x only to break ties. It returns 0 for squads on the
			// same cell.
			if(squad1.cellPosition.y < squad2.cellPosition.y)
				return -1;
			if(squad2.cellPosition.y < squad1.cellPosition.y)
				return 1;

			if(squad1.cellPosition.x < squad2.cellPosition.x)
				return -1;
			if(squad2.cellPosition.x < squad1.cellPosition.x)
				return 1;

			return 0;
		}
	}
} // END MapSpellSacrifice CLASS
