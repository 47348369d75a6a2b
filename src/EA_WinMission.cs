/*
 * Declares the mission winner through the scene's VictoryConditionManager, and does nothing when
 * no such manager exists.
 */
using UnityEngine;

public class EA_WinMission : EventAction
{
	public Faction _winner;
	public Constants.FACTIONS _winnerType = Constants.FACTIONS.NONE;
    public int _mpFactionNumber = -1;
	
	public override void DoAction(EventCondition condition)
	{
		VictoryConditionManager manager = VictoryConditionManager.FindObjectOfType(typeof(VictoryConditionManager)) as VictoryConditionManager;
		
		if (manager)
		{
			// With no winner set, the first faction matching _winnerType, or in multiplayer the
			// matching player number, is chosen. It is stored in _winner for any later calls.
			if (_winner == null)
			{
				foreach (Faction faction in MapModeManager.GetInstance().factions)
				{
                    if (faction.faction == _winnerType || (MapModeManager.GetInstance().isMultiplayer && faction.multiplayerPlayerNumber == _mpFactionNumber))
                    {
                        _winner = faction;
						break;
					}
				}
			}
			
			manager.MissionAccomplished(_winner);
		}
	}
}
