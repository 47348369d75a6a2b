/*
 * Runs the front-end main menu and its scrolling credits screen. It receives touches through the
 * IInputObject callbacks and draws labels in OnGUI. Update animates the credits and syncs overlays
 * each frame. Layout rects come from a MainMenuRects prefab loaded once, and the Lite variant of
 * some rects is chosen while IsLite holds. Init must run before any drawing or input: it loads the
 * rects, sizes the credits scroll view and registers with the input manager. OnGUI then
 * re-measures the credits text on the first Layout event after each Init.
 */
using UnityEngine;
using Bridaro.Communications.Http;

public class MainMenu : LevelSelector, IInputObject
{
	public InputManager	_inputManager;
	
	/// <summary>
	/// Loaded lazily by LoadRects on the first Init; every _rect property below reads from it, so
	/// they fail until Init has run.
	/// </summary>
	private MainMenuRects	_rects;
	public TextAsset		_creditsText;
	public GUITexture		_background;
		
	/// <summary>
	/// Pixels of overshoot allowed above and below the credits text when the platform pads scroll
	/// views; also scales drag damping.
	/// </summary>
	public float 			_scrollAreaPadding = 20.0f;
	
	public string			_mainMenuBackgroundTex = "Front_End_Main_Menu";
	public string			_creditsBackgroundTex = "Front_End_Credits";
	public string			_mainMenuBackgroundTexLite = "Front_End_Main_Menu_Lite";
	public string			_mainMenuBackgroundTexChapterOne = "Front_End_Main_Menu_Chapter_One";
    public string           _mainMenuBackgroundTexChapterTwo = "Front_End_Main_Menu_Chapter_Two";
    public string           _mainMenuBackgroundTexChapterThree = "Front_End_Main_Menu_Chapter_Three";
	public Texture			_mainMenuBackgroundTexture;
	public Texture			_mainMenuBackgroundTextureChapterOne;
    public Texture          _mainMenuBackgroundTextureChapterTwo;
    public Texture          _mainMenuBackgroundTextureChapterThree;
	private Texture			_mainMenuBackgroundTextureLite;
	private Texture			_creditsBackgroundTexture;
		
	public LoginUI			_loginUI;
	private bool			_firstGUIUpdate = true;
	
	public GUITexture		_pendingGamesOverlay;
	
	private bool			_showLegal = true;
		
	public GUITexture		_confirmationBoxReview;
	public Rect				_rectConfirmationReviewOk;
	public Rect				_rectConfirmationReviewCancel;
	public Rect				_rectConfirmationReviewText;
	public string			_confirmationReviewStringId;
	private bool			_isShowingReviewConfirmation;
	
	[System.Serializable]
	public class Upgrade
	{
		public Rect buyButtonRect;
		public GameObject checkmarkTexture;
		public string dlcIdentifier;
	}
	/// <summary>
	/// Each entry pairs a DLC id with a checkmark object that Update shows or hides from ownership.
	/// </summary>
	public Upgrade[] _upgrades;
	
	private string		_versionString;
	private string		_copyrightString;
		
	private Rect		_scrollAreaRect;
	/// <summary>
	/// Full scrollable area handed to GUI.BeginScrollView; starts at 3x the visible height, then
	/// OnGUI sets it to the measured text height plus padding.
	/// </summary>
	private Rect		_virtualAreaRect;
	/// <summary>
	/// Where the credits label sits inside the virtual area; offset down by the padding so
	/// scrolling can overshoot both ends.
	/// </summary>
	private Rect		_scrollContentRect;
	
	private Vector2		_scrollPos;
	private Vector2		_lastDragPos;
	private bool		_bDragging;

    /// <summary>
    /// Exposed through IInputObject.priority for the input manager's ordering.
    /// </summary>
    protected int       _priority = 1000;
	
	
	private enum ScreenType
	{
		MAIN_MENU = 0,
		CREDITS = 1,
	}
	
	private ScreenType _currentScreenType = ScreenType.MAIN_MENU;
	
	
	int IInputObject.priority
	{
		get { return _priority; }
		set { _priority = value; }
	}
	
	/// <summary>
	/// Moves the credits scroll only while a drag that began inside the credits rect is active and
	/// padded scrolling is on. The touch y is flipped to GUI space, so moving the finger up raises
	/// _scrollPos.y.
	/// </summary>
	bool IInputObject.UpdateDrag( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{
		if( _currentScreenType == ScreenType.CREDITS && _bDragging && Platform.GetInstance().padScrollViews )
		{
			Vector2 touchPos = touchPositions[touchIndices[0]];
			touchPos.y = Screen.height - touchPos.y;
			float delta = _lastDragPos.y - touchPos.y;
			if( _scrollPos.y < _scrollContentRect.y )
			{
				// Above the top of the padded content the drag is damped exponentially by the
				// overshoot distance, so pulling further past the edge moves less. Clamping
				// between -|delta| and |delta| keeps the damped step no larger than the raw step,
				// whatever the sign of delta.
				delta = Mathf.Clamp(delta * _scrollAreaPadding / Mathf.Exp(_scrollContentRect.y - _scrollPos.y), -Mathf.Abs(delta), Mathf.Abs(delta) );
			}
			else if( _scrollPos.y + _scrollAreaRect.height > _scrollContentRect.yMax )
			{
				// Same damping past the bottom edge. With padding 20 and delta 10: at overshoot
				// 0.5 the raw result is 10*20/1.65 ≈ 121, clamped to 10, so there is no damping
				// yet. At overshoot 3 it is 200/20.1 ≈ 9.95, and damping only starts to bite past
				// an overshoot of about ln(20) ≈ 3.
				delta = Mathf.Clamp(delta * _scrollAreaPadding / Mathf.Exp(_scrollPos.y + _scrollAreaRect.height - _scrollContentRect.yMax), -Mathf.Abs(delta), Mathf.Abs(delta) );
			}
			
			_scrollPos.y += delta;
			// Clamps to the virtual area, so overshoot can never exceed the padding that OnGUI
			// adds on each side.
			_scrollPos.y = Mathf.Clamp( _scrollPos.y, 0.0f, _virtualAreaRect.height - _scrollAreaRect.height );
			_lastDragPos = touchPos;
		}
		
		return false;
	}
	
	/// <summary>
	/// Claims the drag (returns true) only on the credits screen and only if it starts inside the
	/// credits text rect; it also seeds _lastDragPos so the first UpdateDrag delta is relative to
	/// the touch-down point.
	/// </summary>
	bool IInputObject.OnDragBegan( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{
		if( _currentScreenType == ScreenType.CREDITS )
		{
			Vector2 touchPos = touchPositions[touchIndices[0]];
			touchPos.y = Screen.height - touchPos.y;
			if( Platform.GetInstance().RelativeScreenRect(_rectCreditsText).Contains(touchPos) )
			{
				_bDragging = true;
				_lastDragPos = touchPos;
				
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Ending or cancelling a drag lets Update's spring-back pull the scroll back inside the
	/// content.
	/// </summary>
	bool IInputObject.OnDragEnded( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{
		_bDragging = false;
		return false;
	}
	
	bool IInputObject.OnDragCanceled()
	{
		_bDragging = false;
		return false;
	}
	
	public Rect _rectCopyright
	{
		get
		{
			return _rects._rectCopyright;
		}
	}
	
	public Rect _rectVersion
	{
		get
		{
			return _rects._rectVersion;
		}
	}
	
	/// <summary>
	/// The Lite layout is used only while IsLite holds; buying Chapter1 switches these button rects
	/// to the full layout.
	/// </summary>
	public Rect _rectCampaign
	{
		get
		{
			return IsLite ? _rects._rectCampaignLite : _rects._rectCampaign;
		}
	}
	
	public Rect _rectDemo
	{
		get
		{
			return IsLite ? _rects._rectDemoLite : _rects._rectDemo;
		}
	}
	
	public Rect _rectMultiplayer
	{
		get
		{
			return IsLite ? _rects._rectMultiplayerLite : _rects._rectMultiplayer;
		}
	}
	
	public Rect _rectOptions
	{
		get
		{
			return IsLite ? _rects._rectOptionsLite : _rects._rectOptions;
		}
	}
	
	public Rect _rectSandbox
	{
		get
		{
			return _rects._rectSandbox;
		}
	}
	
	public Rect _rectCreditsBackButton
	{
		get
		{
			return _rects._rectCreditsBackButton;
		}
	}
	
	public Rect _rectCreditsText
	{
		get
		{
			return _rects._rectCreditsText;
		}
	}
	
	public Rect _rectPendingGames
	{
		get
		{
			return _rects._rectPendingGames;
		}
	}

	public Rect _rectLiteUpgradeButton
	{
		get
		{
			return _rects._rectLiteUpgradeButton;
		}
	}

	public Rect _rectLiteUpgradeStickerButton
	{
		get
		{
			return _rects._rectLiteUpgradeStickerButton;
		}
	}

	public Rect _rectQuit
	{
		get
		{
			return _rects._rectQuit;
		}
	}

	public Rect _rectOpenFeint
	{
		get
		{
			return IsLite ? _rects._rectOpenFeintLite : _rects._rectOpenFeint;
		}
	}

	bool _loadedRects = false;
	
	/// <summary>
	/// Expects the resource to be a GameObject carrying MainMenuRects; there is no null check on
	/// either step.
	/// </summary>
	void LoadRects()
	{
		GameObject o = Platform.GetInstance().LoadResource( "User Interface/MainMenuRects" ) as GameObject;
		_rects = o.GetComponent<MainMenuRects>();
	}
	
	private bool IsLite
	{
		get
		{
			// True only for a lite build whose owner has not bought the Chapter1 DLC.
			return ( Constants.LITE_VERSION && !Platform.GetInstance().OwnsDLC("Chapter1") );
		}
	}
	
	/// <summary>
	/// Name selection is layered: the default, then the lite name, then a chapter name when the
	/// build flag tested next is set and the included chapter is 1, 2 or 3. Other chapter values
	/// keep the earlier choice. The texture is loaded on every access and stored into the public
	/// field.
	/// </summary>
	private Texture mainMenuBackgroundTexture
	{
		get
		{
			string tex = _mainMenuBackgroundTex;
			
			if( IsLite )
			{
				tex = _mainMenuBackgroundTexLite;
			}
			if( Constants.AMAZON )
			{
				switch( Constants.AMAZON_INCLUDED_CHAPTER )
				{
				case 1:
					tex = _mainMenuBackgroundTexChapterOne;
					break;
				case 2:
					tex = _mainMenuBackgroundTexChapterTwo;
					break;
				case 3:
					tex = _mainMenuBackgroundTexChapterThree;
					break;
				}
			}
			_mainMenuBackgroundTexture = Platform.GetInstance().LoadResource( "User Interface/FrontEnd/" + tex ) as Texture;		
			return _mainMenuBackgroundTexture;
		}
	}

	/// <summary>
	/// These getters load once and cache; a failed load leaves the field null, so the next access
	/// tries again.
	/// </summary>
	private Texture mainMenuBackgroundTextureChapterOne
	{
		get
		{
			if(_mainMenuBackgroundTextureChapterOne == null)
			{
				_mainMenuBackgroundTextureChapterOne = Platform.GetInstance().LoadResource( "User Interface/FrontEnd/" + _mainMenuBackgroundTexChapterOne ) as Texture;		
			}
			
			return _mainMenuBackgroundTextureChapterOne;
		}
	}

    private Texture mainMenuBackgroundTextureChapterTwo
    {
        get
        {
            if (_mainMenuBackgroundTextureChapterTwo == null)
            {
                _mainMenuBackgroundTextureChapterTwo = Platform.GetInstance().LoadResource("User Interface/FrontEnd/" + _mainMenuBackgroundTexChapterTwo) as Texture;
            }

            return _mainMenuBackgroundTextureChapterTwo;
        }
    }

    private Texture mainMenuBackgroundTextureChapterThree
    {
        get
        {
            if (_mainMenuBackgroundTextureChapterThree == null)
            {
                _mainMenuBackgroundTextureChapterThree = Platform.GetInstance().LoadResource("User Interface/FrontEnd/" + _mainMenuBackgroundTexChapterThree) as Texture;
            }

            return _mainMenuBackgroundTextureChapterThree;
        }
    }

    private Texture mainMenuBackgroundTextureLite
	{
		get
		{
			if( _mainMenuBackgroundTextureLite == null )
			{
				_mainMenuBackgroundTextureLite = Platform.GetInstance().LoadResource( "User Interface/FrontEnd/" + _mainMenuBackgroundTexLite ) as Texture;
			}
			
			return _mainMenuBackgroundTextureLite;
		}
	}
	
	private Texture creditsBackgroundTexture
	{
		get
		{
			if( _creditsBackgroundTexture == null )
			{
				_creditsBackgroundTexture = Platform.GetInstance().LoadResource( "User Interface/FrontEnd/" + _creditsBackgroundTex ) as Texture;
			}
			
			return _creditsBackgroundTexture;
		}
	}
	
	/// <summary>
	/// Builds the version label from suffixes: DEV for dev builds, L for lite, then at most one
	/// platform letter. A dev lite Android build reads "Version &lt;n&gt; DEV L D".
	/// </summary>
	void Start()
	{	
		Platform platform = Platform.GetInstance();
		GameOptions gameOptions = GameOptions.GetInstance();
		
		platform.jetpadSession.InitializeSessionWithGameId( "YOUR_GAME_ID" );
		
		_versionString = "Version " + Constants.VERSION_STRING;
		if( Constants.DEV_BUILD )
		{
			_versionString += " DEV";
		}
		if( Constants.LITE_VERSION )
		{
			_versionString += " L";
		}
		if(Platform.GetInstance().platform == Platform.PLATFORM.ANDROID)
		{
			_versionString += " D";
		}
		else if(Platform.GetInstance().platform == Platform.PLATFORM.APPUP)
		{
			_versionString += " I";
		}
		else if (Platform.GetInstance ().platform == Platform.PLATFORM.WEBPLAYER) 
		{
			_versionString+=" W"; 
		}

		
		_copyrightString = StringTable.GetString("MAIN.COPYRIGHT") ;
		Platform.GetInstance().flurry.StartSession();
		UserActivityLog.LogHighbornLaunched();
		
		// Init runs before the loading screen is hidden, so the menu is set up when it first
		// appears.
		Init();
		
		NativeUtilities.HideLoadingScreen();
	}
	
	/// <summary>
	/// Called from Start, OnEnable and OnDisplay, so it can run several times; only the rect load
	/// is guarded, and each call resets the scroll state, screen and overlays.
	/// </summary>
	void Init()
	{
		if( !_loadedRects )
		{
			_loadedRects = true;
			LoadRects();
		}
		
		_scrollAreaRect = Platform.GetInstance().RelativeScreenRect( _rectCreditsText );
		_virtualAreaRect = new Rect( 0, 0, _scrollAreaRect.width - 1.0f, _scrollAreaRect.height * 3.0f );//virtual rect is 3x height of scroll area rect
		_scrollContentRect = new Rect( _virtualAreaRect );
		
		//pad the content rect so that the scroll wont go to the very top/bottom
		if( Platform.GetInstance().padScrollViews )
		{
			_scrollContentRect.y += _scrollAreaPadding;
			_scrollContentRect.height -= 2.0f * _scrollAreaPadding;
		}
		
		// Starts scrolled to the top of the padded content, not to the top of the virtual area.
		_scrollPos = new Vector2( 0.0f, _scrollContentRect.y );
		
		ShowScreen( ScreenType.MAIN_MENU );
		_inputManager.RegisterInputObject( this );
		
		// Makes OnGUI measure the credits text again on its next Layout event.
		_firstGUIUpdate = true;
		
		_bDragging = false;
		
		_isShowingReviewConfirmation = false;
		
		_confirmationBoxReview.gameObject.SetActiveRecursively(false);
		
		_pendingGamesOverlay.gameObject.SetActiveRecursively(false);
		
		if( _loginUI != null )
		{
			_loginUI.gameObject.SetActiveRecursively(false);
		}
		
		this.gameObject.active = true;
		_background.gameObject.active = true;
				
		
		// Auto-login on Android devices only when no user name is set; this passes no callback
		// object, unlike the multiplayer tap, which passes this.
		if(!Application.isEditor
			&& Platform.GetInstance().platform == Platform.PLATFORM.ANDROID 
			&& Platform.GetInstance().jetpadSession.CurrentUsername == string.Empty
			&& Platform.GetInstance().useOpenFeint)
		{
			Platform.GetInstance().jetpadSession.BeginAndroidOpenFeintLogin(null);
		}
		
		_background.texture = mainMenuBackgroundTexture;
	}
	
	public void OnDisplay()
	{
		Init();
		LevelManager.GetInstance().currentLevelType = LevelManager.LevelType.CAMPAIGN;
	}
	
	void OnEnable()
	{
		Init();	
	}
	
	void OnDisable()
	{
		_inputManager.UnregisterInputObject( this );
	}
	
	/// <summary>
	/// Leaves the current screen unchanged when there is no session object. Switching always stops
	/// any drag, and the credits screen also hides the pending-games overlay.
	/// </summary>
	void ShowScreen( ScreenType type )
	{
		if( Platform.GetInstance().jetpadSession == null )
		{
			return;
		}
		
		switch( type )
		{
		case ScreenType.MAIN_MENU:
			_background.texture = mainMenuBackgroundTexture;
			_bDragging = false;
			break;
			
		case ScreenType.CREDITS:
			_background.texture = creditsBackgroundTexture;
			_bDragging = false;
			_pendingGamesOverlay.gameObject.SetActiveRecursively(false);
			break;
		}
		
		_currentScreenType = type;
	}
	
	void OnGUI()
	{
		GUI.skin = FontManager.platformSkin;
		
		if( _firstGUIUpdate )
		{
			// Measures the credits text at the content width to size the scroll area.
			Rect rect = GUILayoutUtility.GetRect( new GUIContent(_creditsText.text), FontManager.textStyleNormal, GUILayout.Width(_scrollContentRect.width), GUILayout.ExpandWidth(false) );
			
			// Heights are taken only on a Layout event, and the flag is cleared then, so measuring
			// happens once per Init. Both heights are at least the visible height.
			if( UnityEngine.Event.current.type == EventType.Layout )
			{
				_scrollContentRect.height = Mathf.Max(rect.height, _scrollAreaRect.height);
				_virtualAreaRect.height = Mathf.Max( rect.height, _scrollAreaRect.height );
				//pad the virtual size to account for content padding
				if( Platform.GetInstance().padScrollViews )
				{
					_virtualAreaRect.height += 2.0f * _scrollAreaPadding;
				}
				_firstGUIUpdate = false;
			}
		}
		
		//start review confirmation dialogue
		if( _isShowingReviewConfirmation )
		{
			FontManager.GUIDropShadowLabel(	Platform.GetInstance().RelativeScreenRect(_rectConfirmationReviewOk), 
											"Yes", 
											FontManager.buttonStyle, 
											Color.black, 
											Color.white );

			FontManager.GUIDropShadowLabel(	Platform.GetInstance().RelativeScreenRect(_rectConfirmationReviewCancel), 
											"No", 
											FontManager.buttonStyle, 
											Color.black, 
											Color.white );

			GUI.Label( 	Platform.GetInstance().RelativeScreenRect(_rectConfirmationReviewText), StringTable.GetString(_confirmationReviewStringId), FontManager.textStyleNormal );
		}
		//end review confirmation dialogue
		
		switch( _currentScreenType )
		{
		case ScreenType.MAIN_MENU:
			if( !FrontEnd.levelSelectShowing && _showLegal )
			{
				GUI.Label( Platform.GetInstance().RelativeScreenRect(_rectVersion), _versionString, FontManager.subheadingStyle);
				GUI.Label( Platform.GetInstance().RelativeScreenRect(_rectCopyright), _copyrightString, FontManager.subheadingStyle);
			}
			
			// Drawn only while Update keeps the overlay active, which it does only on the main
			// menu with level select hidden.
			if( LevelManager.GetInstance().numGamesWaiting > 0 && _pendingGamesOverlay.gameObject.active )
			{
				int numWaiting = LevelManager.GetInstance().numGamesWaiting;
				
				Rect pendingRect = Platform.GetInstance().RelativeScreenRect(_rectPendingGames);
				
				// Nudges the badge for taller screens and two-digit counts. On a 720-pixel-high
				// screen with 12 games, y moves down 15 and x moves left 5.
				if( Screen.height > 480 )
				{
					pendingRect.y += 5.0f;
				}
				if( Screen.height > 600 )
				{
					pendingRect.y += 10.0f;
				}
				if( numWaiting > 9 )
				{
					pendingRect.x -= 5.0f;
				}
				FontManager.GUIDropShadowLabel(	pendingRect, 
												numWaiting.ToString(), 
												FontManager.headingStyle, 
												Color.black, 
												Color.white );
			}
			
			if( Constants.ENABLE_DEBUG_MENU )
			{
				GUI.Button( Platform.GetInstance().RelativeScreenRect(_rectSandbox), "Debug Sandboxes");
			}
			break;
		
		case ScreenType.CREDITS:
			Rect outerRect = Platform.GetInstance().RelativeScreenRect(_rectCreditsText);
			// Widens the scroll view by the scrollbar's width and margin so the text keeps the
			// full credits rect width.
			outerRect.width += GUI.skin.verticalScrollbar.margin.left + GUI.skin.verticalScrollbar.fixedWidth;
			// The scroll view can also change _scrollPos, so drag, spring-back and GUI scrolling
			// all share this one value.
			_scrollPos = GUI.BeginScrollView( outerRect, _scrollPos, _virtualAreaRect, false, false);
			
				GUI.Label( _scrollContentRect, _creditsText.text, FontManager.textStyleNormal );
				
			GUI.EndScrollView();
			break;
		}
	}
	
	void Update()
	{
		
		// Spring-back runs only while not dragging and with padded scroll views. Speed is the
		// overshoot distance times deltaTime*15, so 10 pixels of overshoot at 60 fps moves about
		// 2.5 pixels this frame, closing about a quarter of the gap each frame.
		if( _currentScreenType == ScreenType.CREDITS && !_bDragging && Platform.GetInstance().padScrollViews )
		{
			//hide menu unlocked states on this screen
			foreach( Upgrade u in _upgrades )
			{
				u.checkmarkTexture.SetActiveRecursively( false );
			}
			
				float speed = 0.0f;
				if( _scrollPos.y < _scrollContentRect.y )
				{
					speed = _scrollContentRect.y - _scrollPos.y;
				}
				if( _scrollPos.y + _scrollAreaRect.height > _scrollContentRect.yMax )
				{
					speed = -1.0f * (_scrollPos.y + _scrollAreaRect.height - _scrollContentRect.yMax);//flip the sign to bring up towards the ymax
				}
				
				speed *= Time.deltaTime * 15.0f;
				
				_scrollPos.y += speed;
		}
		else if( _currentScreenType == ScreenType.MAIN_MENU )
		{
			// Shows the badge overlay when games are waiting and level select is hidden, and hides
			// it when none are waiting or level select is showing.
			if( !_pendingGamesOverlay.gameObject.active && LevelManager.GetInstance().numGamesWaiting > 0 && !FrontEnd.levelSelectShowing )
			{
				_pendingGamesOverlay.gameObject.SetActiveRecursively(true);
			}
			else if( ( _pendingGamesOverlay.gameObject.active && LevelManager.GetInstance().numGamesWaiting <= 0 ) || 
				FrontEnd.levelSelectShowing )
			{
				_pendingGamesOverlay.gameObject.SetActiveRecursively(false);
			}
			
			//check purchase states
			foreach( Upgrade u in _upgrades )
			{
				if( Platform.GetInstance().OwnsDLC(u.dlcIdentifier) )
				{
					u.checkmarkTexture.SetActiveRecursively(true);
				}
				else
				{
					u.checkmarkTexture.SetActiveRecursively(false);
				}
			}
		}
	}
	
	protected override void OnLevelSelected( LevelManager.LevelInfo level, bool restart, bool loadCheckpoint )
	{
		_showLegal = false;
		
		if( restart )
		{
			string playerPrefsKey = LevelManager.SaveNameForLevel( level.filename, LevelManager.LevelType.CAMPAIGN );
			PlayerPrefs.DeleteKey( playerPrefsKey );
		}
		else if( loadCheckpoint )
		{
			string currSaveName = LevelManager.SaveNameForLevel( level.filename, LevelManager.LevelType.CAMPAIGN );
			string checkpointName = LevelManager.CheckpointNameForLevel( level.filename, LevelManager.LevelType.CAMPAIGN );

			PlayerPrefs.SetString( currSaveName, PlayerPrefs.GetString( checkpointName ) );
		}
		
		LevelManager.GetInstance().LoadLevel( level );
	}
	
	/// <summary>
	/// Switches to multiplayer only if the user is still on the main menu when login completes.
	/// </summary>
	public void FinishedOpenFeintAndroidLogin()
	{
		if( _currentScreenType == ScreenType.MAIN_MENU )
		{
			FrontEnd.activeMenu = FrontEnd.SUBMENU.MULTIPLAYER;
		}
	}
	
	/// <summary>
	/// Flips y to GUI space, then hit-tests. The review dialog is modal: any tap closes it and only
	/// its OK rect acts. Main menu rects are tested in order and the first match wins. Every tap
	/// returns true.
	/// </summary>
	bool IInputObject.OnTap( int numTaps, Vector2 pos )
	{
		Vector2 touchPos = pos;
		touchPos.y = Screen.height - touchPos.y;
	
		if(Constants.DEV_BUILD)
		{
        	Debug.Log ("Pos: "+touchPos);
		}
		//start review confirmation
		if( _isShowingReviewConfirmation )
		{
			AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
			if( Platform.GetInstance().RelativeScreenRect(_rectConfirmationReviewOk).Contains(touchPos) )
			{
				UserActivityLog.EnableSpecialUnlockMp04();
				
				if( Platform.GetInstance().platform == Platform.PLATFORM.WEBPLAYER )
				{
					Application.ExternalEval("window.open('http://game.example/review.php','appreview','toolbar=yes, location=yes,directories=yes,status=yes,menubar=yes,scrollbars=yes,copyhistory=yes, resizable=yes');");		
				}
				else if( Platform.GetInstance().platform == Platform.PLATFORM.ANDROID )
				{
					Application.OpenURL ("http://game.example/redirect_android.php");
				}
			}
			_isShowingReviewConfirmation = false;
			_confirmationBoxReview.gameObject.SetActiveRecursively(false);
			
			return true;
		}
		//end review confirmation
		
		switch( _currentScreenType )
		{
		case ScreenType.MAIN_MENU:
			
			if( Platform.GetInstance().RelativeScreenRect(_rectCampaign).Contains(touchPos) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
				LevelManager.GetInstance().currentLevelType = LevelManager.LevelType.CAMPAIGN;
				FrontEnd.levelSelectShowing = true;
			}
			else if( Platform.GetInstance().RelativeScreenRect(_rectDemo).Contains(touchPos) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
				ShowScreen(ScreenType.CREDITS);
			}
			else if( Platform.GetInstance().RelativeScreenRect(_rectMultiplayer).Contains(touchPos) )
			{
				// In the editor with the login flag set, multiplayer opens without any login.
				if( Platform.GetInstance().useOpenFeint && Application.isEditor )//editor allows multiplayer without login
				{
					FrontEnd.activeMenu = FrontEnd.SUBMENU.MULTIPLAYER;
				}
				else
				{
					AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
					if( Platform.GetInstance().useOpenFeint )
					{
						JetpadSession session = Platform.GetInstance().jetpadSession;
						
						// An empty user name means no login: Android starts the login with this as
						// the callback, and the web player opens the login UI with empty fields.
						if( session.CurrentUsername == string.Empty )
						{
							if( Platform.GetInstance().platform == Platform.PLATFORM.ANDROID )
							{
								session.BeginAndroidOpenFeintLogin( this );
							}
							else if( Platform.GetInstance().platform == Platform.PLATFORM.WEBPLAYER )
							{
								_loginUI.gameObject.SetActiveRecursively(true);
								_loginUI.InitUI( string.Empty, string.Empty );
							}
						}
						else
						{
							Debug.Log( "Already logged in as: **" + session.CurrentUsername + "**" );
							FrontEnd.activeMenu = FrontEnd.SUBMENU.MULTIPLAYER;
						}
					}
				}
			}
			else if( Platform.GetInstance().RelativeScreenRect(_rectOptions).Contains(touchPos) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
				FrontEnd.activeMenu = FrontEnd.SUBMENU.OPTION;
			}
			else
			{
				if( Constants.ENABLE_DEBUG_MENU && Platform.GetInstance().RelativeScreenRect(_rectSandbox).Contains(touchPos) )
				{
					AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
					FrontEnd.activeMenu = FrontEnd.SUBMENU.DEBUG;
				}
				else if( Platform.GetInstance().RelativeScreenRect(_rectQuit).Contains(touchPos) )
				{
					Debug.Log ("Quitting!");
					Application.Quit(); 
				}
				else if( Platform.GetInstance().RelativeScreenRect(_rectOpenFeint).Contains(touchPos) 
						&& Platform.GetInstance().useOpenFeint )
				{
					Debug.Log ("Showing Jetpad");
					AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
					AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
					OpenFeintFacade feint = OpenFeintFacade.GetInstance();
					feint.OpenDashboard();
				}
				
				//start lite upgrade button
				else if(	Platform.GetInstance().RelativeScreenRect(_rectLiteUpgradeButton).Contains(touchPos)
							|| Platform.GetInstance().RelativeScreenRect(_rectLiteUpgradeStickerButton).Contains(touchPos) )
				{
					AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
					
					// The upgrade page opens only when the platform restricts content; otherwise
					// the tap just plays the sound.
					if( Platform.GetInstance().ShouldRestrictContent() )
					{
						Application.ExternalEval("window.open('http://game.example/review.php','upgrade','toolbar=yes, location=yes,directories=yes,status=yes,menubar=yes,scrollbars=yes,copyhistory=yes, resizable=yes');");	
					}
				}
				//end lite upgrade button
			}
			
			break;
		
		case ScreenType.CREDITS:
			if( Platform.GetInstance().RelativeScreenRect(_rectCreditsBackButton).Contains(touchPos) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
				ShowScreen(ScreenType.MAIN_MENU);
			}
			break;
		}
	
		return true;
	}
}
