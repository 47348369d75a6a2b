/*
 * Runs the multiplayer front-end menu, which has a main screen and a create-a-game screen that
 * share one background. Taps reach OnTap through the input manager. OnTap hit-tests screen rects,
 * opens the friend picker, game picker or level selector, and sends create requests. The pickers
 * report back through FriendWasSelected, GameWasSelected and OnLevelSelected, which fill the
 * selection fields that OnGUI draws and that Update checks to light the create button. Game
 * creation and turn downloads finish later through Jetpad session handlers that Init registers and
 * OnDisable removes. Picking an existing game ends in LoadSelectedGame, which prepares save keys
 * and loads the map.
 */
using System;
using UnityEngine;
using System.Collections;

public class MultiplayerMenu : LevelSelector, IInputObject
{
	/// <summary>
	/// Resource names are loaded under "User Interface/FrontEnd/" by the lazy texture properties
	/// below.
	/// </summary>
	public string _mainMPBackgroundTex = "Front_End_Multiplayer";
	public string _createAGameBackgroundTex = "Front_End_Create_Multiplayer";
	
	public InputManager _inputManager;
	
	public FriendsPicker _friendsPicker;
	public MultiplayerGameSelect _gameSelect;
	
	// Background GUI texture
	public GUITexture _backgroundGUI;
	/// <summary>
	/// Update shows this overlay only while the create screen is up and CanCreateGame holds, and
	/// hides it otherwise.
	/// </summary>
	public GUITexture _createGameButtonEnabled;
	
	// Rects
	public    Rect _createGameButtonRect;
	/// <summary>
	/// Every rect is passed through Platform.RelativeScreenRect before hit-testing or drawing, and
	/// is used in top-left-origin GUI coordinates.
	/// </summary>
	public    Rect _continueGameButtonRect;
	public 	  Rect _backButtonRect;
	public	  Rect _openfeintRect;
	
	public Rect _createAGameTextField;
	
	public Rect _pickAFriendButtonRect;
	public Rect _pickAScenarioButtonRect;
	public Rect _createAGameCreateButtonRect;
	
	/// <summary>
	/// Empty means no name has been entered; OnGUI then shows the placeholder in its place, and
	/// OnTap rejects a name equal to the placeholder.
	/// </summary>
	private string _gameNameString = string.Empty;
	private string _gameNamePlaceholder = "Enter a unique game name";
	
	// ------------ variables ---------------
	private GuiScreen _currentGuiScreen;
	/// <summary>
	/// True from the moment a create request is sent until GameWasCreated or
	/// CreateMultiplayerGameRequestDidFail clears it; while true, every tap on the create screen is
	/// ignored.
	/// </summary>
	private bool _IsCreatingGame;
	private Texture _mainMPBackgroundTexture;
	private Texture _createAGameBackgroundTexture;
	/// <summary>
	/// Non-null only while a mobile keyboard is open; OnGUI polls it each pass and drops it once
	/// the keyboard reports done.
	/// </summary>
	private iPhoneKeyboard _keyboard;

    /// <summary>
    /// ShowScreen sets this and Update moves it onto _backgroundGUI, so a screen switch shows its
    /// new background on the next frame.
    /// </summary>
    private Texture _pendingBackgroundTexture;
	
	// this variable is used to detect a paste into the game name TextField,
	// after which an unwanted trailing "v" is removed
	int _pastedFrameCount;

	/// <summary>
	/// Always holds "name" after a pick; "friendUid" is present only when the picker supplied a
	/// non-empty uid.
	/// </summary>
	private Hashtable _selectedFriend;
	private LevelManager.LevelInfo _selectedLevel;
	/// <summary>
	/// Kept so that TurnWasDownloaded, which receives no game data of its own, can load the game
	/// chosen before the download began.
	/// </summary>
	private Hashtable _selectedGame;
	
	private enum GuiScreen {
		MainScreen,
		CreateAGame
	}

	// IInputObject Interface
	protected int _priority = 1000;
    int IInputObject.priority
    {
        get { return _priority; }
        set { _priority = value; }
    }
	
	/// <summary>
	/// The menu uses taps only, so every drag callback returns false.
	/// </summary>
	bool IInputObject.UpdateDrag(int numTouches, int[] touchIndices,
		Vector2[] touchPositions, Vector2[] touchDeltas) { return false; }
		
	bool IInputObject.OnDragBegan(int numTouches, int[] touchIndices,
		Vector2[] touchPositions, Vector2[] touchDeltas) { return false; }
		
	bool IInputObject.OnDragEnded(int numTouches, int[] touchIndices,
		Vector2[] touchPositions, Vector2[] touchDeltas) { return false; }
		
	bool IInputObject.OnDragCanceled() { return false; }
	
	bool IInputObject.OnTap(int numTaps, Vector2 pos)
	{
        // Converts the bottom-origin touch y to GUI's top-origin y; for example, with a screen
        // height of 768, a tap at y 700 becomes y 68.
        Vector2 adjustedPos = pos;
        adjustedPos.y = Screen.height - adjustedPos.y;

        if (Constants.DEV_BUILD)
        {
            Debug.Log("Pos: " + adjustedPos);
        }
		
		switch (_currentGuiScreen)
		{
		case GuiScreen.MainScreen:
			// On the main screen the rects are tested in order and only the first hit acts.
			if (Platform.GetInstance().RelativeScreenRect(_createGameButtonRect).Contains(adjustedPos))
			{
				AudioMgr.GetInstance().PlayClip(Constants.BUTTON_PRESS_SOUND);
				
				// In restricted-content builds the create screen is never opened; a purchase
				// message is shown instead.
				if (Platform.GetInstance().ShouldRestrictContent()) 
				{
					FrontEnd.ShowMessageBox("You must purchase the full version of Highborn before " +
						"you can create a multiplayer game.");
				}
				else 
				{
					ShowScreen(GuiScreen.CreateAGame);
				}
			} 
			else if (Platform.GetInstance().RelativeScreenRect(_continueGameButtonRect).Contains(adjustedPos))
			{
				AudioMgr.GetInstance().PlayClip(Constants.BUTTON_PRESS_SOUND);

				// The game picker is activated and reports the chosen game through
				// GameWasSelected.
				_gameSelect.gameObject.SetActiveRecursively(true);
				_gameSelect.InitGamePicker(new MultiplayerGameSelect.GameSelectedCallback(this.GameWasSelected));
			}
			else if (Platform.GetInstance().RelativeScreenRect(_backButtonRect).Contains(adjustedPos))
			{
				AudioMgr.GetInstance().PlayClip(Constants.BUTTON_PRESS_SOUND);
				FrontEnd.activeMenu = FrontEnd.SUBMENU.MAIN;
			}
			else if(Platform.GetInstance().useOpenFeint) {
				if (Platform.GetInstance().RelativeScreenRect(_openfeintRect).Contains(adjustedPos))
				{					
					AudioMgr.GetInstance().PlayClip(Constants.BUTTON_PRESS_SOUND);
					OpenFeintFacade.GetInstance().OpenDashboard();
				}
			}
			break;
		case GuiScreen.CreateAGame:
			// This check keeps a second create request from being sent while one is in flight.
			if (!_IsCreatingGame)
			{
				if (Platform.GetInstance().RelativeScreenRect(_backButtonRect).Contains(adjustedPos))
				{
					AudioMgr.GetInstance().PlayClip(Constants.BUTTON_PRESS_SOUND);
					ShowScreen(GuiScreen.MainScreen);
				}
				else if (Platform.GetInstance().RelativeScreenRect(_createAGameCreateButtonRect).Contains(adjustedPos))
				{
					AudioMgr.GetInstance().PlayClip(Constants.BUTTON_PRESS_SOUND);
					// Inputs are checked in this order: friend, then a trimmed non-empty name that
					// is not the placeholder, then scenario. Only the first failure is reported.
					if (_selectedFriend == null)
					{
						FrontEnd.ShowMessageBox("You must select a friend before continuing.");
					}
					else if (_gameNameString.Trim().Length < 1 || _gameNameString == _gameNamePlaceholder)
					{
						FrontEnd.ShowMessageBox("You must enter a game name before continuing.");
					}
					else if (_selectedLevel == null)
					{
						FrontEnd.ShowMessageBox("You must select a scenario before continuing.");
					}
					else
					{
                        // get the user's UID -- it is different for each platform
                        string userID = string.Empty;
                        // On Android the friend's uid is sent; elsewhere the friend's name is
                        // sent. If "friendUid" was never set, the Hashtable lookup yields null.
                        if (Platform.GetInstance().platform == Platform.PLATFORM.ANDROID)
                        {
                            userID = _selectedFriend["friendUid"] as string;
                            Debug.Log("MultiplayerMenu.OnTap() CreateAGame - using OF user ID: " + userID);
                        }
                        else
                        {
                            userID = _selectedFriend["name"] as string;
                            Debug.Log("MultiplayerMenu.OnTap() CreateAGame - using google user ID: " + userID);
                        }

                        // player1 is the invited friend and player2 is the current user;
                        // LoadSelectedGame later reads "map-name" back out of this metadata.
                        Hashtable gameMetadata = new Hashtable();
                        gameMetadata.Add("map-name", _selectedLevel.filename);
                        gameMetadata.Add("player1-name", _selectedFriend["name"]);
                        gameMetadata.Add("player2-name", Platform.GetInstance().jetpadSession.CurrentUsername);
						
						// This handler covers only failure; success arrives through
						// GameWasCreated, registered in Init.
						JetpadRequestHandler handler =
							new JetpadRequestHandler(CreateMultiplayerGameRequestDidFail);
                        Platform.GetInstance().jetpadSession.CreateMultiplayerGame(
                            _gameNameString, userID, gameMetadata, 5, handler);

                        // The flag is set only after the request call returns, so a call that
                        // throws leaves taps enabled.
                        _IsCreatingGame = true;
						AudioMgr.GetInstance().PlayClip(Constants.INVITE_SENT_SOUND);
						FrontEnd.ShowSpinner(true);
					}
				}
				else if (Platform.GetInstance().RelativeScreenRect(_createAGameTextField).Contains(adjustedPos))
				{
					// A tap here only plays the sound; text entry happens in OnGUI.
					AudioMgr.GetInstance().PlayClip(Constants.BUTTON_PRESS_SOUND);
				}
				else if (Platform.GetInstance().RelativeScreenRect(_pickAFriendButtonRect).Contains(adjustedPos))
				{
					AudioMgr.GetInstance().PlayClip(Constants.BUTTON_PRESS_SOUND);
					// The friend picker is activated and reports the chosen friend through
					// FriendWasSelected.
					_friendsPicker.gameObject.SetActiveRecursively(true);
					_friendsPicker.InitFriendsPicker(new FriendsPicker.FriendSelectedCallback(this.FriendWasSelected));
				}
				else if (Platform.GetInstance().RelativeScreenRect(_pickAScenarioButtonRect).Contains(adjustedPos))
				{
					AudioMgr.GetInstance().PlayClip(Constants.BUTTON_PRESS_SOUND);
					// Raising this flag shows the level selector; the chosen level comes back
					// through OnLevelSelected.
					FrontEnd.levelSelectShowing = true;
				}
			}
			break;
		}
		// Returns true for every tap, whether or not a rect was hit and on either screen.
		return true;
	}


	// Main MP texture
	private Texture mainMPBackgroundTexture
	{
		get
        {
            // Loaded on first access and cached; if the load gives null, it is tried again on the
            // next access.
            if (_mainMPBackgroundTexture == null)
            {
                _mainMPBackgroundTexture = (Platform.GetInstance().LoadResource("User Interface/FrontEnd/" + _mainMPBackgroundTex) as Texture);
            }
            return _mainMPBackgroundTexture;
        }
	}
	
	// Create MP texture
	private Texture createAGameBackgroundTexture
	{
		get
        {
            if (_createAGameBackgroundTexture == null)
            {
                _createAGameBackgroundTexture = (Platform.GetInstance().LoadResource("User Interface/FrontEnd/" + _createAGameBackgroundTex) as Texture);
            }
            return _createAGameBackgroundTexture;
        }
	}
	
	// Friends Picker controls
	private bool friendsPickerShowing
	{
		// Counts as showing only when a picker is assigned and its GameObject is active.
		get { return _friendsPicker != null && _friendsPicker.gameObject.active; }
	}
	
	private bool gameSelectShowing 
	{
		get { return _gameSelect != null && _gameSelect.gameObject.active; }
	}
	
										 
	//----------- Methods ------------

	void Start()
	{
		// Unity calls OnEnable before Start, so on first activation Init runs from both.
		Init();
	}

	void Init()
	{
        // Resets the menu to the main screen with both pickers hidden, no keyboard and no request
        // in flight, then hooks input and the Jetpad session handlers.
        _inputManager.RegisterInputObject(this);
		ShowScreen(GuiScreen.MainScreen);

		// The enabled create-button overlay starts hidden; from here on Update decides when it
		// shows.
		_createGameButtonEnabled.gameObject.SetActiveRecursively(false);
		
		if (_friendsPicker != null)
		{
			_friendsPicker.gameObject.SetActiveRecursively(false);
		}
		if (_gameSelect != null)
		{
			_gameSelect.gameObject.SetActiveRecursively(false);
		}
		
		_keyboard = null;
		_IsCreatingGame = false;
		
        // Marks the level type as multiplayer before any game is picked, and LoadSelectedGame
        // marks it again before loading.
        LevelManager.GetInstance().currentLevelType = LevelManager.LevelType.MULTIPLAYER;

        // register for jetpad messages
        JetpadSession jps = Platform.GetInstance().jetpadSession;
        // These two handlers end the create flow (GameWasCreated) and the existing-game load flow
        // (TurnWasDownloaded).
        jps.SetMultiplayerGameWasCreatedHandler(GameWasCreated);
        jps.SetMultiplayerTurnDownloadedHandler(TurnWasDownloaded);
	}
	
	void OnEnable()
	{
		Init();
	}
	
	void OnDisable()
	{
        // Undoes Init's registrations so that a disabled menu gets no taps or Jetpad callbacks.
        _inputManager.UnregisterInputObject(this);

        // unregister jetpad messages
        JetpadSession jps = Platform.GetInstance().jetpadSession;
        jps.MultiplayerGameWasCreated -= GameWasCreated;
        jps.MultiplayerTurnDownloaded -= TurnWasDownloaded;
	}
	
	void OnGUI()
	{
		// This is a convenient place to put some test code
		if (Application.isEditor)
		{
			// Auto-generate name
			System.DateTime now = System.DateTime.Now;
			// In the editor the name is rebuilt on every GUI pass from the month, day, year, hour
			// and minute, with no separators or padding, after "GG". Any typed name is replaced.
			_gameNameString = string.Format("GG{0}{1}{2}{3}{4}",
				now.Month, now.Day, now.Year, now.Hour, now.Minute);
		}
		
		// Don't interfere with the background pictures or other menus!
		if (_currentGuiScreen == GuiScreen.CreateAGame &&
			!FrontEnd.levelSelectShowing &&
			!friendsPickerShowing &&
			!gameSelectShowing &&
            !FrontEnd.messageBoxShowing)
		{
			// Everything below draws only on the create screen, and only while no level selector,
			// picker or message box covers it.
			Platform platform = Platform.GetInstance();
			GUI.skin = FontManager.platformSkin;
			
			// Use a dummy control with no visible representation to get around the
			// 'GUI.Label() is only valid as very last thing in a GUI call, it can't be used inside the GUI' issue.
			GUI.SetNextControlName("dummyControl");
			// Placed at x = Screen.width + 1, so it is off-screen and never seen.
			GUI.TextField(new Rect(Screen.width + 1, 0, 10, 10), string.Empty);
			
			if (Platform.GetInstance().useMobileKeyboard)
			{
				// The field is drawn as a button that shows the placeholder in the disabled style
				// until a name exists; tapping it opens the native keyboard.
				if( GUI.Button(platform.RelativeScreenRect(_createAGameTextField),
					_gameNameString == string.Empty ? _gameNamePlaceholder : _gameNameString,
					_gameNameString == string.Empty ? FontManager.textFieldStyleDisabled : FontManager.textFieldStyleEnabled))
				{
					// Open keyboard
					iPhoneKeyboard.autorotateToPortrait = false;
					iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
					// Portrait autorotation is turned off on every device; landscape autorotation
					// is turned on only for iPad.
					if (Constants.platform == Platform.PLATFORM.IPAD)
					{
						iPhoneKeyboard.autorotateToLandscapeLeft = true;
						iPhoneKeyboard.autorotateToLandscapeRight = true;
					}
					
					// The keyboard opens with the current name and uses the placeholder as its
					// hint.
					_keyboard = iPhoneKeyboard.Open(_gameNameString, iPhoneKeyboardType.Default, true, false, false, false, _gameNamePlaceholder);
				}
				
				// While the keyboard is open, its text is copied into the name on each pass; once
				// it reports done, its last text was already copied and the reference is dropped.
				if (_keyboard != null)
				{
					if (!_keyboard.done)
					{
						Debug.LogWarning("Keyboard is up, text = " + _keyboard.text);
						_gameNameString = _keyboard.text;
					}
					else
					{
						Debug.LogWarning("Keyboard is done. text = " + _keyboard.text);
						_keyboard = null;
					}
				}
			}
			else // Not using mobile keyboard
			{
				// Focus is read before this pass names its field, so it reflects the previous
				// pass.
				string focusedControl = GUI.GetNameOfFocusedControl();
				// Both branches give their field the name "gameName". Clicking the placeholder
				// field focuses "gameName", and the next pass then draws the editable field.
				GUI.SetNextControlName("gameName");
				if (focusedControl != "gameName" && _gameNameString == string.Empty)
				{
					GUI.TextField(platform.RelativeScreenRect(_createAGameTextField), _gameNamePlaceholder, FontManager.textFieldStyleDisabled);
				}
				else
				{
					// On the OSX web player, growth of more than one character in one pass counts
					// as a paste and stamps the current frame.
					int lastGameNameLength = _gameNameString.Length;
					_gameNameString = GUI.TextField(platform.RelativeScreenRect(_createAGameTextField), _gameNameString, FontManager.textFieldStyleEnabled);
					// OSX only
					if (Application.platform == RuntimePlatform.OSXWebPlayer &&
						_gameNameString.Length - lastGameNameLength > 1)
					{
						_pastedFrameCount = Time.frameCount;
					}
					// remove unwanted "v" if it doesn't meet pasted expectations
					if (Time.frameCount == _pastedFrameCount &&
						_gameNameString.EndsWith("v"))
					{
						// A trailing "v" is cut only in the same frame as a paste; for example, a
						// name going from length 3 to 7 and ending in "v" becomes 6 characters,
						// and the stamp is cleared.
						_gameNameString = _gameNameString.Substring(0,_gameNameString.Length - 1);
						_pastedFrameCount = 0;
					}
				}
			}
			// The friend and scenario labels show prompt text in the disabled style until a
			// selection exists; the scenario shows its string-table name.
			GUI.Label(platform.RelativeScreenRect(_pickAFriendButtonRect),
				_selectedFriend == null ? "Pick A Friend" : _selectedFriend["name"] as string,
				_selectedFriend == null ? FontManager.textFieldStyleDisabled : FontManager.textFieldStyleEnabled);
			
			GUI.Label(platform.RelativeScreenRect(_pickAScenarioButtonRect),
                _selectedLevel == null ? "Pick A Scenario" : StringTable.GetString(_selectedLevel.stringTableKey),
				_selectedLevel == null ? FontManager.textFieldStyleDisabled : FontManager.textFieldStyleEnabled);
			
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The overlay is toggled only when its state differs from the wanted one, so
		// SetActiveRecursively is not called every frame.
		bool canCreateGame = _currentGuiScreen == GuiScreen.CreateAGame && CanCreateGame();
		if (canCreateGame && !_createGameButtonEnabled.gameObject.active)
			_createGameButtonEnabled.gameObject.SetActiveRecursively(true);
		else if (!canCreateGame && _createGameButtonEnabled.gameObject.active)
			_createGameButtonEnabled.gameObject.SetActiveRecursively(false);

        // The pending texture waits until _backgroundGUI is assigned, and is applied once.
        if ((_pendingBackgroundTexture != null) && (_backgroundGUI != null))
        {
            _backgroundGUI.texture = _pendingBackgroundTexture;
            _pendingBackgroundTexture = null;
        }
	}
	
	/// <summary>
	/// Only queues the background and records the screen; the texture is applied in Update.
	/// </summary>
	private void ShowScreen(GuiScreen screenType)
	{
		switch (screenType)
		{
			case GuiScreen.MainScreen:
				// Show the MP screen texture
				_pendingBackgroundTexture = mainMPBackgroundTexture;
				break;
			case GuiScreen.CreateAGame:
                // Show the create a game texture
				_pendingBackgroundTexture = createAGameBackgroundTexture;
				break;
		}

        _currentGuiScreen = screenType;
	}
	
	/// <summary>
	/// Requires a picked friend with a "friendUid", a picked level and a name that is non-empty
	/// after trimming.
	/// </summary>
	private bool CanCreateGame()
	{
		return _selectedFriend != null &&
			_selectedFriend["friendUid"] != null &&
			_selectedLevel != null &&
			!(_gameNameString.Trim().Length < 1);
	}

	/// <summary>
	/// Adds no behaviour of its own; canceling leaves the previous scenario selected.
	/// </summary>
	protected override void OnLevelSelectCanceled()
	{
		base.OnLevelSelectCanceled();
	}

	/// <summary>
	/// Only records the level; the restart and checkpoint flags are ignored here.
	/// </summary>
	protected override void OnLevelSelected(LevelManager.LevelInfo level, bool restart, bool loadCheckpoint) {
		AudioMgr.GetInstance().PlayClip(Constants.BUTTON_PRESS_SOUND);
		_selectedLevel = level;
	}
	
	/// <summary>
	/// Called when a friend is selected from the ui
	/// </summary>
	/// <param name='name'> friend's name, as it is stored by the platform </param>
	/// <param name='uid'> jetpad-friendly username </param>
	public void FriendWasSelected(string name, string uid)
	{
		// The same Hashtable is reused after the first pick; Clear drops any "friendUid" left from
		// an earlier friend.
		if (_selectedFriend == null)
		{
			_selectedFriend = new Hashtable();
		}
		else
		{
			_selectedFriend.Clear();
		}
		_selectedFriend["name"] = name;
		// An empty uid leaves "friendUid" unset, which keeps CanCreateGame false for this friend.
		if (uid != string.Empty)
		{
			_selectedFriend["friendUid"] = uid;
		}
	}

    // JetpadEventHandler - MultiplayerGameCreated event
    private void GameWasCreated(object sender, object data)
    {
        // Success handler for the create request: it clears the form and the in-flight flag,
        // closes the message box and returns to the main screen.
        if (Constants.DEBUG_SPAM)
        {
            Debug.Log("@@@@@@@@@@@ Game Created @@@@@@@@@@@@@@@");
        }
        AudioMgr.GetInstance().PlayClip(Constants.BUTTON_PRESS_SOUND);

		// Reset page
		_selectedFriend = null;
		_gameNameString = string.Empty;
		_selectedLevel = null;
		
        // release create button
        _IsCreatingGame = false;
		
		// remove blocking in-progress overlay
        FrontEnd.HideMessageBox();

        // go back home
        ShowScreen(GuiScreen.MainScreen);
    }

    public void GameWasSelected(Hashtable selectedGame)
    {
        if (Constants.DEBUG_SPAM)
        {
            Debug.Log("@@@@@@@@@@@ Game Selected @@@@@@@@@@@@@@@");
        }

        // "id" and "last_turn" are unboxed as double, so the picker must store them as boxed
        // doubles. A missing "last_turn" leaves turn at -1.
        double id = (double)selectedGame["id"];
        double turn = -1;
        if (selectedGame["last_turn"] == null)
		{
            Debug.Log("MultiplayerMenu.GameWasSelected()  last_turn ID was null.");
		}
		else
		{
	        turn = (double)selectedGame["last_turn"];
		}

        // Stored before any download is requested, because TurnWasDownloaded reads it when the
        // turn arrives.
        _selectedGame = selectedGame;

		Debug.Log(turn);

        // A positive turn, such as 3, requests that turn for this game id, and loading waits for
        // TurnWasDownloaded; a turn of 0 or -1 loads the game at once.
        if (turn > 0)
        {
            if (Constants.DEBUG_SPAM)
            {
                Debug.Log("@@@@@@@@@@@ Not Sure ??? @@@@@@@@@@@@@@@");
            }
            Platform.GetInstance().jetpadSession.GetMultiplayerGameTurn((int)turn, (int)id);
        }
        else
        {
            if (Constants.DEBUG_SPAM) { Debug.Log("@@@@@@@@@@@ going to load selected game " + id.ToString() + " @@@@@@@@@@@@"); }
            LoadSelectedGame(id.ToString(),(_selectedGame["metadata"]) as Hashtable);
        }
	}

	// JetpadEventHandler - MultyplayerTurnDownloaded event
    private void TurnWasDownloaded(object sender, object data)
    {
        // Uses the game stored by GameWasSelected rather than the event data.
        string id = _selectedGame["id"].ToString();
        Hashtable metadata = _selectedGame["metadata"] as Hashtable;
        print(string.Format("Loading game: {0}", id));
        LoadSelectedGame(id, metadata);
    }

	void LoadSelectedGame(string id, Hashtable metadata)
	{
		Console.WriteLine(id);
		// The id came from double.ToString, so a game id of 42.0 arrives as "42" and converts to
		// 42.
		int intID = Convert.ToInt32(id);
		LevelManager.GetInstance().MultiplayerGameId = intID;
		string savekey = LevelManager.MultiplayerBaseSaveName();
		string inProgressSaveKey = LevelManager.MultiplayerInProgressSaveName();
		// "map-name" must hold a string; it selects both the level to load and the MP04 unlock.
		string thisMapName = (string)metadata["map-name"];

		// if this is map 4 and the special unlock isn't enabled yet,
		// enable it
		if (UserActivityLog.HasSpecialUnlockMp04() == false &&
			thisMapName == "MP04")
		{
			// Enabled once, on the first load of MP04 while the unlock is still off.
			UserActivityLog.EnableSpecialUnlockMp04();
		}

		// "-1" stands for a key that was never saved. A missing base save logs an accepted
		// challenge for this map, and a missing in-progress save is seeded from the base save
		// before loading.
		if (PlayerPrefs.GetString(savekey, "-1") == "-1")
		{
			// record that we accepted a challenge from this person
			UserActivityLog.LogMultiplayerChallengeAccepted(thisMapName);
		}
		
		//
		// reset the save-state of the game so it wont be overwritten by an old saved file
		//
		if (PlayerPrefs.GetString(inProgressSaveKey, "-1") == "-1")
		{
			// copy the save-key value into the in-progress save key.
			PlayerPrefs.SetString(inProgressSaveKey, PlayerPrefs.GetString(savekey));
		}
		
		//
		// Now really begin loading the game
		//
		LevelManager.GetInstance().MultiplayerMetadata = metadata;
		LevelManager.GetInstance().currentLevelType = LevelManager.LevelType.MULTIPLAYER;
		// The metadata and level type are set on LevelManager before LoadLevel is called.
		LevelManager.GetInstance().LoadLevel(thisMapName);
	}

	public void CreateMultiplayerGameRequestDidFail(JetpadRequest request, object data)
	{
		// Failure handler for the create request: it stops the spinner, replaces any open message
		// box with the error and releases the in-flight flag, so the form stays filled for a
		// retry.
		FrontEnd.ShowSpinner(false);
        if (FrontEnd.messageBoxShowing)
        {
            FrontEnd.HideMessageBox();
        }
		FrontEnd.ShowMessageBox("Network error - unable to create your multiplayer game!");
        _IsCreatingGame = false;
	}

}
