using UnityEngine;
using System.Collections;
using System.Linq;
using System;

public class LevelManager : MonoBehaviour
{
	public  const   string          START_SCREEN_SCENE      = "Start Screen";
	public  const   string          MULTIPLAYER_SETUP_SCENE = "Start Screen";
	public  const   string          COMBAT_SCENE            = "HBt Combat";
	public  const   float           LOAD_DELAY              = 0.35f;
	public	        bool            UndidLastTurn           = false;

	[Serializable]
	public class Chapter
	{
		private ArrayList _levels;
		public ArrayList levels {
			get { return _levels; }
		}
		public string stringTableKey;
		private bool _unlocked;
		public bool unlocked {
			get { return _unlocked; }
			set { _unlocked = value; }
		}
		
		private bool _finished;
		public bool finished {
			get { return _finished; }
			set { _finished = value; }
		}
		
		public Chapter( string chapterNameID ) {
			_levels = new ArrayList();
			this.stringTableKey = chapterNameID;
		}
		
		public string loadingScreen = "LoadingScreen_Ch1";
		
		public void AddLevel(LevelInfo levelInfo)
		{
			if (_levels == null) _levels = new ArrayList();
			
			_levels.Add(levelInfo);	
		}
	}
		
	[Serializable]
	public class LevelInfo
	{
		public string filename;
		public string stringTableKey;			
		public string stringTableDescriptionKey;
		public string thumbnailImage;
		public bool isSmallMap;
		public int chapter;
		public bool alwaysUnlocked = false;
		public bool alwaysLocked = false;
		public string achievementId;
		public bool	isHiddenWhenLocked = false;
		public bool	availableInLite = true;
		private bool _locked = true;
		public bool isLocked
		{
			get { return _locked;  }
			set	{ _locked = value; }
		}
		public string dlcPackage = string.Empty;		
	}

	public string[] _demoLevels;
	
	private static LevelManager _instance = null;
	
	private int _multiplayerGameId = 0;
	private Hashtable _multiplayerMetadata;

	public Chapter[] _chapters;

	public LevelInfo[] _campaignLevels;
	public LevelInfo[] _skirmishLevels;
	public LevelInfo[] _multiplayerLevels;
	
	private Chapter[] _campaignChapters;
	private Chapter[] _skirmishChapters;
	private Chapter[] _multiplayerChapters;
	
	private int _numGamesWaiting = 0;
	
	public string startScreenScene {
		get { return "Start Screen - " + Platform.GetInstance().platformName;  }
	}
	
	public string multiplayerSetupScene {
		get { return "Start Screen - " + Platform.GetInstance().platformName; }
	}

	public Chapter[] chapterList {
		get {
			Chapter[] list = null;
			switch( _currentLevelType ) {
			case LevelType.CAMPAIGN:
				list = _campaignChapters;
				break;
			case LevelType.SKIRMISH:
				list = _skirmishChapters;
				break;
			case LevelType.MULTIPLAYER:
				list = _multiplayerChapters;
				break;
			}
			return list;
		}
	}

	public LevelInfo[] levelList {
		get {
			LevelInfo[] levels = null;
			switch( _currentLevelType ) {
			case LevelType.CAMPAIGN:
				levels = _campaignLevels;
				break;
			case LevelType.SKIRMISH:
				levels = _skirmishLevels;
				break;
			case LevelType.MULTIPLAYER:
				levels = _multiplayerLevels;
				break;
			}
			return levels;
		}
	}
	
	private LevelType _currentLevelType;
	public LevelType currentLevelType {
		get { return _currentLevelType; }
		set { _currentLevelType = value;  }
	}

	private int _levelToLoad;
	private int _loadedLevel;
	private bool _loadingScreenIsUp;
	private bool _wasLevelLoaded;
	
	private Camera _loadingScreenCamera;

	private string _loadingScreenName = "LoadingScreen_Ch1";
	
	private string _loadedSceneName = "";
	private GUITexture _loadingScreen;
	
    public static bool HasInstance()
    {
        return _instance != null;
    }
	
	public static LevelManager GetInstance() {
		if (_instance == null) {
			_instance = (LevelManager)FindObjectOfType(typeof(LevelManager));
			if (_instance == null) {
				GameObject gameObject = new GameObject("TempLevelManager");
				_instance = gameObject.AddComponent(typeof(LevelManager)) as LevelManager;
			}
		}
		return _instance;
	}
	
	public LevelInfo currentLevel {
		get { 
			LevelInfo levelInfo = null;
			switch( _currentLevelType ) {
			case LevelType.CAMPAIGN:
				if( _loadedLevel < _campaignLevels.Length && _loadedLevel > -1 ) {
					levelInfo = _campaignLevels[_loadedLevel];
				}
				break;
			case LevelType.SKIRMISH:
				if( _loadedLevel < _skirmishLevels.Length && _loadedLevel > -1 ) {
					levelInfo = _skirmishLevels[_loadedLevel];
				}
				break;
			case LevelType.MULTIPLAYER:
				if( _loadedLevel < _multiplayerLevels.Length && _loadedLevel > -1 ) {
					levelInfo = _multiplayerLevels[_loadedLevel];
				}
				break;
			}

			return levelInfo;
		}
	}
	
	public string loadedSceneName {
		get { return _loadedSceneName; }
		set { _loadedSceneName = value; }
	}

	public int MultiplayerGameId
	{
		get { return _multiplayerGameId; }
		set { _multiplayerGameId = value; }
	}
	
	public Hashtable MultiplayerMetadata
	{
		get { return _multiplayerMetadata; }
		set { _multiplayerMetadata = value; }
	}

	public int numGamesWaiting
	{
		get { return _numGamesWaiting; }
	}
	
	public void ClearMultiplayerStates(double gameId)
	{
		PlayerPrefs.DeleteKey(LevelManager.MultiplayerBaseSaveName(gameId));
		PlayerPrefs.DeleteKey(LevelManager.MultiplayerInProgressSaveName(gameId));
	}

	void Awake()
    {
		if (_instance != null && _instance != this)
        {
			Destroy(this);
			return;
		}
		
		_instance = this;
		DontDestroyOnLoad(gameObject);

		_loadedLevel = -1;
		_levelToLoad = -1;

		GameObject loadingScreenCameraGO = GameObject.Find("LoadingScreenCamera");
		if( loadingScreenCameraGO != null )
		{
			_loadingScreenCamera = loadingScreenCameraGO.camera;
		}
	}

    void Start()
    {
		if (_chapters == null || _chapters.Length == 0) {
			Debug.LogWarning("Created LevelManager at runtime - no level data available.");
			_currentLevelType = LevelType.SKIRMISH;
			_skirmishLevels = new LevelInfo[1];
			_skirmishLevels[0] = new LevelInfo();
			_skirmishLevels[0].filename = Application.loadedLevelName;
			loadedSceneName = Application.loadedLevelName;
		} else {
			if (Constants.DEMO_BUILD) {
				SetupDemoLevels(ref _campaignLevels);
				SetupDemoLevels(ref _multiplayerLevels);
			}
			InitLevelLocks(_campaignLevels, LevelType.CAMPAIGN);
			InitLevelLocks(_skirmishLevels, LevelType.SKIRMISH);
			InitLevelLocks(_multiplayerLevels, LevelType.MULTIPLAYER);
			
			_campaignChapters = LoadChapterLevels(_campaignLevels);
			_skirmishChapters = LoadChapterLevels(_skirmishLevels);
			_multiplayerChapters = LoadChapterLevels(_multiplayerLevels);
		}
		
		JetpadSession jetpadSession = Platform.GetInstance().jetpadSession;
		jetpadSession.MultiplayerGameListUpdated += OnGameListReceived;
	}
	
	private void OnGameListReceived(object sender, object data)
	{
		Hashtable hashtable = data as Hashtable;
		
		if( hashtable == null )
		{
			return;
		}
		
		_numGamesWaiting = (int)hashtable["pendingCount"];
	}

	public void EndLevel() {
		if (_loadedLevel != -1) {
			if (_currentLevelType == LevelType.MULTIPLAYER) {
				Platform.GetInstance().jetpadSession.SubmitGameOver(_multiplayerGameId, false, false);
				ShowLoadingScreen(multiplayerSetupScene);
				FrontEnd.activeMenu = FrontEnd.SUBMENU.MULTIPLAYER;
			}
			else if (currentLevelType == LevelType.CAMPAIGN) {
				LoadLevelSelectScreen();
			} else {
				// skirmish mode
				LoadLevelSelectScreen();
			}
		}
	}
	
	/// <summary>
	/// This isn't intended to be used by Chapter end screens for restarting a level.
	/// The level restart has additional logic which is available via the C01M04Script.ReloadMission() method.
	/// </summary>
	public void ReloadCurrentLevel() {
		if( _loadedLevel >= 0 ) {
			UserActivityLog.LogMissionRestarted( loadedSceneName );
			LoadLevel(_loadedLevel);
		}		
	}
	
	public void RefreshLevelLocks()
	{
		InitLevelLocks(_campaignLevels, LevelType.CAMPAIGN);
		InitLevelLocks(_multiplayerLevels, LevelType.MULTIPLAYER);
		InitLevelLocks(_skirmishLevels, LevelType.SKIRMISH);
	}
	
	public void LoadNextLevel() {
		InitLevelLocks(_campaignLevels, LevelType.CAMPAIGN);

		int nextLevel = _loadedLevel+1;

		//Jump the index ahead C02
		if (Constants.AMAZON)
		{
			if (this.levelList[_loadedLevel].filename.Equals("T01"))
			{
				nextLevel += (Constants.AMAZON_INCLUDED_CHAPTER - 1) * 8;
			}
			else if (this.levelList[_loadedLevel].filename.Equals("C01M08"))
			{
				GameObject go = Platform.GetInstance().LoadResource("ChapterTwoUpsale") as GameObject;
				Instantiate(go);
				return;
			}
			else if (this.levelList[_loadedLevel].filename.Equals("C02M08"))
			{
				LoadLevelSelectScreen();
				return;
			}
			else if (this.levelList[_loadedLevel].filename.Equals("C03M08"))
			{
				LoadLevelSelectScreen();
				return;
			}
		}


		if (nextLevel < _campaignLevels.Length && !this.levelList[nextLevel].isLocked)
		{
			if (!Platform.GetInstance().OwnsDLC(this.levelList[nextLevel].dlcPackage))
			{
				LoadLevelSelectScreen();
			}
			else
			{			
				string key = SaveNameForLevel(this.levelList[nextLevel].filename, currentLevelType);
				PlayerPrefs.DeleteKey(key);
				LoadLevel(nextLevel);
			}
		}
		else
		{
			LoadLevelSelectScreen();
		}		
	}
	
	public void LoadLevel(int index) {
		_levelToLoad = index;
		this._wasLevelLoaded = false;
		LevelInfo levelInfo = levelList[_levelToLoad];
		string levelName = levelInfo.filename;
		_loadingScreenName = _chapters[ levelInfo.chapter ].loadingScreen;
		ShowLoadingScreen(levelName);
	}
	
	public void LoadLevel( LevelInfo level ) {
		for( int i = 0; i < levelList.Length; ++i ) {
			LevelInfo li = levelList[i];
			if( li.filename == level.filename ) {
				LoadLevel(i);
				return;
			}
		}
	}
	
	public void LoadLevel( string filename )
	{
		for( int i = 0; i < levelList.Length; ++i ) {
			LevelInfo li = levelList[i];
			if( li != null && li.filename == filename ) {
				LoadLevel( i );
				return;
			}
		}
		Debug.LogWarning("Failed to find level "+filename);
	}
	
	public void ShowLoadingScreen(string sceneName) {
		if (!_loadingScreenIsUp) {
			_loadingScreenIsUp=true;

			if(sceneName == startScreenScene
				&& Platform.GetInstance().ShouldRestrictContent())
			{
			}
			else if( Platform.GetInstance().useUnityLoadingScreen )
			{	
				#if UNITY_IPHONE
				if (_loadingScreen == null)
				{
					GameObject go = new GameObject("LoadingScreen");
					go.transform.position = new Vector3(0,0,100);
					go.transform.localScale = Vector3.zero;
					_loadingScreen = go.AddComponent<GUITexture>();
					_loadingScreen.pixelInset = new Rect(0,0,Screen.width, Screen.height);
				}
				#else
				if (_loadingScreen == null)
				{
					GameObject go = new GameObject("LoadingScreen");
					go.transform.position = new Vector3(0,0,100);
					go.transform.localScale = Vector3.zero;
					_loadingScreen = go.AddComponent<GUITexture>();
					_loadingScreen.pixelInset = new Rect(0,0,Screen.width, Screen.height);
				}
				#endif
					
				if (string.Equals(_loadingScreenName, string.Empty))
					_loadingScreenName = "LoadingScreen_Ch1";	

				Texture tex = Resources.Load(Platform.GetInstance().qualitySubfolder + "/User Interface/" + _loadingScreenName) as Texture;
				_loadingScreen.texture = tex;
				_loadingScreen.enabled = true;
				_loadingScreen.gameObject.layer = 13;

				DisableAllCameras();
				if (_loadingScreenCamera != null)
					_loadingScreenCamera.enabled = true;
			}
			else
			{
				NativeUtilities.ShowLoadingScreen();
			}

			loadedSceneName = sceneName;
			//Invoke the actual load after a short delay to be sure that the loading screen image has updated.
			Invoke("TriggerLevelLoad", LOAD_DELAY);
		}
	}
	
	private void TriggerLevelLoad() {
		this.Cleanup();
		// The level's audio mode goes with it.
		AudioMgr.GetInstance().SetMode(null);
		Application.LoadLevel(loadedSceneName);	
		this.Cleanup();
	}
	
	public void LoadLevelSelectScreen() {
		_levelToLoad = -1;
		_loadedLevel = -1;
		
		//Need to unlock if we've already entered the campaign.
		if (_campaignLevels != null && _campaignLevels.Length > 0) {
			InitLevelLocks(_campaignLevels, LevelType.CAMPAIGN);
			InitLevelLocks(_skirmishLevels, LevelType.SKIRMISH);
			InitLevelLocks(_multiplayerLevels, LevelType.MULTIPLAYER);
		}
		ShowLoadingScreen(startScreenScene);	
	}

	
	public static string SaveNameForLevel()
	{
		if (_instance == null)
		{
			return SaveNameForLevel(Application.loadedLevelName, LevelType.SKIRMISH);
		}
		else
		{
			return SaveNameForLevel(_instance.loadedSceneName, _instance.currentLevelType);
		}
	}
	
	public static string CheckpointNameForLevel(string levelname, LevelType type)
	{
		string s = "Campaign-" + levelname + "-Checkpoint";
		return s;
	}
	
	public static bool HasCheckpointForLevel(string levelname)
	{
		return PlayerPrefs.HasKey(LevelManager.CheckpointNameForLevel(levelname, global::LevelManager.LevelType.CAMPAIGN));
	}
	
	public static string CheckpointNameForLevel()
	{
		if (_instance == null)
		{
			return SaveNameForLevel(Application.loadedLevelName, LevelType.SKIRMISH);
		}
		else
		{
			return CheckpointNameForLevel(_instance.loadedSceneName, _instance.currentLevelType);
		}
	}
	
	public bool HasCheckpoint() {
		return PlayerPrefs.HasKey(CheckpointNameForLevel());
	}
	
	public static string MultiplayerBaseSaveName()
	{
		return MultiplayerBaseSaveName(GetInstance().MultiplayerGameId);
	}
	
	public static string MultiplayerBaseSaveName(double gameId)
	{
		return "mp_" + gameId;
	}
	
	public static string MultiplayerInProgressSaveName()
	{
		return MultiplayerInProgressSaveName(GetInstance().MultiplayerGameId);
	}
	
	public static string MultiplayerInProgressSaveName(double gameId)
	{
		return MultiplayerBaseSaveName(gameId) + "_ip";
	}
	
	public static string SaveNameForLevel(string levelName, LevelType type)
	{
		string s = string.Empty;
		if (type == LevelType.CAMPAIGN) {
			s = string.Format("Campaign-{0}-Autosave", levelName);
		}
		else if (type == LevelType.SKIRMISH) {
			s = string.Format("Skirmish-{0}-Autosave", levelName);
		}
		return s;
	}
	
	public static bool HasSaveForLevel(string levelname) {
		return PlayerPrefs.HasKey(LevelManager.SaveNameForLevel(levelname, LevelType.CAMPAIGN));
	}
	
	public void ClearCampaign() {
		foreach (Chapter chapter in _campaignChapters) {
			foreach (LevelInfo levelInfo in chapter.levels) {
				PlayerPrefs.DeleteKey( SaveNameForLevel(levelInfo.filename, LevelType.CAMPAIGN) );
				PlayerPrefs.DeleteKey( CheckpointNameForLevel(levelInfo.filename, LevelType.CAMPAIGN) );
			}
		}
		
		if (_campaignLevels != null && _campaignLevels.Length > 0) {
			InitLevelLocks(_campaignLevels, LevelType.CAMPAIGN);
		}
	}
	
	public void HideLoadingScreen()
	{
		if ( _loadingScreenIsUp )
		{
			_loadingScreenIsUp = false;
			NativeUtilities.HideLoadingScreen();
			if (_loadingScreen != null)
			{
				_loadingScreen.enabled=false;
				_loadingScreen.texture = null;
			}
			
			if (_loadingScreenCamera != null)
				_loadingScreenCamera.enabled = false;
		}
	}
	
	void DisableAllCameras()
	{
		UnityEngine.Object[] comps = UnityEngine.Object.FindObjectsOfType(typeof(Camera));
		foreach (Camera cam in comps)
		{
			if(cam != _loadingScreenCamera)//This way the NGUI can still be shown
			{
				cam.enabled = false;
			}
		}
	}
	
	void Update () {
		if (!this._wasLevelLoaded) {
			if (_levelToLoad >= 0 && loadedSceneName == levelList[_levelToLoad].filename) {
				_loadedLevel = _levelToLoad;
				_levelToLoad = -1;
				_wasLevelLoaded = true;
			}
		}
	}

	private Chapter[] LoadChapterLevels(LevelInfo[] levels){
		Chapter[] chapterLevels;
		chapterLevels = new Chapter[_chapters.Length];
		int i;
		
		for(i = 0; i < chapterLevels.Length; i++){
			chapterLevels[i] = new Chapter(this._chapters[i].stringTableKey);
		}
		
		for(i = 0; i < levels.Length; i++){
			LevelInfo currentLevel = levels[i];
			if (currentLevel.chapter < 0 || currentLevel.chapter >= chapterLevels.Length)
			{
				continue;
			}
			chapterLevels[currentLevel.chapter].AddLevel(currentLevel);
		}

		return chapterLevels;
	}

	public enum LevelType
	{
		CAMPAIGN=0,
		SKIRMISH,
		MULTIPLAYER,
	};
	
	private void InitLevelLocks(LevelInfo[] levels, LevelType type)
	{	
		for (int i = 0; i < levels.Length; i++)
		{
			LevelInfo currentLevel = levels[i];
			
			if (currentLevel.alwaysLocked)
			{
				currentLevel.isLocked = true;
				continue;
			}
			
			if (currentLevel.alwaysUnlocked)
			{
				currentLevel.isLocked = false;
				continue;
			}
			
			switch(type)
			{
				case LevelType.CAMPAIGN:
				{
					if (i < 1 || ((Platform.GetInstance().OwnsDLC(levels[i].dlcPackage)) && TagCollection.GetInstance().HasTag("Completed"+levels[i-1].filename)))
					{
						currentLevel.isLocked = false;
					}
					else
					{
						currentLevel.isLocked = Constants.AMAZON ? true : false;
					}
				}
				break;
				
				case LevelType.SKIRMISH:
				{
					currentLevel.isLocked = false;
				}
				break;
				
				case LevelType.MULTIPLAYER:
				{
					currentLevel.isLocked = false;
					if (currentLevel.isHiddenWhenLocked)
					{
						currentLevel.isLocked = !UserActivityLog.HasSpecialUnlockMp04();
					}
				}
				break;
				
				default:
					break;
			}	
		}
		
		return;
	}

	private void SetupDemoLevels(ref LevelInfo[] levels)
	{
		if(!Constants.DEMO_BUILD)
		{
			return;
		}
		
		ArrayList list = new ArrayList();
		for (int i = 0; i < levels.Length; i++)
		{
			LevelInfo currentLevel = levels[i];
			foreach(string sceneName in _demoLevels)
			{
				if(currentLevel.filename == sceneName)
				{
					list.Add(currentLevel);
					break;
				}
			}
		}
		
		levels = (LevelInfo[])list.ToArray(typeof(LevelInfo));
	}
	
	//Cleanup is apparently not regular garbage collection... get rid of all the unusued or unreferenced objects.
	private void Cleanup() {
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
