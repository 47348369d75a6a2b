using System.Collections;
using UnityEngine;

/// <summary>
/// Per-platform settings and services, built once from Constants.platform on a GameObject that
/// survives level loads. Screen layouts are made for one reference resolution per platform
/// (screenWidth x screenHeight) and scaled to the real Screen by RelativeScreenRect/Pos.
/// </summary>
public class Platform : MonoBehaviour
{
	public enum PLATFORM
	{
		IPHONE,
		IPAD,
		ANDROID,
		WEBPLAYER,
		APPUP,
	}

	private const string FLURRY_API_KEY = "YOUR_FLURRY_API_KEY";

	private static Platform _instance;

	public PLATFORM platform;
	/// <summary>
	/// Suffix of the "Start Screen - ..." scene; platforms without their own scene use the iPhone
	/// one, as RedirectScreen does.
	/// </summary>
	public string platformName;

	public float screenWidth;
	public float screenHeight;
	/// <summary>
	/// Size of this platform's sprite art against the iPhone art (tokens are 40 px there, 60 px in
	/// the other atlases).
	/// </summary>
	public float spriteScale;
	/// <summary>
	/// Resources subfolder holding the art of this platform's quality.
	/// </summary>
	public string qualitySubfolder;

	public JetpadSession jetpadSession;
	public FlurryLog flurry;

	public bool useOpenFeint;
	public bool padScrollViews;
	public bool useTouchScroll;
	public bool showClock;
	public bool useUnityLoadingScreen;
	public bool useMobileKeyboard;

	public static Platform GetInstance()
	{
		if (_instance == null)
		{
			GameObject go = new GameObject("Platform");
			DontDestroyOnLoad(go);
			_instance = (Platform)go.AddComponent(typeof(Platform));
		}
		return _instance;
	}

	void Awake()
	{
		platform = Constants.platform;

		bool touch = false;
		switch (platform)
		{
			case PLATFORM.IPHONE:
				platformName = "iPhone";
				SetLayout(480f, 320f, 1.0f, "SD");
				jetpadSession = new JetpadSession_iOS();
				useOpenFeint = true;
				touch = true;
				break;
			case PLATFORM.IPAD:
				platformName = "iPad";
				SetLayout(1024f, 768f, 1.5f, "HD");
				jetpadSession = new JetpadSession_iOS();
				useOpenFeint = true;
				touch = true;
				break;
			case PLATFORM.ANDROID:
				platformName = "iPhone";
				SetLayout(1024f, 768f, 1.5f, "HD");
				jetpadSession = new JetpadSession_Android();
				useOpenFeint = true;
				touch = true;
				break;
			case PLATFORM.WEBPLAYER:
				platformName = "iPhone";
				SetLayout(1024f, 768f, 1.5f, "HD");
				jetpadSession = new JetpadSession_Android();
				useOpenFeint = true;
				break;
			case PLATFORM.APPUP:
				platformName = "AppUp";
				SetLayout(1024f, 768f, 1.5f, "HD");
				jetpadSession = new JetpadSession();
				break;
		}

		// The online session shows incoming notifications with this prefab.
		JetpadSession_Android onlineSession = jetpadSession as JetpadSession_Android;
		if (onlineSession != null)
		{
			onlineSession.notificationPrefab = LoadResource("User Interface/MultiplayerNotification") as GameObject;
		}

		flurry = new FlurryLog(platform == PLATFORM.ANDROID ? new FlurryFacade() : null);

		padScrollViews = touch;
		useTouchScroll = touch;
		showClock = touch;
		useMobileKeyboard = touch;
		// The native loading screen exists only on other builds, so every platform here uses
		// Unity's.
		useUnityLoadingScreen = true;
	}

	private void SetLayout(float width, float height, float scale, string subfolder)
	{
		screenWidth = width;
		screenHeight = height;
		spriteScale = scale;
		qualitySubfolder = subfolder;
	}

	/// <summary>
	/// The session has no frame loop of its own; it runs its queued requests and heartbeat here.
	/// </summary>
	void Update()
	{
		if (jetpadSession != null)
		{
			jetpadSession.Update();
		}
	}

	/// <summary>
	/// A rect of the reference layout in the real Screen's pixels.
	/// </summary>
	public Rect RelativeScreenRect(Rect layoutRect)
	{
		float scaleX = Screen.width / screenWidth;
		float scaleY = Screen.height / screenHeight;
		return new Rect(layoutRect.x * scaleX, layoutRect.y * scaleY, layoutRect.width * scaleX, layoutRect.height * scaleY);
	}

	/// <summary>
	/// A point or size of the reference layout in the real Screen's pixels.
	/// </summary>
	public Vector2 RelativeScreenPos(Vector2 layoutPos)
	{
		return new Vector2(layoutPos.x * Screen.width / screenWidth, layoutPos.y * Screen.height / screenHeight);
	}

	/// <summary>
	/// Loads path from this platform's quality subfolder of Resources.
	/// </summary>
	public Object LoadResource(string path)
	{
		return Resources.Load(qualitySubfolder + "/" + path);
	}

	/// <summary>
	/// The lite build keeps content back until the first chapter is bought.
	/// </summary>
	public bool ShouldRestrictContent()
	{
		return Constants.LITE_VERSION && !OwnsDLC("Chapter1");
	}

	/// <summary>
	/// The base game (no package) is always owned; a package is owned once the store says it was
	/// paid for.
	/// </summary>
	public bool OwnsDLC(string package)
	{
		if (string.IsNullOrEmpty(package))
		{
			return true;
		}
		return DlcStore.IsPaid(package);
	}

	/// <summary>
	/// Analytics as the game calls it; forwards to FlurryFacade where the platform has it and
	/// drops the calls elsewhere.
	/// </summary>
	public class FlurryLog
	{
		private FlurryFacade _facade;

		public FlurryLog(FlurryFacade facade)
		{
			_facade = facade;
		}

		public void StartSession()
		{
			if (_facade != null)
			{
				_facade.OnStartSession(FLURRY_API_KEY);
			}
		}

		public void LogEventWithParameters(string eventName, Hashtable parameters)
		{
			if (_facade != null)
			{
				_facade.OnEvent(eventName, parameters);
			}
		}
	}
}

// JetpadSession_iOS names this namespace in a using directive and uses nothing from it.
namespace Bridaro.Utility
{
}
