/*
 * Assigns the same AI goal to a single controller and to every controller in a list. Either one
 * may be left null.
 */
using UnityEngine;

public class EA_SetAIGoal : EventAction
{
	public AIHeroController aiUnit;
	public AIHeroController[] aiUnits;
	public AIHeroController.Goal goal;
	
	public override void DoAction(EventCondition condition)
	{
		if (aiUnit != null)
		{
			aiUnit.SetGoal(goal);
		}
		
		if (aiUnits != null)
		{
			foreach (AIHeroController controller in aiUnits)
			{
				controller.SetGoal(goal);
			}
		}
	}
}
