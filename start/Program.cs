// The host: creates what a build's first scene holds, runs the frame loop and prints what the
// screen shows (GUI label text and GUIText as they change), each level load, URLs opened, logged
// errors and Quit. With standard input redirected (Android) it runs one command a line, with frames
// between: "tap X Y" and "drag X1 Y1 X2 Y2" at screen pixels (y from the top, as the GUI rects),
// "wait N" frames, "type TEXT" into the open keyboard or the focused text field; the end of the
// input stops it. Options after the build: "--server URL" points the online session at a game server,
// "--user ID:NAME" signs a user in to the sign-in stand-in and each "--friend ID:NAME" gives them a friend.
using System;
using UnityEngine;

public static class Program
{
	const int MaxFrames = 30 * 60;
	static int _urlsShown, _labelFrame;
	static bool _realTime;	// the start paces its frames; the tests run them at once
	static string _label;

	public static int Main(string[] args)
	{
		string build = args.Length > 0 ? args[0] : "AppUp";
		EngineHost.onGUIText = (guiText, text) => Console.WriteLine("[{0}] {1}", guiText.name, text);
		EngineHost.onLabel = Label;
		EngineHost.log = line => { if (line.StartsWith("Error") || line.StartsWith("Exception")) Console.WriteLine(line); };
		EngineHost.sceneBuilder = BuildScene;
		for (int i = 1; i + 1 < args.Length; i += 2)
		{
			string[] who = args[i + 1].Split(new char[] { ':' }, 2);
			if (args[i] == "--server") JetpadSession_Android._webserviceBaseUrl = args[i + 1].TrimEnd('/');
			else if (args[i] == "--user" && who.Length == 2) com.unity3d.Plugin.OpenFeintFacade.LogIn(who[0], who[1]);
			else if (args[i] == "--friend" && who.Length == 2) com.unity3d.Plugin.OpenFeintFacade.AddFriend(who[0], who[1]);
			else { Console.WriteLine("unknown option: {0} {1} (--server URL, --user ID:NAME, --friend ID:NAME)", args[i], args[i + 1]); return 2; }
		}
		if (!BuildFirstScene(build))
		{
			Console.WriteLine("unknown build: {0} (known: AppUp, Android)", build);
			return 2;
		}
		bool commands = build != "AppUp" && Console.IsInputRedirected;	// the licence check takes no input
		if (commands)
		{
			_realTime = true;
			string line;
			while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null) Run(line.Trim());
		}
		else Frames(MaxFrames);
		Console.WriteLine(EngineHost.quitRequested ? "Quit" : commands ? "end of input" : "stopped after " + MaxFrames + " frames");
		return 0;
	}

	static bool BuildFirstScene(string build)
	{
		switch (build)
		{
			case "AppUp":
				// The AppUp build's first scene: the licence check.
				GameObject intro = new GameObject("Intro");
				GUIText text = intro.AddComponent<GUIText>();
				intro.AddComponent<baKno>().thetext = text;
				intro.AddComponent<Intro>().IntelObject = text;
				intro.AddComponent<Appstore>().IntelObject = text;
				return true;
			case "Android":
				FrontEndScene.BuildFirstScene();
				return true;
		}
		return false;
	}

	// A label drawn twice in a frame (a drop shadow under the text) is printed once.
	static void Label(string text)
	{
		if (text == _label && Time.frameCount == _labelFrame) return;
		_label = text;
		_labelFrame = Time.frameCount;
		Console.WriteLine("label: {0}", text);
	}

	static void BuildScene(string scene)
	{
		Console.WriteLine("LoadLevel: {0}", scene);
		FrontEndScene.Build(scene);
	}

	static void Run(string command)
	{
		string[] w = command.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		float[] n = new float[w.Length - 1];
		for (int i = 1; i < w.Length; i++) float.TryParse(w[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out n[i - 1]);
		if (w[0] == "tap" && n.Length == 2) Tap(n[0], n[1]);
		else if (w[0] == "drag" && n.Length == 4) Drag(n[0], n[1], n[2], n[3]);
		else if (w[0] == "wait" && n.Length == 1) Frames((int)n[0]);
		else if (w[0] == "type" && w.Length > 1) { EngineHost.TypeText(command.Substring(5).Trim()); Frames(1); }
		else Console.WriteLine("unknown command: {0} (tap X Y, drag X1 Y1 X2 Y2, wait N, type TEXT)", command);
	}

	// Screen pixels, y from the top: a press and release a frame apart; a drag over ten frames.
	public static void Tap(float x, float y)
	{
		Press(x, y, true);
		Press(x, y, false);
	}

	public static void Drag(float x1, float y1, float x2, float y2)
	{
		Press(x1, y1, true);
		for (int i = 1; i <= 10; i++) Move(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f);
		Press(x2, y2, false);
	}

	// The mouse (a touch on the device) at a screen pixel given from the top, for one frame.
	static void Move(float x, float y)
	{
		EngineHost.mousePosition = new Vector3(x, Screen.height - y, 0f);
		Frames(1);
	}

	static void Press(float x, float y, bool down)
	{
		EngineHost.SetMouseButton(0, down);
		Move(x, y);
	}

	// At the frame rate in real time, as the device runs, so that replies from a server arrive between frames.
	static void Frames(int n)
	{
		for (int i = 0; i < n && !EngineHost.quitRequested; i++)
		{
			if (_realTime) System.Threading.Thread.Sleep((int)(EngineHost.frameTime * 1000));
			EngineHost.RunFrame();
			for (; _urlsShown < EngineHost.openedURLs.Count; _urlsShown++) Console.WriteLine("OpenURL: {0}", EngineHost.openedURLs[_urlsShown]);
		}
	}
}
