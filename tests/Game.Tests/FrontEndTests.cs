/*
 * Drives the front end in the test engine host. Boot resets the host and routes every scene load
 * through a builder that records the scene's name. FrontEndScene builds the front-end scenes, and
 * any other name goes to a per-test callback. Boot then runs frames until the main menu's version
 * label is drawn. Tests tap GUI rects at their centres and assert on the recorded loads and
 * labels. Dispose unhooks the host callbacks and marks the Chapter2 package unpaid again, so a
 * test that buys it leaves that state behind for no other test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The Android build from its start, through the start's scenes and its taps.
public class FrontEndTests : IDisposable
{
	/// <summary>
	/// The label Boot waits for; once it is drawn the main menu is taken to be up.
	/// </summary>
	static readonly string Version = "Version " + Constants.VERSION_STRING + " D";
	/// <summary>
	/// Scene names in load order and every label text the host reports, both filled by the hooks
	/// Boot installs.
	/// </summary>
	readonly List<string> loads = new List<string>(), labels = new List<string>();

	// RedirectScreen, then the front end built on its load; other scenes are recorded and built by `level`.
	void Boot(Action<string> level)
	{
		// Reset runs before any hook is assigned, so no engine state or callback from an earlier
		// test survives into this boot.
		EngineHost.Reset();
		EngineHost.playerPrefsPath = null;
		EngineHost.onLabel = labels.Add;
		// FrontEndScene.Build returning false means it did not build that scene; only then is the
		// name passed to level, and with level null such a scene is just recorded.
		EngineHost.sceneBuilder = scene => { loads.Add(scene); if (!FrontEndScene.Build(scene) && level != null) level(scene); };
		FrontEndScene.BuildFirstScene();
		// Allows up to 60 frames for the start scene to load and draw the version; a false result
		// fails the test here.
		Assert.True(EngineHost.RunUntil(() => labels.Contains(Version), 60));
	}

	/// <summary>
	/// Returns the first object of type T the engine finds, cast to T.
	/// </summary>
	static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	static void Tap(Rect guiRect)
	{
		// Taps the rect's centre: a rect at x 100, y 40, width 200, height 60 is tapped at (200,
		// 70).
		Program.Tap(guiRect.center.x, guiRect.center.y);
	}

	public void Dispose()
	{
		EngineHost.sceneBuilder = null;
		EngineHost.onLabel = null;
		// Tests that buy the package rely on this to leave it unpaid for whatever runs next.
		DlcStore.SetPaidForTest("Chapter2", false);
	}

	[Fact]
	public void RedirectScreenLoadsTheStartScreenWhoseMainMenuShowsItsVersion()
	{
		Boot(null);
		// BuildFirstScene does not pass through the scene builder, so the only recorded load is
		// the start screen.
		Assert.Equal(new[] { FrontEndScene.StartScreen }, loads);
		Assert.Equal(FrontEnd.SUBMENU.MAIN, FrontEnd.activeMenu);
		Assert.True(Find<MainMenu>().gameObject.active);
		Assert.Contains(StringTable.GetString("MAIN.COPYRIGHT"), labels);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void CampaignListIgnoresALockedMissionKeepsAnUnpaidPackageAPlaceholderAndLoadsC02M01ByNameOnceBought()
	{
		Boot(null);
		Tap(Find<MainMenu>()._rectCampaign);
		MissionBriefingScreen list = Find<MissionBriefingScreen>();
		// Row i of the campaign list lies below the scroll view's top and one chapter heading,
		// each row buttonSize.y high and screen-wide; with y 100, heading 40 and buttons 50, row 2
		// spans y 240 to 290.
		Func<int, Rect> row = i => new Rect(0, list.scrollViewRect.y + list.chapterHeadingSize.y + list.buttonSize.y * i, Screen.width, list.buttonSize.y);
		// One frame so the list draws its rows and their labels are recorded.
		EngineHost.RunFrame();
		Assert.Contains(StringTable.GetString("LEVEL.NAME.COMING_SOON_Chapter2"), labels);

		Tap(row(1));	// the unpaid package's placeholder
		// Twenty frames for the level select to open.
		EngineHost.RunFrames(20);
		Assert.True(FrontEnd.levelSelectShowing);
		Tap(list.backButtonRect);
		// The back tap closes the level select at once, without running any frame.
		Assert.False(FrontEnd.levelSelectShowing);

		DlcStore.SetPaidForTest("Chapter2", true);	// chapter two is now listed, C02M02 locked until C02M01 is done
		Tap(Find<MainMenu>()._rectCampaign);
		EngineHost.RunFrame();
		Assert.Contains(StringTable.GetString("LEVEL.NAME.LOCKED"), labels);
		// Row 2 is the locked C02M02: the level select stays up and no confirmation box appears.
		Tap(row(2));
		EngineHost.RunFrames(20);
		Assert.True(FrontEnd.levelSelectShowing);
		Assert.False(list._confirmationBoxBackground.gameObject.active);

		Tap(row(1));	// C02M01, open with the tutorial's
		// Up to 30 frames for the level to load under its file name.
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "C02M01", 30));
		Assert.Equal(new[] { FrontEndScene.StartScreen, "C02M01" }, loads);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void WinningT01GoesOnToC02M01OnlyWithChapterTwoBought()
	{
		// Runs the same flow unpaid, then paid, clearing loads and labels so each pass counts from
		// its own boot.
		foreach (bool paid in new[] { false, true })
		{
			DlcStore.SetPaidForTest("Chapter2", paid);
			loads.Clear();
			labels.Clear();
			// Any scene that is not a front-end scene, T01 here, becomes a 6 by 4 level with one
			// local knight; only a running map is needed.
			Boot(scene => { TestLevel level = new TestLevel(6, 4, "", false); level.AddSquad(level.local, "Knight", 1, 1, 4); level.Activate(); });
			LevelManager.GetInstance().LoadLevel("T01");
			Assert.True(EngineHost.RunUntil(() => MapModeManager.GetInstance() != null && MapModeManager.GetInstance().isRunning, 60));
			new Event(EVENT_TYPES.MISSION_ACCOMPLISHED, this, new Hashtable()).Send();
			// Loads are the start screen, T01 and then whatever follows the win; 300 frames are
			// allowed for that.
			Assert.True(EngineHost.RunUntil(() => loads.Count == 3, 10 * 30));
			// Unpaid, the win returns to the start screen; paid, it goes on to C02M01.
			Assert.Equal(paid ? "C02M01" : FrontEndScene.StartScreen, loads[2]);
		}
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void OptionsSliderAndToggleAreKeptInPlayerPrefsAndTheMusicSliderSetsMusic()
	{
		Boot(null);
		// A fresh temporary file, pointed to only after Boot, which sets the path to null.
		string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		EngineHost.playerPrefsPath = prefs;
		GameOptions options = GameOptions.GetInstance();
		// Starting values are kept so the end of the test can restore the shared options object.
		float music = options.musicVolume, sfx = options.sfxVolume;
		bool replay = options.showEnemyInstigatedCombat;
		Tap(Find<MainMenu>()._rectOptions);
		Assert.Equal(FrontEnd.SUBMENU.OPTION, FrontEnd.activeMenu);
		GameOptionsMenu menu = Find<GameOptionsMenu>();

		Rect slider = menu._rectMusicVolume;	// a quarter along the track
		// Drags from 5 pixels inside the slider's right end to a quarter of the way between the
		// min and max positions, stored as fractions of screen width; with min 0.4 and max 0.8 the
		// drop lands at 0.5 of the width, giving a volume near 0.25.
		Program.Drag(slider.xMax - 5, slider.center.y, Screen.width * (menu._minMusicPosition + (menu._maxMusicPosition - menu._minMusicPosition) / 4), slider.center.y);
		Assert.InRange(options.musicVolume, 0.24f, 0.26f);
		// The music slider leaves the sfx volume untouched.
		Assert.Equal(sfx, options.sfxVolume);
		Tap(menu._rectReplay);
		Assert.Equal(!replay, options.showEnemyInstigatedCombat);
		Assert.Equal(!replay, menu._selectionReplay.gameObject.active);
		Assert.Empty(EngineHost.exceptions);

		// A reset host pointed at the same file reads back what was written, so the values must
		// have reached the file, not just memory.
		EngineHost.Reset();
		EngineHost.playerPrefsPath = prefs;
		Hashtable saved = new Hashtable();
		// The Options string holds comma-separated key=value pairs, each split at '=' into key and
		// value.
		foreach (string pair in PlayerPrefs.GetString("Options").Split(',')) saved[pair.Split('=')[0]] = pair.Split('=')[1];
		// Parsed with the invariant culture so the decimal point is read the same on every
		// machine.
		Assert.InRange(float.Parse((string)saved["music"], System.Globalization.CultureInfo.InvariantCulture), 0.24f, 0.26f);
		Assert.Equal((!replay).ToString(), saved["showEnemyInstigatedCombat"]);
		// The host is unpointed before the file is deleted, and the options are then put back for
		// later tests.
		EngineHost.playerPrefsPath = null;
		File.Delete(prefs);
		options.musicVolume = music;
		options.showEnemyInstigatedCombat = replay;
	}

	[Fact]
	public void UpsaleAfterC01M08OpensTheStoreLeavesThePackageUnpaidAndContinuesToTheStartScreen()
	{
		Boot(scene =>
		{
			TestLevel level = new TestLevel(6, 4, "", false);
			level.AddSquad(level.local, "Knight", 1, 1, 4);
			level.AddSquad(level.ai, "Skeleton", 4, 2, 4);
			level.Activate();
		});
		LevelManager.GetInstance().LoadLevel("C01M08");
		Assert.True(EngineHost.RunUntil(() => MapModeManager.GetInstance() != null && MapModeManager.GetInstance().isRunning, 60));
		new Event(EVENT_TYPES.MISSION_ACCOMPLISHED, this, new Hashtable()).Send();
		// Up to 150 frames for the upsale screen to follow the mission's end.
		Assert.True(EngineHost.RunUntil(() => Find<Upsale>() != null, 5 * 30));
		Upsale upsale = Find<Upsale>();
		// One frame so the upsale lays out its buttons before they are tapped.
		EngineHost.RunFrame();

		Tap(upsale._rectBuy);
		// Buying opens exactly one store URL naming the package, and ownership stays false.
		Assert.Contains("chapter2", Assert.Single(EngineHost.openedURLs));
		Assert.False(Platform.GetInstance().OwnsDLC("Chapter2"));
		// Cleared so the wait below sees the version drawn anew by the reloaded start screen.
		labels.Clear();
		Tap(upsale._rectContinue);
		Assert.True(EngineHost.RunUntil(() => labels.Contains(Version), 60));
		Assert.Equal(new[] { FrontEndScene.StartScreen, "C01M08", FrontEndScene.StartScreen }, loads);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void MessageBoxOkRunsItsCallbackAndASecondBoxIsRefusedWhileOneShows()
	{
		Boot(null);
		int oks = 0;
		// This call comes while the first box shows, so it is refused: its text is never drawn and
		// its callback never runs.
		FrontEnd.ShowMessageBox("First", () => oks++);
		FrontEnd.ShowMessageBox("Second", () => oks += 10);
		EngineHost.RunFrame();
		Assert.Contains("First", labels);
		Assert.DoesNotContain("Second", labels);

		Tap(Find<SimpleMessageBox>().confirmationButtonRect);
		Assert.Equal(1, oks);
		Assert.False(FrontEnd.messageBoxShowing);
		FrontEnd.ShowMessageBox("Third");
		EngineHost.RunFrame();
		Assert.Contains("Third", labels);

		// An OK whose callback shows a follow-up message in the same box leaves that one up.
		SimpleMessageBox box = Find<SimpleMessageBox>();
		Tap(box.confirmationButtonRect);
		// This OK callback re-initialises the same box with new text and a new callback, so the
		// box stays up after that tap.
		FrontEnd.ShowMessageBox("Fourth", () => box.InitUI("Follow-up", () => oks += 100));
		EngineHost.RunFrame();
		Tap(box.confirmationButtonRect);
		Assert.True(FrontEnd.messageBoxShowing);
		Assert.Contains("Follow-up", labels);
		Tap(box.confirmationButtonRect);
		// 1 from the first box plus 100 from the follow-up; the refused box's 10 never counted.
		Assert.Equal(101, oks);
		Assert.False(FrontEnd.messageBoxShowing);
		Assert.Empty(EngineHost.exceptions);
	}
}
