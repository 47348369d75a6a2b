using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The combat simulator scene runs its fights to a result.
public class CombatSimulatorTests
{
	// The simulator scene as it holds it (its objects deserialized as the scene's): an event
	// manager, the audio, a font manager and the simulator with two squad prefabs at distance 1.
	static void BuildScene()
	{
		new GameObject("Event Manager").AddComponent<EventManager>();
		((GameObject)Object.Instantiate(LevelContent.AudioPrefab())).active = true;
		new GameObject("Fonts").AddComponent<FontManager>()._platformSkin = new GUISkin();
		GameObject scene = EngineHost.NewPrefab("Combat Simulator");
		CombatSimulator simulator = scene.AddComponent<CombatSimulator>();
		simulator.mapSquadPrefabs = new Squad[] { SquadPrefab("Knight"), SquadPrefab("Skeleton") };
		simulator.distance = 1;
		Object.Instantiate(scene);
	}

	static Squad SquadPrefab(string name)
	{
		Squad squad = EngineHost.NewPrefab(name).AddComponent<Squad>();
		squad.squadProperties = LevelContent.SquadPropertiesPrefab(name);
		squad.squadProperties.minAttackRange = squad.squadProperties.maxAttackRange = 1;
		squad.squadProperties.minDamage = 2;
		squad.squadProperties.maxDamage = 4;
		squad.squadProperties.maxHealth = 20;
		squad.squadProperties.physicalDefense = squad.squadProperties.magicalDefense = 1f;
		squad.combatSquadPrefab = LevelContent.CombatSquadPrefab(name);
		return squad;
	}

	[Fact]
	public void SimulatorSceneFightsTwoSquadsToTheEndThenReloadsItself()
	{
		TestLevel.ResetEngine();
		UIAtlasGenRects.RegenerateHashtable();	// as a fresh run: no sprite atlas looked up yet
		List<string> built = new List<string>();
		EngineHost.sceneBuilder = name => { built.Add(name); BuildScene(); };
		EngineHost.StartScene("Combat Simulator");

		Object[] fighters = null;
		Assert.True(EngineHost.RunUntil(() => (fighters = Object.FindObjectsOfType(typeof(CombatSquad))).Length == 2, 3));
		Assert.True(EngineHost.RunUntil(() => built.Count == 2, 900));
		Assert.Equal(new[] { "Combat Simulator", "Combat Simulator" }, built);
		foreach (CombatSquad fighter in fighters) Assert.InRange(fighter.health, 16, 18);	// each struck once
		Assert.Empty(EngineHost.exceptions);
	}
}
