/*
 * Fires the condition on a spell-ready event once faction, faction type, multiplayer number and
 * spell ID all match; each unset filter is skipped.
 */
using UnityEngine;

public class EC_SpellReady : EventCondition
{
	public Spell _spell;
	public Faction _faction;
	public Constants.FACTIONS _factionType = Constants.FACTIONS.NONE;
	public int _mpFactionNumber = -1;

	override protected void Start() 
	{
		base.Start();

		AddEvent(EVENT_TYPES.SPELL_READY, OnEventTriggered);
	}

	protected bool OnEventTriggered(Event evt)
	{
		Faction faction = evt.data["faction"] as Faction;	

		if (_faction != null && _faction != faction)
		{	
			return false;
		}
		
		if (_factionType != Constants.FACTIONS.NONE && _factionType != faction.faction)
		{	
			return false;
		}
		
		if (MapModeManager.GetInstance().isMultiplayer && _mpFactionNumber != -1 && faction.multiplayerPlayerNumber != _mpFactionNumber)
		{	
			return false;
		}
					
		// Here the spell arrives as an eSpell ID rather than a Spell object, and is compared with
		// _spell.ID.
		eSpell spell = (eSpell)evt.data["spell"];

		if (_spell != null && _spell.ID != spell)
		{
			return false;
		}

		TriggerResult();

		return false;
	}
}
