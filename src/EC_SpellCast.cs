/*
 * Fires the condition when a spell is cast that matches _spell, or any spell when _spell is unset,
 * and the caster passes one of the alternative filters below.
 */
using UnityEngine;

//EventCondition
public class EC_SpellCast : EventCondition
{
	public Spell _spell;
	public Squad _squad; 
	public Faction _faction;
	public Constants.FACTIONS _factionType = Constants.FACTIONS.NONE;
	public int _mpFactionNumber = -1;

	//Initialize
	override protected void Start() 
	{
		base.Start();
		//add events
		AddEvent(EVENT_TYPES.SPELL_CAST, OnEventTriggered);		
			
	}

	protected bool OnEventTriggered(Event evt)
	{
		eSpell spellID = (eSpell)evt.data["spellID"];
		
		// A spell object has been supplied, and it's not the spell that was cast
		if (_spell != null && _spell.ID != spellID)
		{
			return false;
		}

		Squad squad = evt.data["squad"] as Squad;

		bool isMP = MapModeManager.GetInstance().isMultiplayer;
		
		// These checks are alternatives: the first match among squad, faction, faction type and
		// multiplayer number fires, so setting _squad still lets another unit of _faction fire it.
		if (_squad != null && _squad == squad)
		{	
			TriggerResult();
		}
		else if (_faction != null && _faction == squad.faction)
		{	
			TriggerResult();
		}
		else if (_factionType != Constants.FACTIONS.NONE && _factionType == squad.faction.faction)
		{	
			TriggerResult();
		}
		else if (isMP && squad.faction.multiplayerPlayerNumber == _mpFactionNumber)
		{	
			TriggerResult();
		}
		else if (_squad == null && _faction == null && _factionType == Constants.FACTIONS.NONE && ((!isMP) || (_mpFactionNumber == -1)))
		{	
			TriggerResult();
		}
		
		return false;
	}


}
