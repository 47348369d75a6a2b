/*
 * Lets the caster pick one enemy squad near it and hand that squad over as its faction's
 * mind-controlled unit. OnVFXStarted gathers eligible squads from every other faction and passes
 * them to MapModeManager's unit selection, with OnUnitSelected as the callback. It also sets a
 * banner and, after a short delay, highlights the range. When the player confirms or cancels,
 * OnUnitSelected clears the banner, ends the visual effect and removes the highlight. A cancel
 * also destroys the spell.
 */
using UnityEngine;
using System.Collections;

public class MapSpellMindControl : MapSpell
{
	public string castSoundFile;
	public string hitSoundFile;

	public int					range = 3;
	
	private ArrayList			_rangeSprite = new ArrayList();

	//-------------------------------------------------------------
	override public eSpell ID
	{
		get { return eSpell.MIND_CONTROL; }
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
		// A cancelled selection arrives here as a null entity, so the spell is destroyed rather
		// than applied.
		if(entity != null)
		{
			AudioMgr.GetInstance().PlayFile("spell_lich_mindControl_effect_01.wav", 1, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
			
			// The `as Squad` cast gives null for any MapEntity that is not a Squad. The victim is
			// stored on the caster's faction and sent in the event's data under "victim".
			_castingSquad.faction.mindControlledUnit = entity as Squad;
			
			Hashtable data = EventManager.GetInstance().tempHashtable;
			data["victim"] = entity as Squad;
			
			Event evt = new Event(EVENT_TYPES.MIND_CONTROLLED, this, data);
			evt.Send();
		}
		else
			DestroySpell();

		// These cleanup steps run on both the confirm and the cancel path, so the banner set in
		// OnVFXStarted never outlives the selection.
		MapModeManager.GetInstance().bannerOverride = string.Empty;

		FinishVFX();

		_castingSquad.map.DeactivateAllEffects();
	}

	// Initiate the Visual Effect Sequence
	//-------------------------------------------------------------
	override protected void OnVFXStarted()
	{
		ArrayList selectedUnits = new ArrayList();

		//-------------------
		// select targets
		foreach(Faction faction in MapModeManager.GetInstance().factions)
		{
			if(faction == _castingSquad.faction)
				continue;
			
			foreach(Squad squad in faction.squads)
			{
				// A squad qualifies only if it is not a hero, stands on a cell, is not an active
				// lever, is not mechanical and lies within range (default 3) of the caster by the
				// map's Distance.
				if(!squad.squadProperties.hero && squad.cellPosition != null && 
				   squad.squadProperties.squadType != Constants.UNIT_TYPES.ACTIVE_LEVER &&
				   squad.map.Distance(squad.cellPosition, _castingSquad.cellPosition) <= range &&
				   squad.squadProperties.squadClass != Constants.UNIT_CLASSES.MECHANICAL)
				{
					selectedUnits.Add(squad);
				}
			}
		}
		
		MapModeManager.GetInstance().AllowUnitSelection(selectedUnits, new MapModeManager.UnitSelectedCallback(OnUnitSelected), StringTable.GetString("MIND_CONTROL.CONTEXT_OK"), StringTable.GetString("MIND_CONTROL.CONTEXT_CANCEL"));
		MapModeManager.GetInstance().bannerOverride = StringTable.GetString("MIND_CONTROL.BANNER");
		// Unity's Invoke looks the method up by its string name, so renaming Highlight would
		// silently stop the range highlight.
		base.Invoke("Highlight", 0.1f);
	}

	private void Highlight() {
		_castingSquad.map.HighlightSupportRange(_castingSquad.cellPosition, range, 0, _castingSquad);
	}
	// Update the Visual Effect
	//-------------------------------------------------------------
	override protected void UpdateVFX()
	{
		// do nothing
	}
} // END MapSpellMindControl CLASS
