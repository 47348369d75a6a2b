using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using SignInPlugin = com.unity3d.Plugin.OpenFeintFacade;

// Two players through the game-server stand-in and the front end's menus. Each device is
// one engine world with its own PlayerPrefs, booted from the start's first scene; devices run one at
// a time and each is left idle (they share the one Java HTTP plug-in). The multiplayer map MP01 is
// the tests' level with two players: Bob's knights and Ann's skeletons.
public class MultiplayerTests : IDisposable
{
	readonly GameServer server = new GameServer();
	readonly string annsPrefs = TempFile(), bobsPrefs = TempFile();
	readonly List<string> labels = new List<string>(), loads = new List<string>();
	TestLevel level;
	Squad knight;

	public MultiplayerTests()
	{
		server.Start(LoopbackServer.FreePort());
		JetpadSession_Android._webserviceBaseUrl = server.url;
	}

	public void Dispose()
	{
		server.Stop();
		SignInPlugin.Reset();
		EngineHost.sceneBuilder = null;
		EngineHost.onLabel = null;
		EngineHost.playerPrefsPath = null;
		File.Delete(annsPrefs);
		File.Delete(bobsPrefs);
	}

	static string TempFile()
	{
		return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	static JetpadSession_Android Session()
	{
		return (JetpadSession_Android)Platform.GetInstance().jetpadSession;
	}

	static void Tap(Rect guiRect)
	{
		Program.Tap(guiRect.center.x, guiRect.center.y);
	}

	// Frames until the condition holds, in real time as the server's replies come (at most 10 s).
	static bool Until(Func<bool> condition)
	{
		var clock = Stopwatch.StartNew();
		while (!condition() && clock.ElapsedMilliseconds < 10000)
		{
			EngineHost.RunFrame();
			Thread.Sleep(1);
		}
		return condition();
	}

	// No request of the session queued or in flight.
	static bool Idle(JetpadSession_Android session)
	{
		foreach (string list in new string[] { "_pendingRequests", "_activeRequests" })
			if (((IList)typeof(JetpadSession_Android).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(session)).Count > 0) return false;
		return true;
	}

	// A device: a new engine world with the device's PlayerPrefs and its user signed in to the
	// sign-in plug-in, from the first scene to the main menu, which signs the user in to the server.
	void Boot(string prefs, string id, string name, string friendId, string friendName)
	{
		EngineHost.Reset();
		EngineHost.playerPrefsPath = prefs;
		SignInPlugin.Reset();
		SignInPlugin.LogIn(id, name);
		SignInPlugin.AddFriend(friendId, friendName);
		labels.Clear();
		loads.Clear();
		level = null;
		EngineHost.onLabel = labels.Add;
		EngineHost.sceneBuilder = scene => { loads.Add(scene); if (!FrontEndScene.Build(scene)) BuildMap(); };
		FrontEndScene.BuildFirstScene();
		Assert.True(Until(() => Find<MainMenu>() != null && Session().IsLoggedIn && Idle(Session())));
	}

	// The scene of a multiplayer map, as the level manager loads it by the game's map-name.
	void BuildMap()
	{
		level = new TestLevel(8, 6, "", false, true);
		knight = level.AddSquad(level.local, "Knight", 1, 1, 4);
		level.AddSquad(level.ai, "Skeleton", 6, 4, 4);
		level.Activate();
	}

	// The multiplayer menu, from the main menu's Multiplayer.
	static MultiplayerMenu Multiplayer()
	{
		if (FrontEnd.activeMenu != FrontEnd.SUBMENU.MULTIPLAYER) Tap(Find<MainMenu>()._rectMultiplayer);
		return Find<MultiplayerMenu>();
	}

	// Ann's device: Multiplayer, Create, Bob from her friends, the first map, the name, Create.
	void CreateGame(string name)
	{
		MultiplayerMenu menu = Multiplayer();
		Tap(menu._createGameButtonRect);
		Tap(menu._pickAFriendButtonRect);
		FriendsPicker friends = menu._friendsPicker;
		Tap(new Rect(friends.scrollViewRect.x, friends.scrollViewRect.y, friends.buttonSize.x, friends.buttonSize.y));
		Tap(menu._pickAScenarioButtonRect);
		MissionBriefingScreen maps = Find<MissionBriefingScreen>();
		EngineHost.RunFrame();
		Tap(new Rect(maps.scrollViewRect.x, maps.scrollViewRect.y + maps.chapterHeadingSize.y, maps.buttonSize.x, maps.buttonSize.y));
		Tap(menu._createAGameTextField);	// the on-screen keyboard
		EngineHost.TypeText(name);
		EngineHost.RunFrame();
		Tap(menu._createAGameCreateButtonRect);
	}

	// The device's game list: Multiplayer, Continue.
	MultiplayerGameSelect OpenGameList()
	{
		MultiplayerMenu menu = Multiplayer();
		Tap(menu._continueGameButtonRect);
		EngineHost.RunFrame();
		return menu._gameSelect;
	}

	// Taps the first game of the list.
	static void TapFirstGame(MultiplayerGameSelect games)
	{
		Tap(new Rect(games.scrollViewRect.x, games.scrollViewRect.y + games._scrollAreaPadding / 2 + games.chapterHeadingSize.y, games.buttonSize.x, games.buttonSize.y));
	}

	[Fact]
	public void GameCreatedThroughTheMenusIsInTheInvitedPlayersListAndADeviceSigningWithAStaleSecretIsRefused()
	{
		Boot(annsPrefs, "101", "Ann", "102", "Bob");
		MultiplayerMenu menu = Multiplayer();
		Tap(menu._createGameButtonRect);
		Tap(menu._createAGameCreateButtonRect);		// no friend picked yet
		Assert.Contains("You must select a friend before continuing.", labels);
		Tap(Find<SimpleMessageBox>().confirmationButtonRect);
		Tap(menu._backButtonRect);

		CreateGame("Ann vs Bob");
		Assert.True(Until(() => Session().MultiplayerGames.Count == 1 && Idle(Session())));

		// Ann signs in on another device: this one now signs with a stale secret and is refused.
		var other = new JetpadSession_Android();
		other.InitializeSessionWithGameId("YOUR_GAME_ID");
		other.Login("Ann", null, null, false, "101");
		var clock = Stopwatch.StartNew();
		while (!(other.IsLoggedIn && Idle(other)) && clock.ElapsedMilliseconds < 10000) { other.Update(); Thread.Sleep(1); }
		CreateGame("Rematch");
		Assert.True(Until(() => labels.Contains("Network error - unable to create your multiplayer game!") && Idle(Session())));
		Assert.Empty(EngineHost.exceptions);

		Boot(bobsPrefs, "102", "Bob", "101", "Ann");
		OpenGameList();
		Hashtable game = (Hashtable)Assert.Single(Session().MultiplayerGames);
		Assert.Equal("Ann vs Bob", game["name"]);
		Assert.Equal("pending", game["state"]);
		Assert.Equal("MP01", ((Hashtable)game["metadata"])["map-name"]);
		Assert.Contains("Challenges Received", labels);
		Assert.Contains("Bob (you) vs ann", labels);
		Assert.True(Until(() => labels.Contains("You have been challenged to \"Ann vs Bob\".")));
		Assert.Contains("You have 1 pending game invites.", labels);
		Assert.Empty(EngineHost.exceptions);
	}

	// Ann's device: the challenge to Bob made through the menus, on the map MP01.
	void AnnCreatesTheGame()
	{
		Boot(annsPrefs, "101", "Ann", "102", "Bob");
		CreateGame("Ann vs Bob");
		Assert.True(Until(() => Session().MultiplayerGames.Count == 1 && Idle(Session())));
	}

	// Bob's device: the challenge opened from his list loads the map by its map-name.
	void BobOpensTheChallenge()
	{
		Boot(bobsPrefs, "102", "Bob", "101", "Ann");
		TapFirstGame(OpenGameList());
		Assert.True(Until(() => level != null && level.manager.isRunning));
	}

	// Ann's device: the game is her turn in her list; opening it fetches the last turn, then loads the map.
	void AnnOpensHerTurn()
	{
		Boot(annsPrefs, "101", "Ann", "102", "Bob");
		Assert.True(Until(() => labels.Contains("There are 1 game(s) awaiting your turn.")));
		MultiplayerGameSelect games = OpenGameList();
		Assert.Contains("Your Turn", labels);
		TapFirstGame(games);
		Assert.True(Until(() => level != null && level.manager.state != MapModeManager.STATE.STARTING));
	}

	[Fact]
	public void TurnSubmittedByOnePlayerIsReplayedOnTheOthersDeviceWhichThenHasTheTurn()
	{
		AnnCreatesTheGame();

		BobOpensTheChallenge();
		Assert.Equal(new[] { FrontEndScene.StartScreen, "MP01" }, loads);
		Assert.Same(level.local, level.manager.localPlayerFaction);
		level.Tap(knight.cellPosition);
		level.Tap(level.Cell(3, 1));
		level.Tap(LevelContent.Tap(level.contextButton));	// Move
		Assert.True(Until(() => knight.cellPosition == level.Cell(3, 1)));
		EngineHost.RunFrames(2);
		level.Tap(LevelContent.Tap(level.contextButton));	// Hold Position
		EngineHost.RunFrames(2);
		level.Tap(LevelContent.Tap(level.contextButton));	// End Turn
		Assert.True(Until(() => loads.Count == 3 && Idle(Session())));
		Hashtable game = (Hashtable)Assert.Single(Session().MultiplayerGames);
		Assert.Equal("in-progress", game["state"]);
		Assert.Equal(1.0, game["whos_turn"]);
		Assert.Empty(EngineHost.exceptions);

		// Ann's turn: opening it fetches Bob's turn, which plays back his move before she moves.
		AnnOpensHerTurn();
		Assert.Equal(MapModeManager.STATE.REPLAYING, level.manager.state);
		Assert.Contains("<N>TurnReplay</N><P0>0`Knight;(1.0, 1.0);(3.0, 1.0);", PlayerPrefs.GetString(LevelManager.MultiplayerBaseSaveName()));
		Assert.Same(level.Cell(1, 1), knight.cellPosition);
		Assert.True(Until(() => level.manager.state == MapModeManager.STATE.RUNNING));
		Assert.Same(level.Cell(3, 1), knight.cellPosition);
		Assert.Same(level.ai, level.manager.activeFaction);
		Assert.Same(level.ai, level.manager.localPlayerFaction);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void PlayerForfeitingFromThePauseMenuEndsTheGameWhichTheOpponentsListShowsAsForfeit()
	{
		AnnCreatesTheGame();
		BobOpensTheChallenge();
		level.Tap(LevelContent.Tap(level.contextButton));	// End Turn, his knight unmoved
		level.Tap(LevelContent.ConfirmationOK());
		Assert.True(Until(() => loads.Count == 3 && Idle(Session())));

		AnnOpensHerTurn();
		Assert.True(Until(() => level.manager.isRunning));
		level.TapSprite("PauseButton");
		level.Tap(LevelContent.PauseMenuRow(1, 3));	// Forfeit
		level.Tap(LevelContent.ConfirmationOK());
		Assert.True(Until(() => loads.Count == 3 && Idle(Session())));
		Assert.Empty(Session().MultiplayerGames);
		Assert.False(PlayerPrefs.HasKey(LevelManager.MultiplayerBaseSaveName()));
		Assert.False(PlayerPrefs.HasKey(LevelManager.MultiplayerInProgressSaveName()));
		Assert.Empty(EngineHost.exceptions);

		Boot(bobsPrefs, "102", "Bob", "101", "Ann");
		Assert.True(Until(() => labels.Contains("\"Ann vs Bob\" is over: forfeit.")));
		MultiplayerGameSelect games = OpenGameList();
		Hashtable game = (Hashtable)Assert.Single(Session().MultiplayerGames);
		Assert.Equal("forfeit", game["state"]);
		TapFirstGame(games);
		Assert.Contains("Your opponent has forfeited. You win!", labels);
		Assert.True(Until(() => Session().MultiplayerGames.Count == 0 && Idle(Session())));
		Assert.Empty(EngineHost.exceptions);
	}
}
