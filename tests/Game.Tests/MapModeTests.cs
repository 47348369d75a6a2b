/*
 * Plays small TestLevel maps through the map mode: ending a turn and letting the AI play its turn,
 * selecting and moving a squad by taps, and reloading a level from its PlayerPrefs save. It also
 * checks which squads a tap can select and shows a two-page dialogue. Each test builds the level,
 * adds squads, calls Open, drives the engine with Tap, RunFrames or RunUntil, and finally checks
 * that EngineHost.exceptions is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The map mode's turn flow, input and story cards on a small level.
public class MapModeTests
{
	static Vector2 Point(Rect guiRect)	// a GUI rect's centre as a tap position (y from the bottom)
	{
		return new Vector2(guiRect.center.x, Screen.height - guiRect.center.y);
	}

	[Fact]
	public void EndingTheLocalTurnGivesTheAITheTurnThenTheNextRoundToTheLocalFaction()
	{
		TestLevel level = new TestLevel(8, 6, "");
		Squad hero = level.AddSquad(level.local, "Knight", 1, 1, 4);
		Squad raider = level.AddSquad(level.ai, "Skeleton", 6, 4, 4);
		POI tower = level.AddPOI("Tower", 6, 1, null);
		// The AI squad gets one default goal, capturing the tower, so its turn has a target and
		// the test can check tower.captor afterwards.
		AIHeroController.Goal capture = new AIHeroController.Goal();
		capture.type = AIHeroController.Goal.AI_GOAL_TYPE.CAPTURE;
		capture.targetPOI = tower;
		raider.GetComponent<AIHeroController>().defaultGoals = new AIHeroController.Goal[] { capture };
		level.Open();
		Assert.Same(level.local, level.manager.activeFaction);
		Assert.Equal(1, level.manager.roundNumber);

		hero.controller.DoAction(null);		// the hero holds its position: its turn is used
		EngineHost.RunFrames(2);
		level.Tap(Point(level.contextButton));	// End Turn
		Assert.Same(level.ai, level.manager.activeFaction);
		level.Tap(hero.cellPosition);		// no map input on the AI's turn
		Assert.Null(level.manager.currentSelectedEntity);

		// The AI's whole turn runs here; RunUntil stops once the local faction is active again, or
		// gives up at its limit, which fails the assert.
		Assert.True(EngineHost.RunUntil(() => level.manager.activeFaction == level.local, 300));
		Assert.Same(level.ai, tower.captor);	// the AI walked up to the tower and took it
		Assert.True(raider.usedTurn);
		Assert.Equal(2, level.manager.roundNumber);
		Assert.False(hero.usedTurn);
		Assert.Same(hero, level.local.activeSquad);
		// Three starts: the local turn of round 1, the AI's turn, and the local turn of round 2.
		Assert.Equal(3, level.events.FindAll(e => e == EVENT_TYPES.TURN_BEGAN).Count);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void TappingASquadSelectsItAndTappingACellInRangeMovesItThere()
	{
		TestLevel level = new TestLevel(8, 6, "");
		Squad hero = level.AddSquad(level.local, "Knight", 2, 2, 4);
		level.AddSquad(level.ai, "Skeleton", 7, 5, 4);
		level.Open();

		// After the hero is selected, tapping a cell in range sets the target and the context
		// button confirms the move.
		level.Tap(hero.cellPosition);
		Assert.Same(hero, level.manager.currentSelectedEntity);
		level.Tap(level.Cell(4, 3));
		level.Tap(Point(level.contextButton));	// Move
		Assert.True(EngineHost.RunUntil(() => hero.cellPosition == level.Cell(4, 3), 300));
		Assert.Same(hero, level.Cell(4, 3).squad);
		Assert.Null(level.Cell(2, 2).squad);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void LevelStartedAgainFromItsSaveCarriesOnInTheSavedRound()
	{
		TestLevel level = new TestLevel(8, 6, "");
		Squad hero = level.AddSquad(level.local, "Knight", 1, 1, 4);
		level.AddSquad(level.ai, "Skeleton", 6, 4, 4);
		level.Open();
		// Health 20 less 5 leaves 15, the value checked after reloading.
		hero.health -= 5;
		TestLevel.Walk(hero, TestLevel.PlanPath(hero, level.Cell(3, 1)));
		level.local.EndTurn();
		Assert.True(EngineHost.RunUntil(() => level.manager.activeFaction == level.local, 300));
		hero.controller.DoAction(null);
		EngineHost.RunFrames(2);
		string save = PlayerPrefs.GetString(LevelManager.SaveNameForLevel());	// saved as round 2 began

		level = new TestLevel(8, 6, "");
		hero = level.AddSquad(level.local, "Knight", 1, 1, 4);
		level.AddSquad(level.ai, "Skeleton", 6, 4, 4);
		// The saved string goes back under the same key before Open, so Open starts from it rather
		// than a fresh mission: round 2, hero on (3,1) with 15 health, and no MISSION_STARTED.
		PlayerPrefs.SetString(LevelManager.SaveNameForLevel(), save);
		level.Open();
		Assert.Equal(2, level.manager.roundNumber);
		Assert.Same(level.local, level.manager.activeFaction);
		Assert.False(hero.usedTurn);
		Assert.Equal(15, hero.health);
		Assert.Same(hero, level.Cell(3, 1).squad);
		Assert.Null(level.Cell(1, 1).squad);
		Assert.DoesNotContain(EVENT_TYPES.MISSION_STARTED, level.events);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void TapsSelectOnlySquadsTheLocalPlayerSees()
	{
		// Each space-separated group is one row; the 2s at columns 6 and 7 of rows 0 and 1 are the
		// forest that hides the lurker at (6,0).
		TestLevel level = new TestLevel(8, 6, "11111122 11111122 11111111 11111111 11111111 11111111");
		Squad hero = level.AddSquad(level.local, "Knight", 2, 2, 4);
		Squad guard = level.AddSquad(level.ai, "Skeleton", 4, 3, 4);
		Squad lurker = level.AddSquad(level.ai, "Wraith", 6, 0, 4);	// in the forest
		Squad[] deserters = { level.AddSquad(level.local, "Squire", 0, 5, 4), level.AddSquad(level.local, "Page", 1, 5, 4) };
		level.Open();

		level.Tap(guard.cellPosition);	// an enemy in sight is selected to be looked at
		Assert.Same(guard, level.manager.currentSelectedEntity);
		level.Tap(hero.cellPosition);
		Assert.Same(hero, level.manager.currentSelectedEntity);
		level.Tap(lurker.cellPosition);	// a hidden one is not: its cell counts as empty
		Assert.Null(level.manager.currentSelectedEntity);

		// Next and previous hero, after the squad selected last left the faction, stop at the one left.
		IHeroSelector selector = level.manager.rotaryActionsProxy;
		// Step i is paired with deserter i: next hero in the first pass, previous hero in the
		// second.
		System.Action[] steps = { selector.SelectNextHero, selector.SelectPreviousHero };
		hero.usedTurn = true;
		for (int i = 0; i < steps.Length; i++)
		{
			level.Tap(deserters[i].cellPosition);
			deserters[i].SetFaction(level.ai);
			// Marks the other deserter as used too; with the hero already used, every squad still
			// local has used its turn.
			deserters[1 - i].usedTurn = true;
			// Runs the step on another thread with a five-second cap, so a selector that never
			// finds a squad fails the test instead of hanging it.
			Assert.True(System.Threading.Tasks.Task.Run(steps[i]).Wait(5000));
			// First pass: the Squire left, the hero and Page remain, and next gives Page. Second
			// pass: Page left too, the hero alone remains, and previous gives it.
			Assert.Same(i == 0 ? deserters[1] : hero, level.manager.currentSelectedEntity);
		}
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void DialogueOfTwoPagesIsShownPageAfterPageAndFinishes()
	{
		TestLevel level = new TestLevel(8, 6, "");
		level.AddSquad(level.local, "Knight", 2, 2, 4);
		level.Open();
		// The template is registered under the DIALOGUE template's resource path so the story
		// element can load its look.
		GameObject template = EngineHost.NewPrefab("DIALOGUE");
		StoryElementTemplate look = template.AddComponent<StoryElementTemplate>();
		look._cardSize = new Vector2(600, 200);
		look._textPosition = new Rect(10, 40, 580, 150);
		look._titlePosition = new Rect(10, 0, 580, 40);
		look._textBackgroundSpriteName = look._headingBackgroundSpriteName = "TEXT_BOX";
		look._portraitBackgroundSpriteName = "PORTRAIT_BACKGROUND";
		look._normalFrameSpriteName = "PORTRAIT_RING_UNIT";
		look._heroFrameSpriteName = "PORTRAIT_RING_HERO";
		look._cutOutPosition = new Rect(10, 10, 100, 100);
		look._showTyping = true;
		look._typingSpeed = 30;
		EngineHost.RegisterResource("HD/User Interface/Story Elements/DIALOGUE", template);
		DialogueStoryElement dialogue = new GameObject("Intro dialogue").AddComponent<DialogueStoryElement>();
		dialogue._storyTemplate = StoryElementTemplate.STORY_TEMPLATES.DIALOGUE;
		dialogue._pages = new StoryPage[] { Page("PAUSE.LOADCHECKPOINT", StoryPageLocation.LEFT, "PORTRAIT_MAGE"), Page("PAUSE.RESTARTCONFIRM", StoryPageLocation.RIGHT, "PORTRAIT_LICH") };
		List<string> shown = new List<string>();
		// Every label drawn is recorded, so the test can tell which page's text has been shown.
		EngineHost.onLabel = shown.Add;	// (TestLevel sets it back)

		dialogue.TriggerStory();
		// Triggering a story pauses the game until the dialogue finishes.
		Assert.False(GameManager.isGameRunning);
		Assert.True(EngineHost.RunUntil(() => shown.Contains(StringTable.GetString("PAUSE.LOADCHECKPOINT")), 300));
		Assert.True(level.story.isStoryActive);
		Assert.DoesNotContain(StringTable.GetString("PAUSE.RESTARTCONFIRM"), shown);
		level.Tap(new Vector2(500, 400));	// next page
		Assert.True(EngineHost.RunUntil(() => shown.Contains(StringTable.GetString("PAUSE.RESTARTCONFIRM")), 300));
		level.Tap(new Vector2(500, 400));	// done
		Assert.True(EngineHost.RunUntil(() => !level.story.isStoryActive, 300));
		Assert.True(GameManager.isGameRunning);
		Assert.Empty(EngineHost.exceptions);
	}

	/// <summary>
	/// Builds a page with a fixed title and the given text, side and portrait, sliding in over 0.3
	/// seconds.
	/// </summary>
	static StoryPage Page(string textID, StoryPageLocation where, string portrait)
	{
		return new StoryPage { _textID = textID, _titleID = "CONFIRMATION.TITLE.END_TURN", _pageLocation = where,
			_portraitSpriteName = portrait, _transitionType = StoryTransitionType.SLIDE_IN, _transitionTime = 0.3f };
	}
}
