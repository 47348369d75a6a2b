// The host: creates what a build's first scene holds, runs the frame loop and prints what the
// screen shows (GUIText as it changes), each level load, and Quit.
using System;
using UnityEngine;

public static class Program
{
	const int MaxFrames = 30 * 60;

	public static int Main(string[] args)
	{
		string build = args.Length > 0 ? args[0] : "AppUp";
		EngineHost.onGUIText = (guiText, text) => Console.WriteLine("[{0}] {1}", guiText.name, text);
		EngineHost.sceneBuilder = BuildScene;
		if (!BuildFirstScene(build))
		{
			Console.WriteLine("unknown build: {0} (known: AppUp)", build);
			return 2;
		}
		for (int frame = 0; frame < MaxFrames && !EngineHost.quitRequested; frame++)
			EngineHost.RunFrame();
		Console.WriteLine(EngineHost.quitRequested ? "Quit" : "stopped after " + MaxFrames + " frames");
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
		}
		return false;
	}

	static void BuildScene(string scene)
	{
		Console.WriteLine("LoadLevel: {0}", scene);
	}
}
