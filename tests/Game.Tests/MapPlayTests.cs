/*
 * Plays whole turns on small TestLevel maps built in code. Each test places squads by faction,
 * name and cell, opens the level, then drives play by tapping cells, the context button and
 * sprites, or by calling the map manager directly. Frames run until an event or state appears.
 * Assertions read squad health, the faction whose turn it is, events the level records, playing
 * audio sources and analytics events. Two tests go through a LevelManager set up as the front end
 * keeps it, whose scene builder calls BuildLevel, so loads, checkpoint reloads and restarts all
 * rebuild the same level. Every test ends by asserting the host caught no exceptions.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Combat from the map, the AI's attacks, map spells, audio and the pause menu on the tests' level.
public class MapPlayTests
{
	[Fact]
	public void SquadAttacksAnAdjacentEnemyAndAnEnemyHeldPOIByTaps()
	{
		TestLevel level = new TestLevel(8, 6, "");
		Squad hero = level.AddSquad(level.local, "Knight", 2, 2, 4);
		Squad enemy = level.AddSquad(level.ai, "Skeleton", 3, 2, 4);
		Squad captain = level.AddSquad(level.local, "Captain", 5, 4, 4);
		level.ai.poiDefender = level.AddSquad(level.ai, "Garrison", 7, 0, 0);	// kept off the map
		POI keep = level.AddPOI("Keep", 6, 4, level.ai);
		level.Open();
		// One point of health, so the single keep fight asserted below takes it.
		keep.health = 1;

		level.Tap(hero.cellPosition);		// selected: its path starts where it stands
		level.Tap(LevelContent.Tap(level.contextButton));	// Stay Here: on to choosing a target
		level.Tap(enemy.cellPosition);
		level.Tap(LevelContent.Tap(level.contextButton));	// Attack
		Assert.False(level.manager.enabled);	// the map waits while combat mode fights
		Assert.True(GameManager.GetInstance().combatMode.active);
		// Up to 900 frames for combat to finish and the map to resume.
		Assert.True(EngineHost.RunUntil(() => level.events.Contains(EVENT_TYPES.COMBAT_FINISHED), 900));
		Assert.False(GameManager.GetInstance().combatMode.active);
		Assert.True(level.manager.isRunning);
		Assert.InRange(enemy.health, 1, 18);	// both sides struck once
		Assert.InRange(hero.health, 1, 18);
		Assert.True(hero.performedAttack);
		Assert.True(hero.usedTurn);

		level.Tap(captain.cellPosition);
		level.Tap(LevelContent.Tap(level.contextButton));
		level.Tap(keep.cellPosition);
		level.Tap(LevelContent.Tap(level.contextButton));	// Attack the keep: its garrison defends it
		// Waits for a second COMBAT_FINISHED, counted across the level's whole event list.
		Assert.True(EngineHost.RunUntil(() => level.events.FindAll(e => e == EVENT_TYPES.COMBAT_FINISHED).Count == 2, 900));
		Assert.True(level.ai.poiDefender.isLocked);
		Assert.Contains(EVENT_TYPES.SQUAD_DEFEATED, level.events);
		Assert.Same(level.local, keep.captor);

		// A fight started from combat squads alone, as the simulator starts one, leaves the last
		// fight's map squads as they are.
		int captainHealth = captain.health;
		CombatSquad[] fighters = new CombatSquad[2];
		// Combat mode is switched on by hand, since no map fight is starting this combat.
		GameManager.GetInstance().combatMode.SetActiveRecursively(true);
		for (int i = 0; i < 2; i++) fighters[i] = ((GameObject)Object.Instantiate(hero.combatSquadPrefab)).GetComponent<CombatSquad>();
		// Given only the hero's and enemy's properties and fresh combat squads, with no map
		// squads, so the captain from the last fight must keep its health.
		CombatManager.GetInstance().StartCombat(fighters, new SquadProperties[] { hero.squadProperties, enemy.squadProperties },
			new Constants.FACTIONS[2], new POICombatSupport[][] { new POICombatSupport[0], new POICombatSupport[0] }, new int[] { 5, 1 }, 1,
			null, 0, true, false, null, Constants.TERRAIN_TYPES.PLAINS, false);
		Assert.Equal(captainHealth, captain.health);
		Assert.Empty(EngineHost.exceptions);
	}

	// The AI hero's one goal: to attack `target`.
	static void Hunt(Squad raider, Squad target)
	{
		// A single ATTACK goal aimed at target replaces the AI hero's default goals.
		AIHeroController.Goal hunt = new AIHeroController.Goal();
		hunt.type = AIHeroController.Goal.AI_GOAL_TYPE.ATTACK;
		hunt.targetHero = target;
		raider.GetComponent<AIHeroController>().defaultGoals = new AIHeroController.Goal[] { hunt };
	}

	[Fact]
	public void AISquadReachesALocalSquadAndAttacksThenTheLocalFactionHasRoundTwo()
	{
		TestLevel level = new TestLevel(8, 6, "");
		Squad hero = level.AddSquad(level.local, "Knight", 1, 1, 4);
		Squad scout = level.AddSquad(level.local, "Scout", 2, 4, 4);
		Squad raider = level.AddSquad(level.ai, "Skeleton", 6, 4, 4);
		Hunt(raider, scout);
		level.Open();
		scout.health = 2;		// one blow kills it

		// Both local squads spend their action before the end-turn tap.
		hero.controller.DoAction(null);
		scout.controller.DoAction(null);
		EngineHost.RunFrames(2);
		level.Tap(LevelContent.Tap(level.contextButton));	// End Turn
		// Ending the turn hands it to the AI at once.
		Assert.Same(level.ai, level.manager.activeFaction);
		// Up to 900 frames for the AI to move, fight and pass the turn back, which starts round 2.
		Assert.True(EngineHost.RunUntil(() => level.manager.activeFaction == level.local, 900));
		Assert.Equal(2, level.manager.roundNumber);
		Assert.True(raider.performedAttack);
		// The raider, starting from 6,4, ends one cell from the scout's cell at 2,4.
		Assert.Equal(1, level.map.Distance(raider.cellPosition, level.Cell(2, 4)));
		Assert.Contains(EVENT_TYPES.COMBAT_FINISHED, level.events);
		Assert.Equal(0, scout.health);
		Assert.True(scout.isLocked);
		Assert.False(GameManager.GetInstance().combatMode.active);
		// The round over, the local hero is the active squad, not the dead scout.
		Assert.Same(hero, level.local.activeSquad);

		// The level's report counts the local squad lost.
		new Event(EVENT_TYPES.MISSION_ACCOMPLISHED, null, EventManager.GetInstance().tempHashtable).Send();
		var report = com.unity3d.Plugin.FlurryFacade.events.FindLast(e => e.Key == "Completed");
		Assert.Equal("1", report.Value["UnitsLost"]);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void AIHeroOpensItsFightWithItsCombatSpellAndEachFighterItFellsDiesOnce()
	{
		TestLevel level = new TestLevel(8, 6, "");
		Squad scout = level.AddSquad(level.local, "Scout", 2, 4, 4);
		Squad raider = level.AddSquad(level.ai, "Skeleton", 4, 4, 4);
		CombatSpellVictoryBalloons balloons = EngineHost.NewPrefab("Balloons").AddComponent<CombatSpellVictoryBalloons>();
		balloons.spriteNameEnabled = "SPELL_DRAGON_FEAR";
		balloons.effectPrefab = EngineHost.NewPrefab("Balloon Effect");
		balloons.rawDamage = 10;	// half the scout's health: one of its two fighters falls to the spell
		// A short play time keeps the spell's animation well inside the 900-frame wait.
		balloons.playTime = 0.5f;
		raider.squadSpells = new Spell[] { balloons };
		Hunt(raider, scout);
		level.Open();

		List<string> warnings = new List<string>();
		// Only lines starting with "Warning: " are kept; the finally restores console logging even
		// if the wait throws.
		EngineHost.log = line => { if (line.StartsWith("Warning: ")) warnings.Add(line); };
		try
		{
			// Ending the local turn lets the raider hunt the scout and open the fight.
			level.local.EndTurn();
			Assert.True(EngineHost.RunUntil(() => level.events.Contains(EVENT_TYPES.COMBAT_FINISHED), 900));
		}
		finally { EngineHost.log = System.Console.WriteLine; }
		Assert.True(level.ai.IsSpellCoolingDown(balloons));	// the spell was cast
		// The spell and the blows together leave the scout at most 8 health.
		Assert.InRange(scout.health, 0, 8);
		// No death-list warning, so each fighter felled died only once.
		Assert.DoesNotContain(warnings, w => w.Contains("death list not empty"));
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void HeroCastsItsMapSpellFromItsIconOnATargetAndCannotCastItAgainWhileItRecharges()
	{
		TestLevel level = new TestLevel(8, 6, "");
		Squad hero = level.AddSquad(level.local, "Knight", 2, 2, 4);
		Squad skeleton = level.AddSquad(level.ai, "Skeleton", 4, 2, 4);
		Squad wraith = level.AddSquad(level.ai, "Wraith", 6, 3, 4);
		skeleton.gameObject.AddComponent<LocalHeroController>();	// can be taken over
		hero.squadSpells = new Spell[] { LevelContent.mindControl };
		// The wraith's spell is the one tried below while the wraith is only being looked at.
		wraith.squadSpells = new Spell[] { EngineHost.NewPrefab("Sneakiness").AddComponent<MapSpellSneakiness>() };
		level.Open();

		level.Tap(wraith.cellPosition);		// an enemy looked at does not cast its spell for the player
		// The cast fails because the selected squad belongs to the enemy.
		Assert.False(level.manager.CastSpell(eSpell.SNEAKINESS));
		level.Tap(hero.cellPosition);
		EngineHost.RunFrames(2);
		level.TapSprite("SpecialAbilitySprite");	// the hero's mind control
		// Mind control shows its banner while a target is chosen; the banner clears once the
		// skeleton is taken.
		Assert.Equal(StringTable.GetString("MIND_CONTROL.BANNER"), level.manager.bannerOverride);
		level.Tap(skeleton.cellPosition);
		level.Tap(LevelContent.Tap(level.contextButton));	// Control
		Assert.Same(level.local, skeleton.faction);
		Assert.Contains(EVENT_TYPES.MIND_CONTROLLED, level.events);
		Assert.Equal(string.Empty, level.manager.bannerOverride);

		level.Tap(hero.cellPosition);
		EngineHost.RunFrames(2);
		// After the cast, the faction's record of the spell has recharge turns left.
		Assert.True(level.local.GetActiveMapSpell(eSpell.MIND_CONTROL).cooldownTurnsRemaining > 0);
		level.TapSprite("SpecialAbilitySprite");	// recharging: its spellbook page opens instead
		Assert.True(EngineHost.RunUntil(() => level.events.Contains(EVENT_TYPES.DIS_OPENED), 5));
		Assert.Equal(string.Empty, level.manager.bannerOverride);
		// A direct cast fails as well while the spell recharges, and only the one spell object
		// from the first cast exists.
		Assert.False(level.manager.CastSpell(eSpell.MIND_CONTROL));
		Assert.Single(Object.FindObjectsOfType(typeof(MapSpellMindControl)));	// the one cast
		// The spellbook page pauses the game until its exit is tapped.
		Assert.False(GameManager.isGameRunning);
		level.Tap(LevelContent.Tap(LevelContent.infoScreenExit));
		Assert.True(GameManager.isGameRunning);
		Assert.Empty(EngineHost.exceptions);
	}

	// The level the level manager loads as "Test Level": a knight, a skeleton and a condition that
	// starts switched off, with the script action that switches it on.
	static TestLevel BuildLevel(bool freshEngine)
	{
		// freshEngine is passed on to TestLevel: false in the builders that LevelManager loads
		// call, true for the level opened directly.
		TestLevel level = new TestLevel(8, 6, "", freshEngine);
		level.AddSquad(level.local, "Knight", 1, 1, 4);
		level.AddSquad(level.ai, "Skeleton", 6, 4, 4);
		GameObject events = new GameObject("Events");
		GameObject gate = new GameObject("Gate");
		// The gate starts inactive under Events, so its turn-began condition stays off until
		// EA_Activate switches it on, a state a checkpoint must keep.
		gate.active = false;
		gate.transform.parent = events.transform;
		EC_TurnBegan condition = gate.AddComponent<EC_TurnBegan>();
		condition._tests = new EventTest[0];
		// No tests and no results: only whether the condition's object is active is checked.
		condition._results = condition._testFailResults = new EventAction[0];
		EA_Activate activate = events.AddComponent<EA_Activate>();
		activate._objects = new GameObject[] { gate };
		activate._activate = true;
		return level;
	}

	// The level manager kept from the front end, with "Test Level" its one campaign level.
	static LevelManager FrontEndLevelManager()
	{
		TestLevel.ResetEngine();
		GameObject front = new GameObject("LevelManager");		// kept from the front end
		// The object stays inactive until every list is set, so the manager is switched on with
		// its chapter and level lists already in place.
		front.active = false;
		new GameObject("LoadingScreenCamera", typeof(Camera)).transform.parent = front.transform;
		LevelManager levels = front.AddComponent<LevelManager>();
		LevelManager.Chapter chapter = new LevelManager.Chapter("CHAPTER.ONE");
		levels._chapters = new LevelManager.Chapter[] { chapter };
		LevelManager.LevelInfo info = new LevelManager.LevelInfo();
		info.filename = "Test Level";
		// Always unlocked, so LoadLevel(0) opens it without any campaign progress.
		info.alwaysUnlocked = true;
		levels._campaignLevels = new LevelManager.LevelInfo[] { info };
		// Empty arrays rather than null for the other modes.
		levels._skirmishLevels = levels._multiplayerLevels = new LevelManager.LevelInfo[0];
		levels._demoLevels = new string[0];
		front.active = true;
		return levels;
	}

	[Fact]
	public void PauseMenuSetsACheckpointAndLoadCheckpointReloadsTheLevelFromItThroughTheLevelManager()
	{
		LevelManager levels = FrontEndLevelManager();
		TestLevel level = null;
		// Every scene load builds a fresh level, so the reload from the checkpoint yields a new
		// TestLevel object.
		EngineHost.sceneBuilder = name => { level = BuildLevel(false); level.Activate(); };

		levels.LoadLevel(0);
		Assert.True(EngineHost.RunUntil(() => level != null && level.manager.isRunning, 60));
		Assert.Equal("Test Level", Application.loadedLevelName);
		Squad hero = (Squad)level.local.squads[0];
		// Damage and a walk to 3,1 come before the checkpoint, and more of both after it; the
		// asserted 15 health at 3,1 are the checkpoint's values.
		hero.health -= 5;
		TestLevel.Walk(hero, TestLevel.PlanPath(hero, level.Cell(3, 1)));
		GameObject.Find("Events").GetComponent<EA_Activate>().DoAction(null);	// a script switches the gate on

		level.TapSprite("PauseButton");
		level.Tap(LevelContent.PauseMenuRow(1));	// Set Checkpoint
		level.Tap(LevelContent.ConfirmationOK());
		level.Tap(LevelContent.ConfirmationOK());	// "Checkpoint saved."
		Assert.True(levels.HasCheckpoint());

		hero.health -= 5;
		TestLevel.Walk(hero, TestLevel.PlanPath(hero, level.Cell(3, 3)));
		level.TapSprite("PauseButton");
		level.Tap(LevelContent.PauseMenuRow(2));	// Load Checkpoint
		level.Tap(LevelContent.ConfirmationOK());
		GameManager.SetPaused(GameManager.PAUSE_FLAGS.STORY, true);	// a story card is up as the level is left
		TestLevel left = level;
		// Waits for a new TestLevel, built by the scene builder, to be running.
		Assert.True(EngineHost.RunUntil(() => level != left && level.manager.isRunning, 60));
		Assert.Contains(com.unity3d.Plugin.FlurryFacade.events, e => e.Key == "RestartedTest Level");	// the level manager reloaded it
		hero = (Squad)level.local.squads[0];
		Assert.Equal(15, hero.health);
		Assert.Same(hero, level.Cell(3, 1).squad);
		Assert.True(GameObject.Find("Gate") != null);	// switched on when the checkpoint was set
		// The reload from a checkpoint does not send MISSION_STARTED.
		Assert.DoesNotContain(EVENT_TYPES.MISSION_STARTED, level.events);
		Assert.Empty(EngineHost.exceptions);
	}

	static List<AudioSource> Playing()
	{
		List<AudioSource> playing = new List<AudioSource>();
		// Sources are found anew on every call, and only those playing at that moment are kept.
		foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource))) if (source.isPlaying) playing.Add(source);
		return playing;
	}

	[Fact]
	public void SelectingASquadPlaysItsSelectSoundThroughTheMapsAudioModeAndAtMostThreeSoundsAtOnce()
	{
		TestLevel level = new TestLevel(8, 6, "");
		Squad hero = level.AddSquad(level.local, "Knight", 2, 2, 4);
		Squad captain = level.AddSquad(level.local, "Captain", 4, 4, 4);
		level.Open();
		Assert.Empty(Playing());

		level.Tap(hero.cellPosition);
		AudioSource played = Assert.Single(Playing());
		// The select clip was played as a one-shot on that one source.
		Assert.Equal(LevelContent.selectClip, Assert.Single(played.oneShots).name);

		level.manager.SelectHero(captain);		// the same sound twice at once; both end
		Assert.Equal(2, Playing().Count);
		// Up to 60 frames for both sounds to end, then two more frames before three selects in a
		// row.
		Assert.True(EngineHost.RunUntil(() => Playing().Count == 0, 60));
		EngineHost.RunFrames(2);
		level.manager.SelectHero(hero);
		level.manager.SelectHero(captain);
		level.manager.SelectHero(hero);
		// Three sounds are playing, and the audio manager refuses a fourth request.
		Assert.Equal(3, Playing().Count);
		Assert.False(AudioMgr.GetInstance().ShouldPlayFile("step.wav", AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC));
		Assert.Empty(EngineHost.exceptions);
	}

	static int Playing(string clip)
	{
		// Matches each playing source by its latest one-shot's name, so a source reused for a
		// later clip counts only toward that clip.
		return Playing().FindAll(source => source.oneShots[source.oneShots.Count - 1].name == clip).Count;
	}

	[Fact]
	public void TheAmbientTrackGivesWayToStingsRepeatsAndGoesWithItsLevel()
	{
		LevelManager levels = FrontEndLevelManager();
		// Ambient is 2 seconds long, so it ends and restarts within the 90 frames run below;
		// combat, at 100 seconds, outlasts the test.
		EngineHost.RegisterResource("Audio/ambient", new AudioClip("ambient", 2f));
		EngineHost.RegisterResource("Audio/chapter", new AudioClip("chapter", 1f));
		EngineHost.RegisterResource("Audio/captured", new AudioClip("captured", 1f));
		EngineHost.RegisterResource("Audio/turn", new AudioClip("turn", 0.5f));
		EngineHost.RegisterResource("Audio/initiate", new AudioClip("initiate", 1f));
		EngineHost.RegisterResource("Audio/combat", new AudioClip("combat", 100f));
		TestLevel level = null;
		EngineHost.sceneBuilder = name =>
		{
			// Other scenes, such as the start screen the Main Menu loads, build nothing.
			if (name != "Test Level") return;
			level = BuildLevel(false);
			level.audio.ambientBackgroundFile = "ambient.wav";
			level.audio.chapterMusicFile = "chapter.wav";
			level.audio.poiCapturedFile = "captured.wav";
			level.audio.playerTurnStartFile = "turn.wav";	// waits for the chapter music
			level.audio.initiateCombatFile = "initiate.wav";
			level.audio.combatAmbientBackgroundFile = "combat.wav";
			level.Activate();
		};
		levels.LoadLevel(0);
		Assert.True(EngineHost.RunUntil(() => level != null && level.manager.isRunning, 60));
		Assert.Equal(1, Playing("chapter"));	// the mission's start stopped the ambient track for it
		Assert.Equal(0, Playing("ambient"));
		// Up to 120 frames for the chapter music to end and the ambient track to return.
		Assert.True(EngineHost.RunUntil(() => Playing("ambient") == 1, 120));
		System.Collections.Hashtable captured = new System.Collections.Hashtable { { "poiRef", null }, { "factionRef", level.local } };
		// A capture by the local faction with a null POI; its sting displaces the ambient track,
		// which returns after it.
		new Event(EVENT_TYPES.POI_CAPTURED, level.local, captured).Send();
		Assert.Equal(1, Playing("captured"));
		Assert.Equal(0, Playing("ambient"));
		Assert.True(EngineHost.RunUntil(() => Playing("ambient") == 1, 60));
		EngineHost.RunFrames(90);	// longer than the track: it ended and plays again
		Assert.Equal(1, Playing("ambient"));
		Squad[] heroes = { (Squad)level.local.squads[0], (Squad)level.ai.squads[0] };
		// Both squads are marked as heroes so their meeting plays the initiate sting.
		foreach (Squad hero in heroes) hero.squadProperties.hero = true;
		new Event(EVENT_TYPES.COMBAT_BEGINNING, level.manager, new System.Collections.Hashtable { { "leftSquad", heroes[0] }, { "rightSquad", heroes[1] } }).Send();
		Assert.Equal(1, Playing("initiate"));	// two heroes meet: their sting, then the combat track in the ambient one's place
		// While the sting plays, neither track is on.
		Assert.Equal(0, Playing("ambient") + Playing("combat"));
		Assert.True(EngineHost.RunUntil(() => Playing("combat") == 1, 60));
		Assert.Equal(0, Playing("ambient"));

		level.TapSprite("PauseButton");
		level.Tap(LevelContent.PauseMenuRow(3));	// Restart
		level.Tap(LevelContent.ConfirmationOK());
		TestLevel left = level;
		Assert.True(EngineHost.RunUntil(() => level != left && level.manager.isRunning, 60));
		EngineHost.RunFrames(90);
		Assert.Equal(1, Playing("ambient"));
		Assert.Equal(0, Playing("combat"));	// the combat track went with the level it played in
		level.TapSprite("PauseButton");
		level.Tap(LevelContent.PauseMenuRow(0));	// Main Menu
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName != "Test Level", 60));
		// Leaving the level for the main menu stops every sound.
		Assert.Empty(Playing());
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void MainMenuFromALevelOpenedWithoutTheFrontEndLoadsTheStartScreen()
	{
		// A fresh engine and no front-end manager; the pause menu's Main Menu makes one and loads
		// its start screen scene.
		TestLevel level = BuildLevel(true);
		level.Open();
		level.TapSprite("PauseButton");
		level.Tap(LevelContent.PauseMenuRow(0));	// Main Menu, through a level manager made on the spot
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == LevelManager.GetInstance().startScreenScene, 60));
		Assert.Empty(EngineHost.exceptions);
	}

	// The hero's one map spell: dragon fear, lasting `turns` and recharging for `recharge` turns.
	static void GiveDragonFear(Squad hero, int turns, int recharge)
	{
		MapSpellDragonFear fear = EngineHost.NewPrefab("DragonFear").AddComponent<MapSpellDragonFear>();
		fear.spriteNameEnabled = "SPELL_DRAGON_FEAR";
		// A short effect time keeps the cast's cinematic within the 300-frame wait.
		fear.vfxTime = 0.5f;
		fear._turnsDuration = turns;
		fear._rechargeDuration = recharge;
		hero.squadSpells = new Spell[] { fear };
	}

	[Fact]
	public void DragonFearRaisesTheEnemysDefencesForItsDurationOnly()
	{
		TestLevel level = new TestLevel(8, 6, "");
		Squad hero = level.AddSquad(level.local, "Knight", 2, 2, 4);
		Squad skeleton = level.AddSquad(level.ai, "Skeleton", 5, 3, 4);
		GiveDragonFear(hero, 1, 2);
		level.Open();

		level.Tap(hero.cellPosition);
		EngineHost.RunFrames(2);
		level.TapSprite("SpecialAbilitySprite");
		Assert.Equal(1.2f, skeleton.effectivePhysicalDefense, 3);	// takes a fifth more damage
		Assert.Equal(1.2f, skeleton.effectiveMagicalDefense, 3);
		// The cast plays a cinematic, and turns are ended only after it.
		Assert.True(EngineHost.RunUntil(() => !level.manager.isPlayingCinematic, 300));

		level.local.EndTurn();
		// With a one-turn duration, the effect is gone once round 2 returns to the local faction.
		Assert.True(EngineHost.RunUntil(() => level.manager.roundNumber == 2 && level.manager.activeFaction == level.local, 300));
		EngineHost.RunFrames(2);
		Assert.Equal(1f, skeleton.effectivePhysicalDefense, 3);	// the effect is over: the bonus is off
		Assert.Equal(1f, skeleton.effectiveMagicalDefense, 3);
		Assert.False(skeleton.HasAffectingSpell(level.local.GetActiveMapSpell(eSpell.DRAGON_FEAR)));
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void MapSpellOutlastingItsRechargeIsSavedAndRestoredWithItsTurnsLeft()
	{
		TestLevel level = new TestLevel(8, 6, "");
		Squad hero = level.AddSquad(level.local, "Knight", 2, 2, 4);
		level.AddSquad(level.ai, "Skeleton", 5, 3, 4);
		// Duration 4 and recharge 1, so by round 3 the recharge has run out while the effect still
		// lasts.
		GiveDragonFear(hero, 4, 1);
		level.Open();
		level.Tap(hero.cellPosition);
		EngineHost.RunFrames(2);
		level.TapSprite("SpecialAbilitySprite");
		Assert.True(EngineHost.RunUntil(() => !level.manager.isPlayingCinematic, 300));
		for (int round = 2; round <= 3; round++)
		{
			level.local.EndTurn();
			Assert.True(EngineHost.RunUntil(() => level.manager.roundNumber == round && level.manager.activeFaction == level.local, 300));
		}

		MapSpell active = level.local.GetActiveMapSpell(eSpell.DRAGON_FEAR);	// its recharge ran out while the effect lasts
		// Round-trips the spell through its save string; the turns left on cooldown must survive.
		MapSpell restored = MapSpell.RestoreFromSave(active.BuildPGSString());
		Assert.Equal(active.cooldownTurnsRemaining, restored.cooldownTurnsRemaining);
		Assert.Empty(EngineHost.exceptions);
	}
}
