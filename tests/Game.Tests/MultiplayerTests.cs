using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;
using SignInPlugin = com.unity3d.Plugin.OpenFeintFacade;

// Two players through the game-server stand-in, each device a JetpadSession_Android run one at a
// time (they share the one Java HTTP plug-in).
public class MultiplayerTests
{
	readonly List<string> banners = new List<string>();

	// Runs the session and the frame loop until the condition holds, noting each banner shown.
	bool Run(JetpadSession session, Func<bool> condition)
	{
		var clock = Stopwatch.StartNew();
		while (!condition() && clock.ElapsedMilliseconds < 10000)
		{
			session.Update();
			EngineHost.RunFrame();
			foreach (MultiplayerNotification banner in GameObject.FindObjectsOfType(typeof(MultiplayerNotification)))
				if (!banners.Contains(banner.message))
					banners.Add(banner.message);
			Thread.Sleep(1);
		}
		return condition();
	}

	// A new device whose user signs in through its sign-in plug-in, as the main menu starts it.
	JetpadSession_Android SignIn(string id, string name, string friendId, string friendName)
	{
		SignInPlugin.Reset();
		SignInPlugin.LogIn(id, name);
		SignInPlugin.AddFriend(friendId, friendName);
		var session = new JetpadSession_Android();
		session.notificationPrefab = EngineHost.NewPrefab("MultiplayerNotification");
		session.notificationPrefab.AddComponent<MultiplayerNotification>();
		int lists = 0;
		session.MultiplayerGameListUpdated += (sender, data) => lists++;
		session.InitializeSessionWithGameId("YOUR_GAME_ID");
		session.BeginAndroidOpenFeintLogin(null);
		Assert.True(Run(session, () => session.IsLoggedIn));
		// queued behind the sign-in's own requests, so its reply leaves the device idle
		session.RefreshMultiplayerGameList();
		Assert.True(Run(session, () => lists == 2 && session.Friends.Count == 1));
		return session;
	}

	[Fact]
	public void ChallengeReachesTheInvitedPlayersListAndBannerAndAStaleSignatureIsRefused()
	{
		EngineHost.Reset();
		EngineHost.isEditor = false;
		new GameObject("Fonts").AddComponent<FontManager>();
		var server = new GameServer();
		server.Start(LoopbackServer.FreePort());
		JetpadSession_Android._webserviceBaseUrl = server.url;
		try
		{
			// Signing in again elsewhere gets a new secret: the first device now signs wrongly.
			JetpadSession_Android oldDevice = SignIn("101", "Ann", "102", "Bob");
			JetpadSession_Android ann = SignIn("101", "Ann", "102", "Bob");
			Friend bob = ann.Friends[0];
			Hashtable metadata = new Hashtable { { "map-name", "TestLevel" }, { "player1-name", bob.FullName }, { "player2-name", ann.CurrentUsername } };
			string refused = null;
			bool created = false;
			oldDevice.MultiplayerGameWasCreated = (sender, data) => created = true;
			oldDevice.CreateMultiplayerGame("Old device", bob.ID, metadata, 5, (request, data) => refused = (string)data);
			Assert.True(Run(oldDevice, () => refused != null));
			Assert.False(created);
			Assert.Contains("signature", refused);

			// as the multiplayer menu creates it: the friend picked by id
			ann.MultiplayerGameWasCreated = (sender, data) => created = true;
			ann.CreateMultiplayerGame("Ann vs Bob", bob.ID, metadata, 5, (request, data) => refused = (string)data);
			Assert.True(Run(ann, () => created && ann.MultiplayerGames.Count == 1));

			JetpadSession_Android bobsDevice = SignIn("102", "Bob", "101", "Ann");
			Assert.True(Run(bobsDevice, () => banners.Count == 2));
			Hashtable game = (Hashtable)Assert.Single(bobsDevice.MultiplayerGames);
			Assert.Equal("Ann vs Bob", game["name"]);
			Assert.Equal("pending", game["state"]);
			Assert.Equal(bobsDevice.CurrentUserId, game["player_one_uid"]);	// his to open: player one, turn 0
			Assert.Equal(0.0, game["whos_turn"]);
			Assert.Equal("101", game["player_two_uid"]);
			Assert.Equal("TestLevel", ((Hashtable)game["metadata"])["map-name"]);
			Assert.Equal(new[] { "You have 1 pending game invites.", "You have been challenged to \"Ann vs Bob\"." }, banners);
			Assert.Empty(EngineHost.exceptions);
		}
		finally
		{
			server.Stop();
			SignInPlugin.Reset();
		}
	}
}
