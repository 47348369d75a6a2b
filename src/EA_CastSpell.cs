/*
 * Has the map mode manager cast a configured spell, looked up by its ID.
 */
using UnityEngine;

public class EA_CastSpell : EventAction
{
	public Spell spellToCast;
	
	public override void DoAction(EventCondition condition)
	{
		MapModeManager.GetInstance().CastSpell(spellToCast.ID);
	}
}
