using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The map, its squads and POIs, as a level holds them.
public class MapTests
{
	// The health number shown over the squad or POI, or null.
	static Sprite HealthNumber(MapEntity entity)
	{
		return MapModeManager.GetInstance().spriteManager.spriteManager.sprites.Find(
			s => !s.hidden && s.client.name == "Health" && s.client.transform.parent == entity.transform);
	}

	static string Cells(Map.Path path)
	{
		return string.Concat(path.cells.Cast<Map.Cell>().Select(c => "(" + c.x + "," + c.y + ")"));
	}

	[Fact]
	public void PathTakesTheCheapestRouteAroundTheBlockedCellAndEnemyWithinTheMoveRange()
	{
		// The short ways east are shut by the impassable cell (2,1) and the enemy on (2,0); the
		// mountains (3) on row 2 make the long way round row 3 the cheapest.
		TestLevel level = new TestLevel(5, 4, "11111 11611 13131 11111");
		Squad hero = level.AddSquad(level.local, "Knight", 0, 1, 5);
		level.AddSquad(level.ai, "Skeleton", 2, 0, 5);
		level.Open();

		Map.Path path = TestLevel.PlanPath(hero, level.Cell(4, 1));
		Assert.Equal("(0,1)(0,2)(0,3)(1,3)(2,3)(3,3)", Cells(path));
		Assert.Equal(5, path.cost - hero.cellPosition.cost);

		TestLevel.Walk(hero, path);
		Assert.Same(level.Cell(3, 3), hero.cellPosition);
		Assert.Same(hero, level.Cell(3, 3).squad);
		Assert.Null(level.Cell(0, 1).squad);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void SquadMovedOntoAnUnheldPOICapturesItForItsFaction()
	{
		TestLevel level = new TestLevel(5, 3, "");
		Squad hero = level.AddSquad(level.local, "Knight", 0, 1, 5);
		POI tower = level.AddPOI("Tower", 3, 1, null);
		level.Open();

		Map.Path path = TestLevel.PlanPath(hero, tower.cellPosition);
		Assert.Equal("(0,1)(1,1)(2,1)", Cells(path));
		TestLevel.Walk(hero, path);
		hero.controller.DoAction(tower);
		EngineHost.RunFrames(2);

		Assert.Same(level.local, tower.captor);
		Assert.Contains(EVENT_TYPES.POI_CAPTURED, level.events);
		Assert.True(hero.usedTurn);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void CaptureHandsThePOIsSpellIdolAndHelperToTheCaptorAndTakesThemFromTheOldOwner()
	{
		TestLevel level = new TestLevel(6, 3, "");
		Squad hero = level.AddSquad(level.local, "Knight", 0, 1, 5);
		Squad raider = level.AddSquad(level.ai, "Skeleton", 5, 1, 5);
		Squad militia = level.AddSquad(null, "Militia", 3, 1, 3);	// waits off the map to join the captor
		militia.spawnAtLevelStart = false;
		POI shrine = level.AddPOI("Shrine", 3, 1, null);
		POI.CaptureEffect reward = new POI.CaptureEffect();
		reward.spell = shrine.gameObject.AddComponent<CombatSpellShield>();
		reward.idol = IDOL_TYPES.EXPLORER;
		reward.helperUnit = militia;
		shrine.captureEffects = new POI.CaptureEffect[] { reward };
		level.Open();

		Assert.True(shrine.OnSquadEntered(hero));
		Assert.Same(level.local, shrine.captor);
		Assert.True(level.local.availableSpells.Contains(reward.spell));
		Assert.Equal(IDOL_TYPES.EXPLORER, level.local.idol);
		Assert.Equal(6, hero.effectiveMoveRange);
		Assert.Same(level.local, militia.faction);
		Assert.False(militia.isLocked);
		Assert.Equal(1, level.map.Distance(militia.cellPosition, shrine.cellPosition));
		Assert.Equal(4, militia.effectiveMoveRange);

		Assert.True(shrine.OnSquadEntered(raider));	// the enemy takes it back
		Assert.Same(level.ai, shrine.captor);
		Assert.False(level.local.availableSpells.Contains(reward.spell));
		Assert.True(level.ai.availableSpells.Contains(reward.spell));
		Assert.Equal(IDOL_TYPES.NONE, level.local.idol);
		Assert.Equal(5, hero.effectiveMoveRange);
		Assert.Same(level.local, militia.faction);	// a helper joins only once
		Assert.Contains(EVENT_TYPES.POI_LOST, level.events);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void SquadInForestIsHiddenFromTheEnemyAndSeenAgainWhenItLeaves()
	{
		// Two forests (2): one at each end of the map.
		TestLevel level = new TestLevel(7, 3, "2211122 2211122 1111111");
		Squad hero = level.AddSquad(level.local, "Knight", 3, 0, 5);
		Squad lurker = level.AddSquad(level.ai, "Skeleton", 0, 0, 5);
		level.Open();

		// The enemy in a forest from the start is hidden from the local player.
		Assert.False(lurker.IsVisibleTo(level.local));
		Assert.True(lurker.isHidden);

		TestLevel.Walk(hero, TestLevel.PlanPath(hero, level.Cell(5, 0)));
		Assert.Same(level.Cell(5, 0), hero.cellPosition);
		Assert.False(hero.IsVisibleTo(level.ai));
		Assert.True(hero.IsVisibleTo(level.local));
		Assert.Equal(Constants.MapMode.FRIENDLY_HIDDEN_ALPHA, hero.iconAlpha);	// shown see-through to its own side

		TestLevel.Walk(hero, TestLevel.PlanPath(hero, level.Cell(4, 0)));
		Assert.True(hero.IsVisibleTo(level.ai));
		Assert.Equal(1f, hero.iconAlpha);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void WalkingIntoAHiddenEnemyStopsTheSquadShortAndRevealsIt()
	{
		TestLevel level = new TestLevel(6, 2, "111211 111111");
		Squad hero = level.AddSquad(level.local, "Knight", 1, 0, 5);
		Squad lurker = level.AddSquad(level.ai, "Skeleton", 3, 0, 5);	// hidden in the one-cell forest
		level.Open();

		Map.Path path = TestLevel.PlanPath(hero, level.Cell(4, 0));
		Assert.Equal("(1,0)(2,0)(3,0)(4,0)", Cells(path));	// planned through: the player can't see it
		TestLevel.Walk(hero, path);
		Assert.Same(level.Cell(2, 0), hero.cellPosition);
		Assert.Same(lurker, level.Cell(3, 0).squad);
		Assert.True(lurker.IsVisibleTo(level.local));
		Assert.False(lurker.isHidden);
		Assert.Contains(EVENT_TYPES.SQUAD_ENCOUNTERED, level.events);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void DamageAndHealingStayWithinHealthAndASquadAtZeroIsKilled()
	{
		TestLevel level = new TestLevel(4, 3, "");
		Squad hero = level.AddSquad(level.local, "Knight", 1, 1, 5);
		Squad healer = level.AddSquad(level.local, "Monk", 2, 1, 5);
		healer.squadProperties.minDamage = healer.squadProperties.maxDamage = -4;
		Squad enemy = level.AddSquad(level.ai, "Skeleton", 0, 1, 5);
		level.ai.poiDefender = level.AddSquad(level.ai, "Garrison", 3, 2, 0);	// kept off the map
		POI keep = level.AddPOI("Keep", 3, 0, level.ai);
		level.Open();

		hero.health -= 5;
		Assert.Equal(15, hero.health);
		Rect eight = UIAtlasGenRects.Rectangle("NUMBER_8");		// 15 of 20 shows as 8 of 10
		Assert.Equal(level.manager.spriteManager.PixelCoordToUVCoord((int)eight.x, (int)eight.yMax), HealthNumber(hero).lowerLeftUV);
		healer.controller.DoAction(hero);
		EngineHost.RunFrames(2);
		Assert.Equal(19, hero.health);
		Assert.Null(HealthNumber(hero));	// 19 of 20 shows as full: no number
		healer.Heal(hero);
		Assert.Equal(20, hero.health);
		keep.health -= 1;		// the garrison is the defender's health
		Assert.Equal(19, keep.health);
		Assert.Null(HealthNumber(keep));
		keep.health -= 50;
		Assert.Equal(0, keep.health);

		hero.health -= 50;
		Assert.Equal(0, hero.health);
		hero.OnKilled(enemy);
		Assert.True(hero.isLocked);
		Assert.Null(level.Cell(1, 1).squad);
		Assert.False(hero.IsVisibleTo(level.local));
		Assert.Contains(EVENT_TYPES.SQUAD_DEFEATED, level.events);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void SquadEnteringATeleporterFadesOutThenReappearsByTheTwinAndFadesIn()
	{
		TestLevel level = new TestLevel(6, 3, "");
		Squad hero = level.AddSquad(level.local, "Knight", 0, 1, 5);
		Teleporter gate = level.AddTeleporters(1, 1, 4, 1);
		level.Open();
		Map.Cell start = hero.cellPosition;

		// Entering FADING_OUT starts the squad's fade; the trip keeps its turn open.
		Assert.False(gate.OnSquadEntered(hero));
		Assert.True(hero.isInBoat);
		Assert.False(hero.usedTurn);
		// Frame by frame the fade's update clears the squad where it stands...
		var fadeOut = new List<float> { hero.iconAlpha };
		while (hero.cellPosition == start && fadeOut.Count < 60) { EngineHost.RunFrame(); fadeOut.Add(hero.iconAlpha); }
		fadeOut.RemoveAt(fadeOut.Count - 1);	// the frame it left
		Assert.Equal(1f, fadeOut[0]);
		Assert.True(fadeOut.Zip(fadeOut.Skip(1), (a, b) => b < a).All(x => x));
		Assert.True(fadeOut.Last() < 0.05f);
		// ...then the fade's exit moves it to FADING_IN, whose enter puts it by the twin, camera on it.
		Assert.Equal(1, level.map.Distance(hero.cellPosition, gate.twin.cellPosition));
		Assert.Same(hero, hero.cellPosition.squad);
		Assert.Null(start.squad);
		Assert.False(hero.isHidden);
		Assert.Equal(gate.twin.transform.position.x, Camera.main.transform.position.x);
		Assert.True(hero.isInBoat);
		Assert.DoesNotContain(EVENT_TYPES.HERO_MOVED, level.events);	// sent when FADING_IN is left
		// It fades in there; the fade's exit sets NORMAL, and FADING_IN's exit ends the move.
		var fadeIn = new List<float>();
		while (hero.isInBoat && fadeIn.Count < 60) { EngineHost.RunFrame(); fadeIn.Add(hero.iconAlpha); }
		Assert.True(fadeIn[0] < 0.05f);
		Assert.True(fadeIn.Zip(fadeIn.Skip(1), (a, b) => b > a).All(x => x));
		Assert.Equal(1f, fadeIn.Last());
		Assert.True(hero.usedTurn);
		Assert.Equal(1, level.map.Distance(hero.cellPosition, gate.twin.cellPosition));
		Assert.Equal(new[] { EVENT_TYPES.HERO_MOVE_FINISHED, EVENT_TYPES.HERO_MOVED },
			level.events.Where(e => e == EVENT_TYPES.HERO_MOVE_FINISHED || e == EVENT_TYPES.HERO_MOVED));
		Assert.Empty(EngineHost.exceptions);
	}
}
