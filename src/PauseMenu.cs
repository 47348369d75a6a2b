/*
 * Shows a pause button sprite. When the button is tapped while the game runs, it opens a stack of
 * menu buttons over a background and pauses the game through the PAUSE_MENU flag. Input arrives
 * through the IInputObject callbacks, registered with the input manager in OnEnable. Taps are
 * flipped into GUI coordinates and tested against the button rects. ShowPauseMenu computes the
 * rects first and builds the sprites from them, and OnExit tears the sprites down. _wasGamePaused
 * records whether the game was already paused when the menu opened, so closing unpauses only when
 * the menu did the pausing.
 */
using UnityEngine;
using System;
using System.Collections;

public class PauseMenu : MonoBehaviour, IInputObject
{
	public GUITexture _openFeintTex;
	
	public InputManager _inputManager = null;
	public SpriteManagerProxy _spriteManager = null;
	public LayerMask _UILayer = 0;
	
	public string _pauseButtonSpriteName = null;
	public string _pauseMenuBackgroundSpriteName = null;
	public string _pauseMenuButtonSpriteName = null;
	public string _pauseMenuButtonSpriteNameDisabled = null;
	
	/// <summary>
	/// A zero height means no menu layout has been computed yet, so _screenRect falls back to the
	/// layout resource's rect.
	/// </summary>
	private Rect _cachedScreenRect = new Rect(0,0,0,0);
	
	private Rect _pauseButtonUVCoords;

	protected ArrayList _menuItems = null;
	private PauseMenuItem _exitButton = null;
	private PauseMenuItem _openFeintButton = null;
	private Sprite _pauseButtonSprite = null;
	
	private Sprite _pauseMenuBackgroundSprite = null;

	private bool _isPaused = false;
	/// <summary>
	/// True when the game was already not running as the menu opened; in that case closing the menu
	/// leaves the pause flag alone.
	/// </summary>
	private bool _wasGamePaused = false;
	
	private Rect _clockRect;

	private GameObject _menuGO = null;
	
	/// <summary>
	/// Loaded in Awake, and read by every rect accessor, so nothing that uses screen rects can run
	/// before Awake.
	/// </summary>
	private PauseMenuRects _rects;
	
	enum DRAW_ORDER
	{
		BACKGROUND = 100,
		OVERLAY_BUTTONS = 101,
	}
	
	protected bool _shouldBeHidden = false;
	
	private MapEntity _selectedEntity;

	private GUITexture _bgTexture;

	protected int _priority = 100;

	public int priority {
		get {
			return _priority;
		}
		set {
			_priority = value;
		}
	}
	
	bool IInputObject.OnTap(int numTaps, Vector2 pos)
	{
		// Any tap while the menu is open is consumed, even one that hits no button; otherwise only
		// taps on the pause button are.
		bool handledInput = _isPaused;
		Vector2 guiPos = pos;
		// Touch y counts up from the bottom, while GUI rects count down from the top. Example: on
		// a 480-pixel-high screen, touch y 400 becomes 80.
		guiPos.y = Screen.height - guiPos.y;
		Rect r;
		if (_pauseButtonSprite != null)
		{
			r = _pauseButtonScreenRect;
			if (r.Contains(guiPos))
			{
				// The pause button toggles the menu. A second tap closes it and lifts the pause
				// flag only if the menu set it.
				if (_isPaused)
				{
					OnExit();
					if (!_wasGamePaused)
					{
						GameManager.SetPaused(GameManager.PAUSE_FLAGS.PAUSE_MENU, false);
					}
				}
				else if (GameManager.isGameRunning && !_shouldBeHidden)
				{
					ShowPauseMenu();
				}

				handledInput = true;
			}
		}
		// This runs after the toggle above, so a tap that has just opened the menu is also tested
		// against the new button rects.
		if (_isPaused)
		{
			if (_exitButton.buttonRect.Contains(guiPos))
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
				// The exit item's callback is OnExitButton, which closes the menu and unpauses
				// when appropriate.
				_exitButton.onSelected();
			}
			else if ( Platform.GetInstance().useOpenFeint && _openFeintButton.buttonRect.Contains(guiPos))
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
				OnOpenFeint();
			}

			if (_menuItems != null)
			{
				foreach (PauseMenuItem button in _menuItems)
				{
					// Greyed-out items ignore taps. The pause flag is lifted before the callback
					// runs. A true result closes the menu; a false one sets the flag again and the
					// menu stays open.
					if (!button.greyedOut && button.buttonRect.Contains(guiPos))
					{
						AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
						if (!_wasGamePaused)
						{
							GameManager.SetPaused(GameManager.PAUSE_FLAGS.PAUSE_MENU, false);
						}
						if (button.onSelected())
						{
							OnExit();
						}
						else
						{
							GameManager.SetPaused(GameManager.PAUSE_FLAGS.PAUSE_MENU, true);
						}
					}
				}
			}
		}

		return handledInput;
	}
	
	bool IInputObject.OnDragBegan(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		// Drags are swallowed while the menu is open. Otherwise a drag is claimed only if it
		// starts on the pause button, and never while hidden.
		if (_isPaused)
		{
			return true;
		}
		if (_shouldBeHidden)
		{
			return false;
		}
		// Only the first listed touch is tested.
		Vector2 guiPos = touchPositions[touchIndices[0]];
		guiPos.y = Screen.height - guiPos.y;
		bool handledInput = false;
		Rect r;
		if (_pauseButtonSprite != null)
		{
			r = _pauseButtonScreenRect;
			if (r.Contains(guiPos))
			{
				handledInput = true;
			}
		}

		return handledInput;
	}
	
	bool IInputObject.UpdateDrag(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		// While the menu is open, every drag update, end and cancel is consumed, so nothing below
		// reacts.
		return _isPaused;
	}
	
	bool IInputObject.OnDragEnded(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		return _isPaused;
	}
	
	bool IInputObject.OnDragCanceled()
	{
		return _isPaused;
	}

	#region screenspace rect accessors and cache
	public Rect _pauseButtonScreenRect
	{
		// Converted from the resource's relative rect on every read, so it follows the current
		// screen size.
		get { return Platform.GetInstance().RelativeScreenRect(_rects._pauseButtonScreenRect); }
	}

	public Rect _screenRect
	{
		get
		{
			if (_cachedScreenRect.height == 0)
			{
				return Platform.GetInstance().RelativeScreenRect(_rects._screenRect);
			}
			else
			{
				return _cachedScreenRect;
			}
		}
		set { _cachedScreenRect = value; }
	}
	
	public Vector2 _buttonSize
	{
		get{return Platform.GetInstance().RelativeScreenPos(_rects._buttonSize);}
	}
	public float _buttonSpacing
	{
		get
		{
			// The spacing is a single number, so it is converted as the y of a vector and only y
			// is kept.
			Vector2 spacing = new Vector2(0, _rects._buttonSpacing);
			return Platform.GetInstance().RelativeScreenPos(spacing).y;
		}
	}

	public Rect pauseButtonUVCoords
	{
		get { return UIAtlasGenRects.Rectangle(_pauseButtonSpriteName, ref _pauseButtonUVCoords); }
	}
	#endregion
	
	
	#region Unity Methods
	void Awake()
	{
		// Layout values come from the PauseMenuRects component on a loaded prefab.
		_rects = (PauseMenuRects)((GameObject)Platform.GetInstance().LoadResource("User Interface/PauseMenuRects")).GetComponent(typeof(PauseMenuRects));
		_cachedScreenRect = new Rect(0,0,0,0);

		// The child object with zero scale is always created; it gets a GUITexture only when
		// useOpenFeint is set.
		GameObject ofTexGenObject = new GameObject("OpenFeint");
		ofTexGenObject.transform.parent = transform;
		ofTexGenObject.transform.localScale = Vector3.zero;
		if (Platform.GetInstance().useOpenFeint)
		{
			_openFeintTex = (GUITexture)ofTexGenObject.AddComponent(typeof(GUITexture));
			_openFeintTex.gameObject.layer = (int)(1 << 3);
		}
	}

	public virtual void Start()
	{
		GameObject buttonGO = new GameObject("PauseButton");
		buttonGO.transform.parent = this.gameObject.transform;
		// Places the sprite's centre at the rect's centre, measured from the screen centre with y
		// pointing up. Example: screen width 480, rect x 400 and width 64 give x 400 + (64 - 480)
		// / 2 = 192.
		buttonGO.transform.position = new Vector3(_pauseButtonScreenRect.x + (_pauseButtonScreenRect.width - Screen.width) / 2, (Screen.height - _pauseButtonScreenRect.height) / 2 - _pauseButtonScreenRect.y, 10);
		// Uses the lowest layer set in _UILayer; with an empty mask the object keeps its default
		// layer.
		for(int i=0; i<32; i++)
		{
			int layerMask = 1 << i;
			if ((_UILayer.value & layerMask) == layerMask)
			{
				buttonGO.layer = i;
				break;
			}
		}
		_pauseButtonSprite = _spriteManager.AddSprite(buttonGO, _pauseButtonScreenRect.width, _pauseButtonScreenRect.height, (int)pauseButtonUVCoords.x, (int)pauseButtonUVCoords.yMax, (int)pauseButtonUVCoords.width, (int)pauseButtonUVCoords.height);
		_pauseButtonSprite.SetDrawLayer((int)DRAW_ORDER.OVERLAY_BUTTONS);

		_exitButton = new PauseMenuItem("PAUSE.EXIT", new PauseMenuItem.PauseMenuItemCallback(OnExitButton));
		if (Platform.GetInstance().useOpenFeint)
			_openFeintButton = new PauseMenuItem((Texture2D)Resources.Load(Platform.GetInstance().qualitySubfolder+"/User Interface/OpenFeint"), new PauseMenuItem.PauseMenuItemCallback(OnOpenFeint));
	}

	void OnEnable()
	{
		// Falls back to the map input proxy's manager when none is assigned. Registration here is
		// paired with the unregistration in OnDisable.
		if (_inputManager == null)
		{
			_inputManager = MapModeManager.GetInstance().mapInputProxy._inputManager;
		}
		_inputManager.RegisterInputObject(this);
	}

	void OnDisable()
	{
		if (_inputManager != null)
		{
			_inputManager.UnregisterInputObject(this);
		}
	}

	protected virtual void Update()
	{
		bool hide = false;
		// && binds tighter than ||. The button hides when hiding is requested, or when the game is
		// not running and the menu is closed. The sprite is written only when its state changes.
		if (!GameManager.isGameRunning && !_isPaused || _shouldBeHidden)
		{
			hide = true;
		}
		if (hide != _pauseButtonSprite.hidden)
		{
			_pauseButtonSprite.hidden = hide;
		}
	}

	void OnGUI()
	{
		if (_isPaused)
		{
			if (Platform.GetInstance().showClock)
			{
				// Local time in 12-hour format with an AM/PM designator.
				FontManager.GUIDropShadowLabel(_clockRect, System.String.Format("{0:hh:mm:ss tt}", DateTime.Now), FontManager.textStyleBold, Color.white, Color.black);
			}
			if (_menuItems != null)
			{
				foreach (PauseMenuItem button in _menuItems)
				{
					// These draw only the button labels; the button backgrounds are sprites made
					// in InitPauseMenuSprites.
					FontManager.GUIDropShadowLabel(button.buttonRect, button.buttonText, FontManager.buttonStyle, Color.black	, Color.white);
				}
			}
			FontManager.GUIDropShadowLabel(_exitButton.buttonRect, _exitButton.buttonText, FontManager.buttonStyle, Color.black, Color.white);
		}
	}
	#endregion
	
	
	
	#region Pause Button
	private void ShowPauseMenu()
	{
		AudioMgr.GetInstance().PlayClip("PAUSE_MENU_SHOWN");
		_isPaused = true;
		// Captured before SetPaused below; otherwise the menu's own pause would be recorded.
		_wasGamePaused = !GameManager.isGameRunning;
		GameManager.SetPaused(GameManager.PAUSE_FLAGS.PAUSE_MENU, true);
		// Rects must exist before the sprites, because InitPauseMenuSprites places each sprite at
		// its button rect and sizes the background from the resized _screenRect.
		InitButtonRects();
		InitPauseMenuSprites();
		OnShown();
		if (Platform.GetInstance().useOpenFeint) {
			_openFeintTex.enabled = true;
		}
		
		// Stores the current selection and clears it while the menu is open.
		_selectedEntity = MapModeManager.GetInstance().currentSelectedEntity;
		MapModeManager.GetInstance().SelectHero(null);
	}
	protected virtual void OnShown()
	{
	}

	protected virtual void OnHidden()
	{
	}

	/// <summary>
	/// Only removes sprites and clears _isPaused; callers decide whether to lift the pause flag.
	/// </summary>
	private bool OnExit()
	{
		CleanupPauseMenuSprites();
		_isPaused = false;
		
		return true;
	}

	private bool OnExitButton()
	{
		if (OnExit())
		{
			if (!_wasGamePaused)
			{
				GameManager.SetPaused(GameManager.PAUSE_FLAGS.PAUSE_MENU, false);
			}
		}
		return true;
	}
	
	private bool OnOpenFeint() {
		
		AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
		OpenFeintFacade openfeint = OpenFeintFacade.GetInstance();
		openfeint.OpenDashboard();
		Debug.Log("OnOpenFeint()");
		return true;
	}
	#endregion
	
	
	#region Pause Menu
	private void InitButtonRects()
	{		
		// Calculate the screen rect to use for the pause menu
		float offset = (_screenRect.width - _buttonSize.x) / 2; // Horizontal offset to center the buttons in the pause menu
		float bx = offset + _screenRect.x;
		
		float spriteScale = Platform.GetInstance().spriteScale;
		
		// Calculate screen space position for each button
		int buttonCount = 1;
		
		
		if (Platform.GetInstance().useOpenFeint)
			buttonCount += 1;

		if (_menuItems != null)
		{
			buttonCount += _menuItems.Count;
		}

		Rect menuRect = _screenRect;
		// Example: 3 buttons of height 40, spacing 10 and offset 20 give 3*40 + 2*10 + 20 = 160,
		// or 192 with the clock. A source height of 300 then shifts y down by (300 - 192) / 2 =
		// 54.
		menuRect.height = (buttonCount * _buttonSize.y) + (buttonCount - 1) * _buttonSpacing + offset;
		if (Platform.GetInstance().showClock)
		{
			menuRect.height += 32;	// Make room for the clock.
		}
		menuRect.y += (_screenRect.height - menuRect.height) / 2;
		// This fills the cache, so later calls start from the already-sized rect. With the same
		// button count, the recomputed height matches and the y shift is zero.
		_screenRect = menuRect;

		float rectCurrentY = _screenRect.y;

		
		if (Platform.GetInstance().showClock)
		{
			// The clock is 80 * spriteScale wide, centred horizontally near the top of the menu.
			_clockRect = new Rect(_screenRect.x + _screenRect.width / 2 - (40 * spriteScale), 4 + _screenRect.y + (4 * spriteScale), (80 * spriteScale), (13 * spriteScale));
			rectCurrentY += 32;	// Make room for the clock.
		}
		if (_menuItems != null)
		{
			foreach (PauseMenuItem button in _menuItems)
			{
				// From top to bottom, the order is menu items, then the dashboard button, then
				// exit.
				button.buttonRect = new Rect(bx, rectCurrentY, _buttonSize.x, _buttonSize.y);
				rectCurrentY += _buttonSpacing + _buttonSize.y;
			}
		}
		if (Platform.GetInstance().useOpenFeint) {
			// OpenFeint width and height are set (arbitrarily based on texture size)
			float ofScale = 0.8f * _rects.ofScale * Mathf.Min(_openFeintButton.texture.width / _buttonSize.x, _openFeintButton.texture.height / _buttonSize.y);
			_openFeintButton.buttonRect = new Rect(bx, rectCurrentY, _buttonSize.x, _buttonSize.y);
			// GUITexture positions are viewport fractions with y up, so the button centre is
			// divided by the screen size and y is flipped.
			_openFeintTex.transform.position = new Vector3((bx+_buttonSize.x/2)/Screen.width, 1f-(rectCurrentY+_buttonSize.y/2)/Screen.height, 0);
            _openFeintTex.transform.localScale = new Vector3(_openFeintButton.texture.width * ofScale/Screen.width, _openFeintButton.texture.height * ofScale/Screen.height, 1);
			// An ofxscale of -1 keeps the computed size; any other value replaces it with ofxscale
			// and ofyscale.
			if (_rects.ofxscale != -1) {
				_openFeintTex.transform.localScale = new Vector3(_rects.ofxscale, _rects.ofyscale, 1);
			}
			_openFeintTex.texture = _openFeintButton.texture;
			rectCurrentY += _buttonSpacing + _buttonSize.y;
		}
		_exitButton.buttonRect = new Rect(bx, rectCurrentY, _buttonSize.x, _buttonSize.y);
		rectCurrentY += _buttonSpacing + _buttonSize.y;
	}
	
	private void InitPauseMenuSprites()
	{
		// A new parent object is made on each showing and placed on the same layer the Start loop
		// picks.
		_menuGO = new GameObject("Pause menu");
		_menuGO.transform.parent = this.gameObject.transform;
		_menuGO.transform.position = new Vector3(0, 0, 10);
		for(int i=0; i<32; i++)
		{
			int layerMask = 1 << i;
			if ((_UILayer.value & layerMask) == layerMask)
			{
				_menuGO.layer = i;
				break;
			}
		}

		Rect uvCoords;
		GameObject bgPrefab = Resources.Load(Platform.GetInstance().qualitySubfolder + "/User Interface/PaperBackground") as GameObject;
		// If the quality subfolder has a PaperBackground prefab, it is used as a GUITexture sized
		// in viewport fractions. Otherwise an atlas sprite covering _screenRect is drawn on the
		// BACKGROUND layer.
		if(!bgPrefab)
		{
			uvCoords = UIAtlasGenRects.Rectangle(_pauseMenuBackgroundSpriteName);
			_pauseMenuBackgroundSprite = _spriteManager.AddSprite(_menuGO, _screenRect.width, _screenRect.height, (int)uvCoords.x, (int)uvCoords.yMax, (int)uvCoords.width, (int)uvCoords.height);
			_pauseMenuBackgroundSprite.SetDrawLayer((int)DRAW_ORDER.BACKGROUND);
		}
		else
		{
			var rect = _screenRect;
			_bgTexture = ((GameObject)Instantiate(bgPrefab)).guiTexture;
			_bgTexture.transform.localScale = new Vector3(rect.width/Screen.width, rect.height/Screen.height, 1);
			_bgTexture.transform.position = new Vector3((rect.x + rect.width/2)/Screen.width, 1-(rect.y + rect.height/2)/Screen.height, 0);
			_bgTexture.pixelInset = new Rect(0,0,0,0);
			_bgTexture.enabled = true;
		}

		if (_menuItems != null)
		{
			foreach (PauseMenuItem button in _menuItems)
			{
				if (button != null)
				{
					button.buttonSprite = new StretchBGSprite();
					button.buttonSprite.spriteName = _pauseMenuButtonSpriteName;
					// Each item is given both sprite names, so it can switch to the disabled look
					// itself.
					button.ButtonSpriteNameEnabled = _pauseMenuButtonSpriteName;
					button.ButtonSpriteNameDisabled = _pauseMenuButtonSpriteNameDisabled;
					button.buttonSprite.ShowBGSprite(_spriteManager, _menuGO, _UILayer, (int)DRAW_ORDER.OVERLAY_BUTTONS, button.buttonRect);
				}
			}
		}
		if (_openFeintButton != null && Platform.GetInstance().useOpenFeint)
		{
			_openFeintButton.buttonSprite = new StretchBGSprite();
			_openFeintButton.buttonSprite.spriteName = _pauseMenuButtonSpriteName;
			_openFeintButton.buttonSprite.ShowBGSprite(_spriteManager, _menuGO,_UILayer, (int)DRAW_ORDER.OVERLAY_BUTTONS, _openFeintButton.buttonRect);
		}
		if (_exitButton != null)
		{
			_exitButton.buttonSprite = new StretchBGSprite();
			_exitButton.buttonSprite.spriteName = _pauseMenuButtonSpriteName;
			_exitButton.buttonSprite.ShowBGSprite(_spriteManager, _menuGO, _UILayer, (int)DRAW_ORDER.OVERLAY_BUTTONS, _exitButton.buttonRect);
		}
	}
	
	/// <summary>
	/// Rebuilds each item's sprite at its current rect. This needs the menu to be showing, because
	/// cleanup sets every buttonSprite to null.
	/// </summary>
	protected void UpdatePauseMenuSprites()
	{
		if (_menuItems != null)
		{
			foreach (PauseMenuItem button in _menuItems)
			{
				button.buttonSprite.HideBGSprite();
				button.buttonSprite.ShowBGSprite(_spriteManager, _menuGO, _UILayer, (int)DRAW_ORDER.OVERLAY_BUTTONS, button.buttonRect);
			}
		}
	}
	
	private void CleanupPauseMenuSprites()
	{
		// The background was made either as a GUITexture or as an atlas sprite, so at most one of
		// these branches has something to free.
		if (_bgTexture != null)
		{
			Destroy(_bgTexture.gameObject);
			_bgTexture = null;
		}
		else if (_pauseMenuBackgroundSprite != null)
		{
			_spriteManager.RemoveSprite(_pauseMenuBackgroundSprite);
			_pauseMenuBackgroundSprite = null;
		}
		if (_menuItems != null)
		{
			foreach (PauseMenuItem button in _menuItems)
			{
				if (button.buttonSprite != null)
				{
					button.buttonSprite.HideBGSprite();
					button.buttonSprite = null;
				}
			}
		}
		if (_exitButton != null && _exitButton.buttonSprite != null)
		{
			_exitButton.buttonSprite.HideBGSprite();
			_exitButton.buttonSprite = null;
		}
		if (_openFeintButton != null && _openFeintButton.buttonSprite != null)
		{
			_openFeintButton.buttonSprite.HideBGSprite();
			_openFeintButton.buttonSprite = null;
		}
		if (_openFeintTex != null)
		{
			// The dashboard texture is only disabled, and is reused on the next showing.
			_openFeintTex.enabled = false;
		}
	}
	#endregion
}
