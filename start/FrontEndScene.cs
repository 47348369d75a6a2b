// The scenes of the Android build that the start and the tests build: the first scene (RedirectScreen)
// and "Start Screen - iPhone" (the front end) with the inspector data the code reads, its prefabs and
// blank placeholders for the art it loads. Rects are in the 1024x768 layout of Platform's Android
// settings, y from the top.
using UnityEngine;

/// <summary>
/// Builds the Android scenes in code. BuildFirstScene sets the screen size, registers every
/// resource and creates the redirect object. Build is handed each scene that gets loaded and, for
/// the front end, creates inactive objects, fills in their fields and then activates them in a
/// fixed order.
/// </summary>
public static class FrontEndScene
{
	public const string StartScreen = "Start Screen - iPhone";
	/// <summary>
	/// Every rect in this file assumes this size, and the centred ones are placed around x 512: a
	/// 300-wide button at x 362 spans 362 to 662, so its middle is 362 + 150 = 512.
	/// </summary>
	public const int ScreenWidth = 1024, ScreenHeight = 768;
	/// <summary>
	/// Prefix for resource paths; joined with "MainMenuRects" it gives "HD/User
	/// Interface/MainMenuRects".
	/// </summary>
	const string UI = "HD/User Interface/";

	public static void BuildFirstScene()
	{
		// Set first, so that anything reading Screen.width or Screen.height from here on sees
		// 1024x768.
		EngineHost.SetScreenSize(ScreenWidth, ScreenHeight);
		RegisterResources();	// a build's resources are there from its start
		// The only object of the first scene, and the only one created active right away.
		new GameObject("RedirectScreen").AddComponent<RedirectScreen>();
	}

	// Builds the scene if it is the front end; false for any other scene.
	public static bool Build(string scene)
	{
		// Program.BuildScene ignores this result, so loading any other scene only prints the load
		// and adds nothing.
		if (scene != StartScreen) return false;

		GameObject levels = Obj("LevelManager", null);
		Obj("LoadingScreenCamera", levels.transform).AddComponent<Camera>();
		// The level lists are filled while the manager's object is still inactive, so they are in
		// place when it wakes.
		SetLevels(levels.AddComponent<LevelManager>());

		// This one InputManager is given to each menu below that has an _inputManager field.
		InputManager input = Obj("InputManager", null).AddComponent<InputManager>();
		FontManager fonts = Obj("FontManager", null).AddComponent<FontManager>();
		fonts._platformSkin = new GUISkin();
		UIAudioPackage audio = Obj("UIAudioPackage", null).AddComponent<UIAudioPackage>();
		audio.startupSoundFile = "startup.wav";
		audio.buttonPressFile = "button_press.wav";
		audio.inviteSentFile = "invite_sent.wav";

		MainMenu main = Obj("MainMenu", null).AddComponent<MainMenu>();
		main._inputManager = input;
		main._creditsText = new TextAsset("Credits");
		main._background = Tex("Background", main);
		main._pendingGamesOverlay = Tex("PendingGames", main);
		main._confirmationBoxReview = Tex("ReviewBox", main);
		// These package names match the dlcPackage that SetLevels gives chapters two and three,
		// "Chapter2" and "Chapter3".
		main._upgrades = new MainMenu.Upgrade[] { Upgrade("Chapter2", main), Upgrade("Chapter3", main) };

		MissionBriefingScreen missions = Obj("MissionBriefingScreen", null).AddComponent<MissionBriefingScreen>();
		missions._inputManager = input;
		missions.chapterHeadingSize = new Vector2(600, 50);
		missions.buttonSize = new Vector2(600, 120);
		missions.backButtonRect = new Rect(20, 20, 160, 60);
		missions.scrollViewRect = new Rect(212, 100, 600, 668);
		missions.levelImageRect = new Rect(10, 10, 100, 100);
		missions.levelImageShadowRect = new Rect(12, 12, 100, 100);
		missions.levelTitleRect = new Rect(120, 10, 470, 40);
		missions.levelDescriptionRect = new Rect(120, 50, 470, 60);
		// The chained assignment gives all three fields the same 1x1 texture object.
		missions.chapterHeadingTexture = missions.itemBackgroundTexture = missions.missionCompleted = new Texture2D(1, 1);
		missions.buttonTextureEnabled = missions.buttonTextureDisabled = new Texture2D(1, 1);
		missions._confirmationBoxBackground = Tex("ConfirmationBox", missions);
		missions._confirmationCheckpointButton = Tex("CheckpointButton", missions);

		GameOptionsMenu options = Obj("GameOptionsMenu", null).AddComponent<GameOptionsMenu>();
		options._inputManager = input;
		options._rectMainMenu = new Rect(20, 20, 160, 60);
		options._rectMusicVolume = new Rect(307, 250, 410, 60);
		options._rectSFXVolume = new Rect(307, 350, 410, 60);
		options._minMusicPosition = options._minSFXPosition = 0.3f;
		options._maxMusicPosition = options._maxSFXPosition = 0.7f;
		options._rectReplay = new Rect(312, 450, 400, 60);
		options._rectSpell = new Rect(312, 530, 400, 60);
		options._rectResetCampaign = new Rect(312, 610, 400, 60);
		options._rectConfirmationText = new Rect(262, 300, 500, 120);
		options._rectConfirmationOK = new Rect(362, 450, 140, 60);
		options._rectConfirmationCancel = new Rect(522, 450, 140, 60);
		// A key into StringTable; if the table lacks it, the key itself is shown.
		options._confirmationStringID = "OPTIONS.RESET_CAMPAIGN";
		options._backgroundGUI = Tex("Background", options);
		options._musicThumb = Tex("MusicThumb", options);
		options._sfxThumb = Tex("SFXThumb", options);
		options._confirmationBox = Tex("ConfirmationBox", options);
		options._selectionFBMsgChapter = Tex("FBMsgChapter", options);
		options._selectionFBMsgChallenge = Tex("FBMsgChallenge", options);
		options._selectionFBMsgMultiplayerResult = Tex("FBMsgMultiplayerResult", options);
		options._selectionFBMsgDLC = Tex("FBMsgDLC", options);
		options._selectionReplay = Tex("Replay", options);
		options._selectionSpell = Tex("Spell", options);

		// The front end takes this box as a component, while the menus below are passed as
		// GameObjects.
		SimpleMessageBox box = Obj("SimpleMessageBox", null).AddComponent<SimpleMessageBox>();
		box._inputManager = input;
		box.confirmationTextRect = new Rect(262, 250, 500, 150);
		box.confirmationButtonRect = new Rect(437, 450, 150, 60);

		DebugMenu debug = Obj("DebugMenu", null).AddComponent<DebugMenu>();
		debug._buttonSize = new Vector2(300, 60);
		debug._pixelGap = 10;

		MultiplayerMenu multiplayer = Obj("MultiplayerMenu", null).AddComponent<MultiplayerMenu>();
		multiplayer._inputManager = input;
		multiplayer._backgroundGUI = Tex("Background", multiplayer);
		multiplayer._createGameButtonEnabled = Tex("CreateGameEnabled", multiplayer);
		multiplayer._backButtonRect = new Rect(20, 20, 160, 60);
		multiplayer._createGameButtonRect = new Rect(362, 250, 300, 80);
		multiplayer._continueGameButtonRect = new Rect(362, 350, 300, 80);
		multiplayer._openfeintRect = new Rect(904, 680, 100, 60);
		multiplayer._createAGameTextField = new Rect(312, 200, 400, 60);
		multiplayer._pickAFriendButtonRect = new Rect(312, 300, 400, 60);
		multiplayer._pickAScenarioButtonRect = new Rect(312, 400, 400, 60);
		multiplayer._createAGameCreateButtonRect = new Rect(362, 520, 300, 80);
		// Made a child of the multiplayer menu; the activation loop skips it, so it stays
		// inactive.
		FriendsPicker friends = Obj("FriendsPicker", multiplayer.transform).AddComponent<FriendsPicker>();
		friends._inputManager = input;
		friends.backButtonRect = new Rect(20, 20, 160, 60);
		friends.scrollViewRect = new Rect(212, 200, 600, 568);
		friends.searchFieldRect = new Rect(212, 100, 480, 60);
		friends.searchButtonRect = new Rect(702, 100, 110, 60);
		friends.buttonSize = new Vector2(600, 80);
		friends.nameRect = new Rect(10, 5, 580, 35);
		friends.emailRect = new Rect(10, 40, 580, 35);
		friends.itemBackgroundTexture = friends.searchFieldTexture = friends.searchButtonTexture = new Texture2D(1, 1);
		multiplayer._friendsPicker = friends;
		MultiplayerGameSelect games = Obj("MultiplayerGameSelect", multiplayer.transform).AddComponent<MultiplayerGameSelect>();
		games._inputManager = input;
		games.backButtonRect = new Rect(20, 20, 160, 60);
		games.editButtonRect = new Rect(844, 20, 160, 60);
		games.scrollViewRect = new Rect(212, 100, 600, 668);
		games.buttonSize = new Vector2(600, 120);
		games.chapterHeadingSize = new Vector2(600, 50);
		games.levelImageRect = new Rect(10, 10, 100, 100);
		games.levelImageShadowRect = new Rect(12, 12, 100, 100);
		games.titleRect = new Rect(120, 10, 400, 40);
		games.descRect = new Rect(120, 50, 400, 60);
		games.deleteButtonRect = new Rect(530, 35, 60, 50);
		games.itemBackgroundTexture = games.chapterHeadingTexture = games.deleteGameTexture = new Texture2D(1, 1);
		games.editButtonOffTexture = games.editButtonOnTexture = new Texture2D(1, 1);
		multiplayer._gameSelect = games;

		FrontEnd frontEnd = Obj("FrontEnd", null).AddComponent<FrontEnd>();
		// The sign-in screen has nothing to set, so its component is added at once; it is
		// activated with the others below.
		frontEnd.authScreen = Obj("AuthScreen", null);
		frontEnd.authScreen.AddComponent<AuthScreen>();
		frontEnd.mainMenu = main.gameObject;
		frontEnd.missionSelect = missions.gameObject;
		frontEnd.optionsMenu = options.gameObject;
		frontEnd.debugMenu = debug.gameObject;
		frontEnd.multiplayerMenu = multiplayer.gameObject;
		frontEnd.messageBox = box;

		// Scene order: the level manager's camera (found at its Awake) and the manager first, the
		// front end last; the friends picker and game list stay inactive.
		levels.transform.Find("LoadingScreenCamera").gameObject.active = true;
		// Activated before the menus, which come in the order of this array.
		levels.active = true;
		foreach (GameObject go in new GameObject[] { input.gameObject, audio.gameObject, fonts.gameObject, frontEnd.authScreen, main.gameObject, missions.gameObject, options.gameObject, box.gameObject, debug.gameObject, multiplayer.gameObject })
		{
			// foreach over a Transform visits only direct children. A child's GUITexture is
			// therefore active before the parent menu is switched on, while the friends picker and
			// game list are skipped.
			foreach (Transform t in go.transform) if (t != friends.transform && t != games.transform) t.gameObject.active = true;
			go.active = true;
		}
		// Activated after every object it refers to.
		frontEnd.gameObject.active = true;
		return true;
	}

	// The level lists: the tutorial and chapter one in chapter 0, chapters two and three (each a
	// package of its own) in chapters 1 and 2, and the multiplayer maps.
	static void SetLevels(LevelManager levels)
	{
		// Chapters get the keys "CHAPTER.1" to "CHAPTER.3" and the loading screens
		// "LoadingScreen_Ch1" to "LoadingScreen_Ch3", which RegisterResources also registers as
		// blanks.
		levels._chapters = new LevelManager.Chapter[3];
		for (int c = 0; c < 3; c++)
		{
			levels._chapters[c] = new LevelManager.Chapter("CHAPTER." + (c + 1));
			levels._chapters[c].loadingScreen = "LoadingScreen_Ch" + (c + 1);
		}
		// Twenty-five slots: T01 and then eight missions for each of three chapters.
		levels._campaignLevels = new LevelManager.LevelInfo[25];
		levels._campaignLevels[0] = Level("T01", 0, string.Empty);
		// Slot i + 1 gets chapter i / 8 and mission i % 8 + 1. For i = 0 that is C01M01 in chapter
		// 0 with no package; i = 8 gives C02M01 in chapter 1 with "Chapter2"; i = 23 gives C03M08
		// in chapter 2 with "Chapter3".
		for (int i = 0; i < 24; i++)
			levels._campaignLevels[i + 1] = Level(string.Format("C{0:00}M{1:00}", i / 8 + 1, i % 8 + 1), i / 8, i < 8 ? string.Empty : "Chapter" + (i / 8 + 1));
		// The Amazon list goes from T01 to chapter two, so C02M01 opens without C01M08 (still a package).
		levels._campaignLevels[9].alwaysUnlocked = true;
		// Skirmish and demo lists are empty arrays, not null.
		levels._skirmishLevels = new LevelManager.LevelInfo[0];
		levels._multiplayerLevels = new LevelManager.LevelInfo[4];
		for (int i = 0; i < 4; i++) levels._multiplayerLevels[i] = Level("MP0" + (i + 1), 0, string.Empty);
		// Only MP04, the last of the four maps, is marked hidden when locked.
		levels._multiplayerLevels[3].isHiddenWhenLocked = true;
		levels._demoLevels = new string[0];
	}

	/// <summary>
	/// Fills in a level's other fields from its file name: "C01M03" gets the thumbnail "C01M03.png"
	/// and the keys "LEVEL.NAME.C01M03" and "LEVEL.DESCRIPTION.C01M03".
	/// </summary>
	static LevelManager.LevelInfo Level(string filename, int chapter, string package)
	{
		LevelManager.LevelInfo level = new LevelManager.LevelInfo();
		level.filename = filename;
		level.chapter = chapter;
		level.thumbnailImage = filename + ".png";
		level.stringTableKey = "LEVEL.NAME." + filename;
		level.stringTableDescriptionKey = "LEVEL.DESCRIPTION." + filename;
		level.dlcPackage = package;
		return level;
	}

	/// <summary>
	/// Registers the prefabs that carry inspector values, blank textures for the art, fonts and
	/// audio clips under their load paths. BuildFirstScene calls it once, before the first scene
	/// object is created.
	/// </summary>
	static void RegisterResources()
	{
		GameObject rects = EngineHost.NewPrefab("MainMenuRects");
		MainMenuRects r = rects.AddComponent<MainMenuRects>();
		r._rectVersion = new Rect(20, 720, 300, 30);
		r._rectCopyright = new Rect(340, 720, 664, 30);
		// The full and lite versions of each main menu button share one rect object value.
		r._rectCampaign = r._rectCampaignLite = new Rect(362, 250, 300, 80);
		r._rectDemo = r._rectDemoLite = new Rect(362, 350, 300, 80);
		r._rectMultiplayer = r._rectMultiplayerLite = new Rect(362, 450, 300, 80);
		r._rectOptions = r._rectOptionsLite = new Rect(362, 550, 300, 80);
		r._rectSandbox = new Rect(20, 100, 200, 60);
		r._rectCreditsBackButton = new Rect(20, 20, 160, 60);
		r._rectCreditsText = new Rect(212, 100, 600, 560);
		r._rectPendingGames = new Rect(640, 460, 40, 40);
		r._rectQuit = new Rect(904, 20, 100, 60);
		r._rectOpenFeint = r._rectOpenFeintLite = new Rect(904, 640, 100, 60);
		EngineHost.RegisterResource(UI + "MainMenuRects", rects);

		GameObject briefing = EngineHost.NewPrefab("MissionBriefingScreenRects");
		MissionBriefingScreenRects b = briefing.AddComponent<MissionBriefingScreenRects>();
		b._rectConfirmationTitle = new Rect(212, 150, 600, 60);
		b._rectConfirmationContinue = new Rect(362, 250, 300, 70);
		b._rectConfirmationCheckpoint = new Rect(362, 340, 300, 70);
		b._rectConfirmationRestart = new Rect(362, 430, 300, 70);
		b._rectConfirmationCancel = new Rect(362, 520, 300, 70);
		EngineHost.RegisterResource(UI + "MissionBriefingScreenRects", briefing);

		GameObject note = EngineHost.NewPrefab("MultiplayerNotification");
		MultiplayerNotification n = note.AddComponent<MultiplayerNotification>();
		// The notification starts at y = -80, a full height above the screen, and its display rect
		// puts it at the top edge.
		n.startRect = new Rect(262, -80, 500, 80);
		n.displayRect = new Rect(262, 0, 500, 80);
		n.backgroundTexture = new Texture2D(1, 1);
		EngineHost.RegisterResource(UI + "MultiplayerNotification", note);

		GameObject upsale = EngineHost.NewPrefab("ChapterTwoUpsale");
		Upsale u = upsale.AddComponent<Upsale>();
		u._rectBuy = new Rect(262, 500, 240, 80);
		u._rectContinue = new Rect(522, 500, 240, 80);
		// The camera is a child of the upsale prefab, and the upsale keeps a reference to it.
		GameObject camera = EngineHost.NewPrefab("Camera");
		camera.transform.parent = upsale.transform;
		u._loadingScreenCamera = camera.AddComponent<Camera>();
		// Registered under "HD/" directly rather than the user interface folder.
		EngineHost.RegisterResource("HD/ChapterTwoUpsale", upsale);

		foreach (string t in new string[] { "Main_Menu", "Main_Menu_Lite", "Main_Menu_Chapter_One", "Main_Menu_Chapter_Two", "Main_Menu_Chapter_Three", "Credits", "Options", "Multiplayer", "Create_Multiplayer" })
			Blank(UI + "FrontEnd/Front_End_" + t);
		for (int i = 1; i <= 3; i++) Blank(UI + "LoadingScreen_Ch" + i);
		// Frames spinner0 to spinner11.
		for (int i = 0; i < 12; i++) Blank(UI + "spinner/spinner" + i);
		foreach (string t in new string[] { "Front_End_Mission_Small_Shadow", "Front_End_Game_Picture_Drop_Shadow", "Front_End_Mission_Buy_Now", "T01", "MP01", "MP02", "MP03", "MP04" })
			Blank(UI + "Level Icons/" + t);
		// Uses the same C{0:00}M{1:00} formula as SetLevels, so each campaign level has an icon
		// under its file name; T01 and the multiplayer maps are covered by the list above.
		for (int i = 0; i < 24; i++) Blank(UI + string.Format("Level Icons/C{0:00}M{1:00}", i / 8 + 1, i % 8 + 1));
		foreach (string f in new string[] { "Heading", "HeadingSmall", "HeadingTiny", "TextNormal", "TextNormalSmall", "TextNormalTiny", "TextBold", "TextBoldSmall" })
			EngineHost.RegisterResource("HD/Fonts/" + f, new Font(f));
		foreach (string c in new string[] { "startup", "button_press", "invite_sent" })
			EngineHost.RegisterResource("Audio/" + c, new AudioClip(c, 0.5f));
	}

	static void Blank(string path)
	{
		Texture2D tex = new Texture2D(1, 1);
		// The texture is named after the last path segment: ".../spinner/spinner3" gives
		// "spinner3".
		tex.name = path.Substring(path.LastIndexOf('/') + 1);
		EngineHost.RegisterResource(path, tex);
	}

	// An inactive object, so that its components wake only once the inspector fields are set.
	static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		// A null parent leaves the object at the scene root.
		go.transform.parent = parent;
		return go;
	}

	static GUITexture Tex(string name, Component owner)
	{
		// The GUITexture sits on a child of owner, so the activation loop in Build switches it on
		// before owner's own object.
		return Obj(name, owner.transform).AddComponent<GUITexture>();
	}

	static MainMenu.Upgrade Upgrade(string package, MainMenu main)
	{
		MainMenu.Upgrade upgrade = new MainMenu.Upgrade();
		upgrade.dlcIdentifier = package;
		// Stores the GameObject of the checkmark, not the GUITexture itself.
		upgrade.checkmarkTexture = Tex(package + "Checkmark", main).gameObject;
		return upgrade;
	}
}
