/*
 * Switches AI control on or off for one squad and for a list of squads by setting the aiActive
 * flag of each AIHeroController. Squads with another controller type are skipped.
 */
using UnityEngine;

public class EA_ActivateAI : EventAction
{
	public Squad _squad;
	public Squad[] _squads;
	public bool _activate = true;
	
	public override void DoAction(EventCondition condition)
	{
		if (_squad != null)
		{
			AIHeroController aiController = _squad.controller as AIHeroController;
			
			if (aiController != null)
			{
				aiController.aiActive = _activate;
			}
		}
		
		if (_squads != null)
		{
			foreach (Squad squad in _squads)
			{
				AIHeroController aiController = squad.controller as AIHeroController;
				
				if (aiController != null)
				{
					aiController.aiActive = _activate;
				}
			}
		}
	}
}
