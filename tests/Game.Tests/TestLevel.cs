using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A small level built the way a scene holds one: an event manager, the map camera, a Map from a
/// terrain string, the local "Knights" and AI "Decay" factions with their squads as children (in a
/// two-player level "Decay" is the second player's, with the turn replay of a multiplayer map), POIs,
/// the level's audio, pause menu and confirmation box, and the map-mode object (MapModeManager with
/// its sprite manager, forests, input, hero select UI and ModeRefs, which loads the story manager
/// and the combat mode). Objects are made inactive, set up as the inspector would, then activated.
/// </summary>
public class TestLevel
{
	public MapModeManager manager;
	public Map map;
	public Faction local, ai;
	public StoryManager story;
	public MapAudioMode audio;
	public readonly List<EVENT_TYPES> events = new List<EVENT_TYPES>();
	public readonly Rect contextButton = new Rect(824, 0, 200, 80);	// screen pixels, y from the top

	readonly List<GameObject> _scene = new List<GameObject>();
	readonly GameObject _mapMode;

	public TestLevel(int width, int height, string terrain) : this(width, height, terrain, true)
	{
	}

	// freshEngine false: the level as a scene load builds it, beside what was kept across the load.
	public TestLevel(int width, int height, string terrain, bool freshEngine, bool twoPlayers = false)
	{
		if (freshEngine) ResetEngine();
		else LevelContent.RegisterResources();	// a build holds the level's resources from its start

		Obj("Event Manager", null).AddComponent<EventManager>();
		GameObject eye = Obj("Main Camera", null);
		eye.tag = "MainCamera";
		Camera cam = eye.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 2.5f;
		eye.transform.position = new Vector3(-(width - 1) / 2f, 10f, -(height - 1) / 2f);
		eye.transform.rotation = Quaternion.Euler(90f, 180f, 0f);	// looking down, turned round
		eye.AddComponent<MapModeCamera>();

		map = Obj("Map", null).AddComponent<Map>();
		map.width = width;
		map.height = height;
		map.terrain = terrain;

		local = AddFaction("Knights", eFactionType.PLAYER, Constants.FACTIONS.HIGHBORN, typeof(LocalFactionController));
		if (twoPlayers)
		{
			ai = AddFaction("Decay", eFactionType.PLAYER, Constants.FACTIONS.DECAY, typeof(LocalFactionController));
			Obj("Turn Replay", null).AddComponent<TurnReplay>();
		}
		else ai = AddFaction("Decay", eFactionType.AI, Constants.FACTIONS.DECAY, typeof(AIFactionController));

		GameObject sounds = (GameObject)Object.Instantiate(LevelContent.AudioPrefab());
		_scene.Add(sounds);
		audio = sounds.GetComponent<MapAudioMode>();

		_mapMode = Obj("Map Mode", null);
		Texture2D atlas = new Texture2D(2048, 2048);
		Material material = new Material("Sprite");
		material.mainTexture = atlas;
		_mapMode.AddComponent<SpriteManager>().material = material;
		SpriteManagerProxy sprites = _mapMode.AddComponent<SpriteManagerProxy>();
		_mapMode.AddComponent<ForestManager>();
		_mapMode.AddComponent<OnScreenConsole>();
		_mapMode.AddComponent<SpellDictionary>()._idols = new IdolInfo[0];
		_mapMode.AddComponent<FontManager>()._platformSkin = new GUISkin();
		InputManager input = _mapMode.AddComponent<InputManager>();
		_mapMode.AddComponent<MapInputProxy>()._inputManager = input;
		manager = _mapMode.AddComponent<MapModeManager>();
		manager.factions = new Faction[] { local, ai };
		_mapMode.AddComponent<ModeRefs>().mapMode = _mapMode;
		LevelContent.AddMenus(Obj("Pause Menu", null), Obj("Confirmation Box", null), sprites, input);

		GameObject rects = EngineHost.NewPrefab("HeroSelectContextUIRects");
		HeroSelectContextUIRects layout = rects.AddComponent<HeroSelectContextUIRects>();
		layout._contextButtonScreenPosition = contextButton;
		layout._leftInformationScreenRect = new Rect(0, 600, 300, 120);
		layout._leftInformationBGScreenRect = new Rect(0, 590, 320, 140);
		layout._specialAbilityIconSize = LevelContent.specialAbilityIcon;
		EngineHost.RegisterResource("HD/User Interface/HeroSelectContextUIRects", rects);
		HeroSelectContextUI ui = _mapMode.AddComponent<HeroSelectContextUI>();
		ui._mapModeManager = manager;
		ui._inputManager = input;
		ui._spriteManager = sprites;
		ui._popupInfoBoxPrefab = EngineHost.NewPrefab("Info Box");
		ui._popupInfoBoxPrefab.AddComponent<InfoBriefingBox>();
		ui._leftInformationBG = new StretchBGSprite { spriteName = "TEXT_BOX" };
		ui._rightInformationBG = new StretchBGSprite { spriteName = "TEXT_BOX" };
		ui._contextButtonDarkBG = new StretchBGSprite { spriteName = "BUTTON_CONTEXT_DEEMPHASIZED" };
		ui._contextButtonNormalBG = new StretchBGSprite { spriteName = "BUTTON_CONTEXT_NORMAL" };
		ui._contextButtonHighlightedBG = new StretchBGSprite { spriteName = "BUTTON_CONTEXT_HIGHLIGHT" };
		ui._infoIconSpriteName = "BUTTON_HELP";
		ui._previousUnitSpriteName = "BUTTON_UNIT_PREVIOUS";
		ui._nextUnitSpriteName = "BUTTON_UNIT_NEXT";
		ui._normalFrameSpriteName = "PORTRAIT_RING_UNIT";
		ui._heroFrameSpriteName = "PORTRAIT_RING_HERO";
		ui._portraitBGSpriteName = "PORTRAIT_BACKGROUND";
		ui._opponentBannerSpriteName = "BANNER";
		ui._spellDisabledOverlaySpriteName = "CARD_COOLDOWN_OVERLAY";
		MapRotaryActions rotary = _mapMode.AddComponent<MapRotaryActions>();
		rotary.heroSelectContextUI = ui;
		rotary.endTurnStringID = "CONFIRMATION.TITLE.END_TURN";
	}

	// A fresh engine world with the level's resources.
	public static void ResetEngine()
	{
		EngineHost.Reset();
		EngineHost.SetScreenSize(1024, 768);
		EngineHost.playerPrefsPath = null;
		EngineHost.onLabel = null;
		EngineHost.sceneBuilder = null;
		GameStateManager.ClearInstance();
		LevelContent.RegisterResources();
	}

	// An inactive object, so that its components wake only once the inspector fields are set.
	GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		go.transform.parent = parent;
		_scene.Add(go);
		return go;
	}

	Faction AddFaction(string name, eFactionType type, Constants.FACTIONS side, System.Type controller)
	{
		GameObject go = Obj(name, null);
		go.AddComponent(controller);
		Faction faction = go.AddComponent<Faction>();
		faction.type = type;
		faction.faction = side;
		faction.displayName = name;
		faction.alliedFactions = new Faction[0];
		return faction;
	}

	Vector3 World(int x, int y)
	{
		return new Vector3(-x * map.cellSize, 0f, -y * map.cellSize);
	}

	// A squad of the faction (or none) on cell (x, y): moves over empty cells and its side's squads
	// and POIs, attacks enemies, captures POIs, heals hurt friends if its damage is negative. Its
	// properties and its combat squad are prefabs of its own.
	public Squad AddSquad(Faction faction, string name, int x, int y, int movementPoints)
	{
		GameObject go = Obj(name, faction != null ? faction.transform : Obj("Neutral", null).transform);
		go.transform.position = World(x, y);
		SquadProperties props = LevelContent.SquadPropertiesPrefab(name);
		props.squadType = faction == local ? Constants.UNIT_TYPES.KNIGHTS : Constants.UNIT_TYPES.SKELETONS;
		props.movementPoints = movementPoints;
		props.minAttackRange = 1;
		props.maxAttackRange = 1;
		props.minDamage = 2;
		props.maxDamage = 4;
		props.maxHealth = 20;
		props.physicalDefense = props.magicalDefense = 1f;
		TargettingInfo targets = go.AddComponent<TargettingInfo>();
		targets.targets = new TargettingInfo.Target[]
		{
			Rule(TargettingInfo.TARGET_TYPE.EMPTY_CELL, TargettingInfo.ACTION_TYPE.MOVE, true, true),
			Rule(TargettingInfo.TARGET_TYPE.CONTROLLED_POI, TargettingInfo.ACTION_TYPE.MOVE, true, true),
			Rule(TargettingInfo.TARGET_TYPE.FRIENDLY_SQUAD, TargettingInfo.ACTION_TYPE.HEAL, true, false),
			Rule(TargettingInfo.TARGET_TYPE.FRIENDLY_SQUAD, TargettingInfo.ACTION_TYPE.MOVE, false, true),
			Rule(TargettingInfo.TARGET_TYPE.ENEMY_SQUAD, TargettingInfo.ACTION_TYPE.ATTACK, true, false),
			Rule(TargettingInfo.TARGET_TYPE.UNCONTROLLED_POI, TargettingInfo.ACTION_TYPE.CAPTURE, true, false),
		};
		if (faction != ai || ai.type == eFactionType.PLAYER) go.AddComponent<LocalHeroController>();
		else
		{
			AIHeroController brain = go.AddComponent<AIHeroController>();
			brain.defaultGoals = new AIHeroController.Goal[0];
			brain.distractions = new AIDistraction[0];
		}
		Squad squad = go.AddComponent<Squad>();
		squad.faction = faction;
		squad.squadProperties = props;
		squad.combatSquadPrefab = LevelContent.CombatSquadPrefab(name);
		squad.targettingInfo = targets;
		squad.normalTokenSpriteName = "TOKEN_KNIGHT_NORMAL";
		squad.selectedTokenSpriteName = "TOKEN_KNIGHT_SELECTED";
		squad.addPedestal = true;
		return squad;
	}

	static TargettingInfo.Target Rule(TargettingInfo.TARGET_TYPE type, TargettingInfo.ACTION_TYPE action, bool stop, bool passThrough)
	{
		return new TargettingInfo.Target { targetType = type, actionType = action, stop = stop, passThrough = passThrough };
	}

	public POI AddPOI(string name, int x, int y, Faction captor)
	{
		GameObject go = Obj(name, Obj("POIs", null).transform);
		go.transform.position = World(x, y);
		POI poi = go.AddComponent<POI>();
		poi.captor = captor;
		poi.normalTokenSpriteName = "POI_TOWER_NORMAL";
		poi.selectedTokenSpriteName = "POI_TOWER_SELECTED";
		return poi;
	}

	// A teleporter on (x, y) and its twin on (twinX, twinY), joined by a route drawn as a spline.
	public Teleporter AddTeleporters(int x, int y, int twinX, int twinY)
	{
		GameObject route = Obj("Route", null);
		SplineRenderer line = route.AddComponent<SplineRenderer>();
		WaypointSet waypoints = route.AddComponent<WaypointSet>();
		Teleporter[] ends = new Teleporter[2];
		for (int i = 0; i < 2; ++i)
		{
			GameObject go = Obj("Teleporter" + i, Obj("POIs", null).transform);
			go.transform.position = i == 0 ? World(x, y) : World(twinX, twinY);
			ends[i] = go.AddComponent<Teleporter>();
			ends[i].poiType = POI.POI_TYPE.TRAVEL;
			ends[i].normalTokenSpriteName = "POI_TOWER_NORMAL";
			ends[i].selectedTokenSpriteName = "POI_TOWER_SELECTED";
			ends[i].waypoints = waypoints;
			ends[i].splineRenderer = line;
		}
		ends[0].twin = ends[1];
		ends[1].twin = ends[0];
		waypoints.waypoints = new Transform[] { ends[0].transform, ends[1].transform };
		return ends[0];
	}

	// Activates the objects in scene order (the map-mode object, which finds the others at Awake,
	// last), records every event and runs the frames that start the session.
	public void Open()
	{
		Activate();
		EngineHost.RunFrames(2);
	}

	// The objects activated as a scene load does; the session starts with the next frames.
	public void Activate()
	{
		foreach (GameObject go in _scene) if (go != _mapMode) go.active = true;
		_mapMode.active = true;
		story = (StoryManager)Object.FindObjectOfType(typeof(StoryManager));
		foreach (EVENT_TYPES type in System.Enum.GetValues(typeof(EVENT_TYPES)))
		{
			EVENT_TYPES t = type;
			EventManager.GetInstance().AddDelegate(t, delegate(Event evt) { events.Add(t); return false; });
		}
	}

	public Map.Cell Cell(int x, int y)
	{
		return map.GetCell(x, y);
	}

	// The route the squad's controller would plan to the cell, as a tapped path is planned.
	public static Map.Path PlanPath(Squad squad, Map.Cell to)
	{
		HeroController c = squad.controller;
		return squad.map.FindBestPath(squad.cellPosition, to, c.Heuristic, c.CanPassThrough, c.CanLandOn, squad.effectiveMoveRange, squad.faction, false);
	}

	// The squad's controller walks the path; frames run until the move is over.
	public static void Walk(Squad squad, Map.Path path)
	{
		squad.controller.Move(path);
		if (!EngineHost.RunUntil(() => !squad.controller.isMoving, 300)) throw new System.TimeoutException(squad + " is still moving");
	}

	// Taps the cell's screen point once the camera has settled.
	public void Tap(Map.Cell cell)
	{
		Transform cam = Camera.main.transform;
		Vector3 last;
		int guard = 0;
		do { last = cam.position; EngineHost.RunFrame(); } while (last != cam.position && ++guard < 300);
		Vector3 p = Camera.main.WorldToScreenPoint(cell.world);
		Tap(new Vector2(p.x, p.y));
	}

	// Taps the middle of the UI sprite on the object of that name (drawn screen-centred, y up).
	public void TapSprite(string name)
	{
		Vector3 p = GameObject.Find(name).transform.position;
		Tap(new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f));
	}

	// A mouse tap: button down one frame, up the next.
	public void Tap(Vector2 screen)
	{
		EngineHost.mousePosition = new Vector3(screen.x, screen.y, 0f);
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrame();
		EngineHost.SetMouseButton(0, false);
		EngineHost.RunFrame();
	}
}
