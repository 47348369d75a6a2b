// Plain stand-in for the online game's web service that JetpadSession_Android posts to. On
// 127.0.0.1 it serves SetGame, Heartbeat, Notifications, Friends, MultiplayerGames,
// CreateMultiplayerGame, MultiplayerTurn, SubmitTurn, SubmitGameOver and MarkGameAsRead, keeping
// users, games and notifications in memory. Every call but SetGame must be signed with the secret
// SetGame gave its uid. A program (`dotnet run --project stubs/GameServer -- PORT`), or started by a
// test: `new GameServer().Start(port)`, its base URL in `url`, then Stop().
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

public class GameServer
{
	class User
	{
		public string secret, firstName, lastName;	// secret: null until SetGame
		public bool hasGameListUpdate, hasNewNotifications;
		public readonly List<string> notifications = new List<string>();
	}

	class Game
	{
		public int id, whos_turn, last_turn;
		public string name, player_one_uid, player_two_uid, state = "pending", metadata, lastTurnState;
		public readonly List<string> readBy = new List<string>();	// players who no longer list it
	}

	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	readonly Dictionary<string, User> users = new Dictionary<string, User>();
	readonly List<Game> games = new List<Game>();
	int lastTurnId;
	HttpListener listener;
	public string url;	// the game's base URL: no trailing slash
	public Action<string> log;

	public static void Main(string[] args)
	{
		var server = new GameServer { log = Console.WriteLine };
		server.Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
		Console.WriteLine("game server on " + server.url);
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start(int port)
	{
		url = "http://127.0.0.1:" + port;
		listener = new HttpListener();
		listener.Prefixes.Add(url + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	// one request at a time, as the game sends them
	void Serve()
	{
		try
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				Dictionary<string, string> fields = Parse(context.Request.ContentType, body);
				string[] path = context.Request.Url.Segments;
				string method = path[path.Length - 1].Trim('/');
				string reply = Answer(method, fields);
				if (log != null) log(method + " " + Field(fields, "uid") + " -> " + reply);
				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}
		catch (HttpListenerException) { }
		catch (ObjectDisposedException) { }
	}

	// The device's multipart body (the game leaves out the closing boundary) or the editor's urlencoded form.
	static Dictionary<string, string> Parse(string contentType, string body)
	{
		var fields = new Dictionary<string, string>();
		int b = contentType == null ? -1 : contentType.IndexOf("boundary=");
		if (b < 0)
		{
			foreach (string pair in body.Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0) fields[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return fields;
		}
		string boundary = "--" + contentType.Substring(b + 9).Split(';')[0].Trim('"', ' ');
		foreach (string part in body.Split(boundary))
		{
			int blank = part.IndexOf("\r\n\r\n");
			int name = part.IndexOf("name=\"") + 6;
			if (blank < 0 || name < 6 || name > blank) continue;
			string value = part.Substring(blank + 4);
			if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
			fields[part.Substring(name, part.IndexOf('"', name) - name)] = value;
		}
		return fields;
	}

	static string Field(Dictionary<string, string> fields, string key)
	{
		string value;
		return fields.TryGetValue(key, out value) ? value : string.Empty;
	}

	// As the game signs: every field but the signature, keys sorted, "key=value" run together, then the secret.
	static string Sign(Dictionary<string, string> fields, string secret)
	{
		var keys = new List<string>(fields.Keys);
		keys.Remove("signature");
		keys.Sort();
		var text = new StringBuilder();
		foreach (string key in keys) text.Append(key + "=" + fields[key]);
		text.Append(secret);
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text.ToString()))).ToLower();
	}

	static string Json(object value) { return JsonSerializer.Serialize(value, jsonOptions); }

	// The game finds a failure by this exact text.
	static string Fail(string description) { return "{\"request_did_fail\": \"True\", \"description\": " + Json(description) + "}"; }

	User GetUser(string uid)
	{
		User user;
		if (!users.TryGetValue(uid, out user)) users[uid] = user = new User();
		return user;
	}

	void Notify(string uid, string message)
	{
		User user = GetUser(uid);
		user.notifications.Add(message);
		user.hasNewNotifications = user.hasGameListUpdate = true;
	}

	string Answer(string method, Dictionary<string, string> f)
	{
		string uid = Field(f, "uid").ToLower();
		User user = GetUser(uid);
		if (method == "SetGame")
		{
			// a new secret on each sign-in: a session signed in before signs wrongly from now on
			user.secret = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLower();
			user.firstName = Field(f, "firstName");
			user.lastName = Field(f, "lastName");
			return Json(new { user_info = new { uid = uid, secret = user.secret } });
		}
		if (user.secret == null || Field(f, "signature") != Sign(f, user.secret))
			return Fail("The request's signature is wrong or missing.");

		switch (method)
		{
			case "Heartbeat":
				string flags = Json(new { user_info = new { hasGameListUpdate = user.hasGameListUpdate ? 1 : 0, hasNewNotifications = user.hasNewNotifications ? 1 : 0 } });
				user.hasGameListUpdate = user.hasNewNotifications = false;
				return flags;
			case "Notifications":
				var messages = new List<object>();
				foreach (string message in user.notifications) messages.Add(new { message = message });
				user.notifications.Clear();
				user.hasNewNotifications = false;
				return Json(messages);
			case "Friends":
				var friends = new List<object>();
				foreach (KeyValuePair<string, User> other in users)
					if (other.Key != uid && other.Value.secret != null)
						friends.Add(new { uid = other.Key, name = other.Key, first_name = other.Value.firstName, last_name = other.Value.lastName });
				return Json(friends);
			case "MultiplayerGames":
				var list = new List<object>();
				foreach (Game g in games)
					if ((g.player_one_uid == uid || g.player_two_uid == uid) && !g.readBy.Contains(uid))
						list.Add(new { g.id, g.name, g.player_one_uid, g.player_two_uid, g.whos_turn, g.state, g.metadata, g.last_turn });
				user.hasGameListUpdate = false;
				return Json(list);
			case "CreateMultiplayerGame":
				// the invited player is player one and moves first
				if (Field(f, "opponent") == string.Empty) return Fail("No opponent was given.");
				var created = new Game { id = games.Count + 1, name = Field(f, "name"), player_one_uid = Field(f, "opponent").ToLower(), player_two_uid = uid, metadata = Field(f, "metadata") };
				games.Add(created);
				Notify(created.player_one_uid, "You have been challenged to \"" + created.name + "\".");
				return Json(new { created.id });
		}

		// the other calls name one of the user's games
		Game game = games.Find(g => g.id.ToString() == Field(f, "multiplayerGameId") && (g.player_one_uid == uid || g.player_two_uid == uid));
		if (game == null) return Fail("No such game.");
		string opponent = game.player_one_uid == uid ? game.player_two_uid : game.player_one_uid;
		switch (method)
		{
			case "MultiplayerTurn":
				if (game.last_turn == 0 || Field(f, "multiplayerTurnId") != game.last_turn.ToString()) return Fail("No such turn.");
				return Json(new { game = game.id, state = game.lastTurnState });
			case "SubmitTurn":
				if (game.whos_turn != (game.player_one_uid == uid ? 0 : 1)) return Fail("It is not your turn.");
				game.last_turn = ++lastTurnId;
				game.lastTurnState = Field(f, "state");
				game.whos_turn = 1 - game.whos_turn;
				game.state = "in-progress";
				Notify(opponent, "It is your turn in \"" + game.name + "\".");
				return Json(new { game = game.id, turn = game.last_turn });
			case "SubmitGameOver":
				game.state = Field(f, "canceled") == "True" ? "canceled" : Field(f, "forfeit") == "True" ? "forfeit" : "complete";
				game.readBy.Add(uid);
				Notify(opponent, "\"" + game.name + "\" is over: " + game.state + ".");
				return Json(new { game = game.id, game.state });
			case "MarkGameAsRead":
				game.readBy.Add(uid);
				return Json(new { game = game.id });
		}
		return Fail("Unknown call " + method + ".");
	}
}
