/*
 * Fires the condition when a faction acquires a spell, or loses one when _acquired is false,
 * filtered by spell ID, faction and faction type; special-ability spells never count.
 */
using UnityEngine;

public class EC_SpellGainedLost : EventCondition
{
	public Spell _spell;
	public Faction _faction;
	public Constants.FACTIONS _factionType = Constants.FACTIONS.NONE;
	public bool _acquired = true;
	public int _mpFactionNumber = -1;
	
	override protected void Start() 
	{
		base.Start();
		
		if (_acquired)
		{
			AddEvent(EVENT_TYPES.SPELL_ACQUIRED, OnEventTriggered);
		}
		else
		{
			AddEvent(EVENT_TYPES.SPELL_LOST, OnEventTriggered);
		}
	}
	
	protected bool OnEventTriggered(Event evt)
	{
		Spell spell = evt.data["spell"] as Spell;
		if (spell == null)
		{
			return false;
		}
		
		Faction faction = evt.data["faction"] as Faction;
		
		if (_spell == null || _spell.ID == spell.ID)
		{
			// We don't want to fire for a the temporary, special abilities spells
			if (spell.isSpecialAbility == true)
			{
				return false;
			}
			
			// A null _faction accepts any faction unless a multiplayer number is set in a
			// multiplayer game; the faction-type check below must then also pass.
			if ((_faction == null && (_mpFactionNumber == -1 || !MapModeManager.GetInstance().isMultiplayer)) || (_faction == faction) || (MapModeManager.GetInstance().isMultiplayer && faction.multiplayerPlayerNumber == _mpFactionNumber))
			{
				if (_factionType == Constants.FACTIONS.NONE || _factionType == faction.faction)
				{	
					TriggerResult();
				}
			}
		}
		
		return false;
	}
}
