using System.Collections;
using UnityEngine;
using Xunit;

public class StartupTests
{
	[Fact]
	public void AppUpLicenceCheckIsRefusedAndTheAppQuits()
	{
		EngineHost.Reset();
		GameObject intro = new GameObject("Intro");
		GUIText text = intro.AddComponent<GUIText>();
		intro.AddComponent<baKno>().thetext = text;
		intro.AddComponent<Intro>().IntelObject = text;

		EngineHost.RunFrame();
		Assert.Equal("Loading...", text.text);
		// The licence check answers within ten frames, and the error text then replaces the
		// loading text.
		Assert.True(EngineHost.RunUntil(() => text.text != "Loading...", 10));
		Assert.Equal("Error: Application is not authorized to run.", text.text);
		Assert.False(EngineHost.quitRequested);
		// The quit request comes after the error is shown, not with it, and within 150 frames.
		Assert.True(EngineHost.RunUntil(() => EngineHost.quitRequested, 5 * 30));
		Assert.NotEqual("Start Screen - AppUp", Application.loadedLevelName);
	}

	[Fact]
	public void FlurryEventReachesTheAnalyticsPluginWithKeysAndValuesPaired()
	{
		com.unity3d.Plugin.FlurryFacade.events.Clear();
		var flurry = new FlurryFacade();
		var data = new Hashtable { { "level", "2" }, { "result", "won" } };

		flurry.OnEvent("LevelFinished", data);

		var recorded = com.unity3d.Plugin.FlurryFacade.events[0];
		Assert.Equal("LevelFinished", recorded.Key);
		Assert.Equal("2", recorded.Value["level"]);
		Assert.Equal("won", recorded.Value["result"]);
		// Event values must be strings; an integer value makes OnEvent throw.
		Assert.Throws<System.InvalidCastException>(() => flurry.OnEvent("Bad", new Hashtable { { "count", 3 } }));
	}
}
