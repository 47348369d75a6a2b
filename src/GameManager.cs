using UnityEngine;

/// <summary>
/// Game-wide run state: the two mode roots of the loaded level, the sandbox flag, and pausing. The
/// game runs while no pause flag is set; PausableBehaviours skip their update while it does not.
/// </summary>
public class GameManager
{
	[System.Flags]
	public enum PAUSE_FLAGS
	{
		PAUSE_MENU = 1,
		STORY = 2,
		DIS = 4,
		CONFIRMATION = 8,
	}

	private static GameManager _instance;
	private static PAUSE_FLAGS _pauseFlags;

	/// <summary>
	/// Also set directly by the console and the spell cast panel; SetPaused overwrites it from the
	/// flags.
	/// </summary>
	public static bool isGameRunning = true;

	public GameObject mapMode;
	public GameObject combatMode;
	public bool isSandbox;

	public static GameManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new GameManager();
		}
		return _instance;
	}

	/// <summary>
	/// Sets or clears one reason for pausing. GAME_PAUSED / GAME_UNPAUSED go out when the running
	/// state flips and an EventManager is present.
	/// </summary>
	public static void SetPaused(PAUSE_FLAGS flag, bool paused)
	{
		bool wasRunning = isGameRunning;
		if (paused)
			_pauseFlags |= flag;
		else
			_pauseFlags &= ~flag;
		isGameRunning = (_pauseFlags == 0);

		EventManager eventManager = EventManager.GetInstance();
		if (wasRunning != isGameRunning && eventManager != null)
		{
			new Event(isGameRunning ? EVENT_TYPES.GAME_UNPAUSED : EVENT_TYPES.GAME_PAUSED, null, null).Send();
		}
	}

	/// <summary>
	/// Resolves the fight at once without touching the map squads and returns the health each side
	/// would end with: [attacker, defender]. Combat mode is switched on for the run when it is off.
	/// </summary>
	public int[] CombatTestRun(Squad attacker, Squad defender, Map.Cell contestedCell, CombatSpell spell)
	{
		bool wasActive = combatMode.active;
		if (!wasActive)
			combatMode.SetActiveRecursively(true);

		int[] healths = CombatManager.GetInstance().StartCombatWithSpell(attacker, defender, contestedCell, 0, true, true, spell, null);

		if (!wasActive)
			combatMode.SetActiveRecursively(false);
		return healths;
	}
}
