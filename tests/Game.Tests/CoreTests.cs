using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class CoreTests
{
	/// <summary>
	/// Builds the path from a new GUID, so each call gives a file name no earlier call has used.
	/// Save and load in one test then never see another test's slots.
	/// </summary>
	static void UsePrefsFile()
	{
		EngineHost.playerPrefsPath = Path.Combine(Path.GetTempPath(), "core-prefs-" + System.Guid.NewGuid().ToString("N") + ".txt");
	}

	// A combat effect as the game plays one: the prefab (root VFX with one child) copied under a parent
	// by VFX.PlayVFX, timed by the scene's CombatManager.
	static VFX PlaySpark(float preDelay, float lifetime, VFX.VFXCompletedCallback onDone)
	{
		new GameObject("Combat Mode").AddComponent<CombatManager>();
		GameObject prefab = new GameObject("Spark");
		GameObject glow = new GameObject("Glow");
		glow.transform.parent = prefab.transform;
		VFX fx = prefab.AddComponent<VFX>();
		fx.vfxChildren = new[] { glow };
		fx.preDelay = preDelay;
		fx.lifetime = lifetime;
		EngineHost.RegisterResource("Effects/Spark", prefab);
		return VFX.PlayVFX(prefab, new GameObject("Squad"), onDone);
	}

	[Fact]
	public void GameStateManagerSavesTwoPartialStatesAndLoadsThemBack()
	{
		EngineHost.Reset();
		UsePrefsFile();
		GameStateManager.ClearInstance();
		EventCounter kills = new GameObject("Kills").AddComponent<EventCounter>();
		EventBool gate = new GameObject("GateOpen").AddComponent<EventBool>();
		kills._value = 7;
		gate._value = true;
		// as MapModeManager.StartSession registers every saved part
		kills.BeforeGamestateLoaded();
		gate.BeforeGamestateLoaded();

		// The overload without a slot name is used for both the save and the load. The values are
		// cleared in between, so the asserts pass only if the load restored 7 and true.
		GameStateManager.GetInstance().SaveGameState(true);
		kills._value = 0;
		gate._value = false;

		Assert.True(GameStateManager.GetInstance().LoadGameState());
		Assert.Equal(7, kills.value);
		Assert.True(gate.value);
		// A slot that was never saved must make the load report failure rather than succeed with
		// empty state.
		Assert.False(GameStateManager.GetInstance().LoadGameState("Campaign-NoSuchLevel"));
	}

	[Fact]
	public void GameStateManagerRejectsASaveOfAnotherVersion()
	{
		EngineHost.Reset();
		UsePrefsFile();
		GameStateManager.ClearInstance();
		// the level's map mode, which the load asks whether the game is multiplayer
		GameObject mapMode = new GameObject("Map Mode");
		mapMode.AddComponent<SpriteManager>().material = new Material("Sprites") { mainTexture = new Texture2D(256, 256) };
		mapMode.AddComponent<SpriteManagerProxy>();
		mapMode.AddComponent<MapModeManager>();
		EventCounter kills = new GameObject("Kills").AddComponent<EventCounter>();
		kills._value = 7;
		kills.BeforeGamestateLoaded();
		GameStateManager.GetInstance().SaveGameState("slot", true);

		// The save text carries its version as a <V>n</V> tag. Swapping it for n-1 leaves the rest
		// of the save intact, so only the version differs. For example, with a version of 5 the
		// text's <V>5</V> becomes <V>4</V>.
		string version = "<V>" + Constants.SAVE_FILE_VERSION + "</V>";
		string saved = PlayerPrefs.GetString("slot");
		Assert.Contains(version, saved);
		PlayerPrefs.SetString("slot", saved.Replace(version, "<V>" + (Constants.SAVE_FILE_VERSION - 1) + "</V>"));
		kills._value = 0;

		// The load must fail and the counter must stay 0, so a save of another version restores
		// none of its parts.
		Assert.False(GameStateManager.GetInstance().LoadGameState("slot"));
		Assert.Equal(0, kills.value);
	}

	[Fact]
	public void StringTableFormatsArgumentsAndGivesAnUnknownKeyBack()
	{
		EngineHost.Reset();
		// The test expects the UI.HEALTH string to have one placeholder that 12 fills. An unknown
		// key comes back as the key itself, with or without arguments.
		Assert.Equal("Health: 12", StringTable.GetString("UI.HEALTH", 12));
		// the info screens pass their token array as the arguments
		Assert.Equal("Noble Hero (Shield)", StringTable.GetString("DIS.BUFF_DISPLAY", new string[] { "Noble Hero", "Shield" }));
		Assert.Equal("NO.SUCH.KEY", StringTable.GetString("NO.SUCH.KEY"));
		Assert.Equal("NO.SUCH.KEY", StringTable.GetString("NO.SUCH.KEY", 3));
	}

	[Fact]
	public void EffectStateMachineWaitsOutThePreDelayThenRunsItsLifetime()
	{
		EngineHost.Reset();
		int done = 0;
		// Delay and lifetime are both 0.25 s. The children should switch on once Time.time reaches
		// 0.25, and the callback should fire once it reaches 0.5. Each wait is bounded by 30
		// frames.
		VFX spark = PlaySpark(0.25f, 0.25f, () => done++);
		GameObject glow = spark.vfxChildren[0];

		// One frame is not enough for the pre-delay to run out, so the glow is still off.
		EngineHost.RunFrame();
		Assert.False(glow.active);
		// PRE_DELAY counts down, then entering RUNNING switches the children on
		Assert.True(EngineHost.RunUntil(() => glow.active, 30));
		Assert.True(Time.time >= 0.25f);
		Assert.Equal(0, done);
		// RUNNING's update ends the effect once its lifetime is up
		Assert.True(EngineHost.RunUntil(() => done > 0, 30));
		Assert.True(Time.time >= 0.5f);
		// The effect is expected to be destroyed once its lifetime ends. The engine's null
		// comparison reports a destroyed object as null.
		Assert.True(spark == null);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void PlatformRefusesADlcWhileTheStoreSaysUnpaid()
	{
		EngineHost.Reset();
		Platform platform = Platform.GetInstance();
		// LITE_VERSION is a static flag that later tests also see. The finally block puts it and
		// the paid state back even when an assert fails.
		Constants.LITE_VERSION = true;
		try
		{
			Assert.False(platform.OwnsDLC("Chapter1"));
			Assert.True(platform.ShouldRestrictContent());
			// levels of the base game carry no package
			Assert.True(platform.OwnsDLC(new LevelManager.LevelInfo().dlcPackage));

			// Marking the package as paid must flip both answers: the DLC is then owned and
			// content is no longer restricted.
			DlcStore.SetPaidForTest("Chapter1", true);
			Assert.True(platform.OwnsDLC("Chapter1"));
			Assert.False(platform.ShouldRestrictContent());
		}
		finally
		{
			Constants.LITE_VERSION = false;
			DlcStore.SetPaidForTest("Chapter1", false);
		}
	}

	[Fact]
	public void EventManagerKeepsAListenerRemovedAndAddedAgainAndAddsListenersAfterOneThrew()
	{
		EngineHost.Reset();
		EventManager events = new GameObject("EventManager").AddComponent<EventManager>();
		int heard = 0;
		EventManager.EventCallback listener = e => { heard++; return false; };
		events.AddDelegate(EVENT_TYPES.TURN_BEGAN, listener);
		// Adding, removing and adding the same delegate must leave exactly one registration. A
		// single dispatch therefore counts once.
		events.RemoveDelegate(EVENT_TYPES.TURN_BEGAN, listener);
		events.AddDelegate(EVENT_TYPES.TURN_BEGAN, listener);
		events.DispatchEvent(new Event(EVENT_TYPES.TURN_BEGAN, null, null));
		Assert.Equal(1, heard);

		// A listener's exception reaches the caller of DispatchEvent. The add and dispatch after
		// it check that the manager still accepts and calls new listeners.
		events.AddDelegate(EVENT_TYPES.GAME_PAUSED, e => throw new System.InvalidOperationException());
		Assert.Throws<System.InvalidOperationException>(() => events.DispatchEvent(new Event(EVENT_TYPES.GAME_PAUSED, null, null)));
		events.AddDelegate(EVENT_TYPES.TURN_ENDED, listener);
		events.DispatchEvent(new Event(EVENT_TYPES.TURN_ENDED, null, null));
		Assert.Equal(2, heard);
	}

	[Fact]
	public void GameRunsOnlyWhileNoPauseFlagIsSet()
	{
		EngineHost.Reset();
		var sent = new List<EVENT_TYPES>();
		EventManager events = new GameObject("EventManager").AddComponent<EventManager>();
		events.AddDelegate(EVENT_TYPES.GAME_PAUSED, e => { sent.Add(e.eventType); return false; });
		events.AddDelegate(EVENT_TYPES.GAME_UNPAUSED, e => { sent.Add(e.eventType); return false; });
		// The spark has no pre-delay and a 10 s lifetime, so its glow switches on at the first
		// update that runs. That makes the glow a probe for whether pausable updates are running.
		GameObject glow = PlaySpark(0f, 10f, null).vfxChildren[0];
		try
		{
			// Two flags are set and one cleared, so the game stays paused until every flag is off.
			// The listeners must see one GAME_PAUSED and one GAME_UNPAUSED in all, not one per
			// flag change.
			GameManager.SetPaused(GameManager.PAUSE_FLAGS.PAUSE_MENU, true);
			GameManager.SetPaused(GameManager.PAUSE_FLAGS.STORY, true);
			GameManager.SetPaused(GameManager.PAUSE_FLAGS.PAUSE_MENU, false);
			Assert.False(GameManager.isGameRunning);   // the story still holds the game
			EngineHost.RunFrames(3);
			Assert.False(glow.active);                  // pausable updates were skipped

			GameManager.SetPaused(GameManager.PAUSE_FLAGS.STORY, false);
			Assert.True(GameManager.isGameRunning);
			Assert.Equal(new[] { EVENT_TYPES.GAME_PAUSED, EVENT_TYPES.GAME_UNPAUSED }, sent);
			EngineHost.RunFrame();
			Assert.True(glow.active);
			Assert.Empty(EngineHost.exceptions);
		}
		finally
		{
			// Clearing both flags here keeps a failed assert from leaving the static pause state
			// set for the next test.
			GameManager.SetPaused(GameManager.PAUSE_FLAGS.PAUSE_MENU, false);
			GameManager.SetPaused(GameManager.PAUSE_FLAGS.STORY, false);
		}
	}
}
