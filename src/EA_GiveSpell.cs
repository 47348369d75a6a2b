/*
 * Adds a spell to a faction when _giveToFaction is set, and removes it from that faction
 * otherwise.
 */
using UnityEngine;

public class EA_GiveSpell : EventAction
{
	public Faction _faction;
	public Spell _spell;
	public bool _giveToFaction;
	
	public override void DoAction(EventCondition condition)
	{
		if (_giveToFaction)
		{
			_faction.AddSpell(_spell);
		}
		else
		{
			_faction.RemoveSpell(_spell);
		}
	}
}
