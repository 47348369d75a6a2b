using UnityEngine;

using System.Collections;

/// <summary>
/// Handles setting up and tearing down the Detail Info Screen.  The actual content of the screen
/// is handled in DetailedInfo.cs
/// </summary>
public class DetailedInfoScreen : MonoBehaviour, IInputObject
{
	/// <summary>
	/// The draw order of the sprites on this screen.  SpriteManager will use these constants
	/// to set the draw layer of the sprites it creates.
	/// </summary>
	public enum DRAW_ORDER
	{
		/// <summary>
		/// TAB and PAGE_IMAGE share 10, so tabs and page images fall on the same draw layer;
		/// TAB_IMAGE sits just above them.
		/// </summary>
		BACKGROUND=0,
		HIGHLIGHT=9,
		PAGE_IMAGE=10,
		TAB=10,
		TAB_IMAGE=11,
		OVERLAY=12
	}

	// Prefabs and component references
	public GameObject _poiDetailPrefab;				// a prefab containing PoiDetailInfo.cs
	public GameObject _squadDetailPrefab;			// prefab containing SquadDetailInfo.cs
	public GameObject _spellDetailPrefab;			// prefab containing SpellDetailInfo.cs
	public GameObject _statsDetailPrefab;			// prefab containing StatsDetailInfo.cs

	public SpriteManagerProxy _mainSpriteManager;	// main SpriteManager, renders most sprites for this screen
	public SpriteManager _portraitSpriteManager;	// used to render sprite-sheet portraits
	public GUIText _nameElement;					// GUIText element used to render the shared name field

	public LayerMask _uiLayer = 0;

	// sprite names underused in this class.  Only used when they need updating, or just passed to other classes
	public string _backgroundSpriteName;			// background sprite for the screen
	public string _tabSelectedSpriteName;			// background sprite of a selected tab
	public string _tabNormalSpriteName;				// background sprite of an unselected tab
	public string _tabImageSpellSelectedSpriteName;
	public string _tabImageSpellNormalSpriteName;
	public string _tabImageEntitySelectedSpriteName;
	public string _tabImageEntityNormalSpriteName;
	public string _dividerSpriteName;				// underline divider appearing beneath certain field values

	protected ArrayList _camerasToReset;				// used to cache cameras we disable so we can easily reset them on Cleanup()

	// text IDs used in multiple derived classes
	public string _textIDMapSpell;
	public string _textIDCombatSpell;
	public string _textIDMonolithSpell;
	public string _textIDSupportSpell;
	public string _textIDIdol;

	// screen-space values used in multiple derived classes
	public Rect _portraitScreenRect;
	public Rect _nameScreenRect;
	public Rect _rightPageContentScreenRect;
	public Rect _tabEntityScreenRect;
	public Rect _tabSpellbookScreenRect;
	public Rect _exitButtonScreenRect;

	public Vector2 _spellEntrySize;
	public Vector2 _spellEntryIconSize;
	public Vector2 _spellEntryIconOffset;
	public Vector2 _spellEntryTextOffset;
	public Vector2 _spellEntryDividerOffset;

	/// <summary>
	/// Values are in viewport units from 0 to 1, as GUITexture positions use.
	/// </summary>
	public Vector2 _guiTexturePortraitScreenPos = new Vector2(0.25f, 0.817f);

	// We'll add a delta to the y-axis of the portrait for non-portrait atlas portraits
	public float _nonPortraitYOffset;
	// we'll define a border area of the scroll pages where scrolled content is faded out
	public float _scrollAreaPadding = 20.0f;

	protected int _priority = 110;				/// specifies order of importance for input manager

	protected InputManager _inputManager;		/// handles touch input, distributes it to registered input objects

	protected BriefingInfo _info;				/// specifies which info type we're displaying

	protected DetailedInfoBase _detailedInfo;	/// component belonging to derived GameObject that contains the main contents of the screen

	// sprites for the left page
	protected Sprite _entityTab;
	protected Sprite _entityTabImage;
	protected Sprite _spellTab;
	protected Sprite _spellTabImage;
	protected Sprite _portraitSprite;

	protected Sprite _scrollBorderOverlayTop;
	protected Sprite _scrollBorderOverlayBottom;

	// for using a GUITexture instead of sprite-sheet generated portraits
	private GUITexture _portrait;

	#region IInputObject
	bool IInputObject.OnTap( int numTaps, Vector2 pos )
	{
		Platform platformInst = Platform.GetInstance();
		// flip y coords
		pos.y = Screen.height - pos.y;
		if ( platformInst.RelativeScreenRect( _exitButtonScreenRect ).Contains( pos ) )
		{
			// button clicked, we're done
			Cleanup();
			// delete ourselves
			GameObject.Destroy( this.gameObject );

			// send off an event
			Event closedEvent = new Event( EVENT_TYPES.DIS_CLOSED, this, null );
			closedEvent.Send();
		}
		// are we showing spell info?  Can't switch to tab screens if we're showing spells
		else if ( _info.type != BriefingInfo.eInfoType.SPELL && platformInst.RelativeScreenRect( _tabEntityScreenRect ).Contains( pos ) )
		{
			// we can't switch to this tab if we are there already
			if ( _info.objectRef != _detailedInfo.objectRef )
			{
				AudioMgr.GetInstance().PlayClip( "DIS_TAB_SELECT" );
				// switch tabs
				SetupDetailedInfo( _info );
			}
		}
		else if ( _info.type != BriefingInfo.eInfoType.SPELL && _info.type != BriefingInfo.eInfoType.STATS && platformInst.RelativeScreenRect( _tabSpellbookScreenRect ).Contains( pos ) )
		{
			// we can't switch to this tab if we are there already
			if ( _info.objectRef == _detailedInfo.objectRef )
			{
				// do a generic spellbook tap
				BriefingInfo spellInfo = new BriefingInfo();
				spellInfo.type = BriefingInfo.eInfoType.SPELL;
				spellInfo.objectRef = null;

				AudioMgr.GetInstance().PlayClip( "DIS_TAB_SELECT" );
				// switch tabs
				SetupDetailedInfo( spellInfo );
			}
		}
		else if ( platformInst.RelativeScreenRect( _rightPageContentScreenRect ).Contains( pos ) )
		{
			// Forward on the tap event for handling (could scroll the spellbook or something)
			_detailedInfo.HandleTap( pos );
		}
		// Always returns true, so every tap is consumed by this screen even outside its buttons.
		return true;
	}
	bool IInputObject.OnDragBegan( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{
		// Only the first listed touch drives the drag; y is flipped the same way as in OnTap.
		Vector2 p = touchPositions[ touchIndices[0] ];
		p.y = Screen.height - p.y;
		_detailedInfo.HandleDragBegan( p );
		return true;
	}
	bool IInputObject.UpdateDrag( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{
		Vector2 p = touchPositions[ touchIndices[0] ];
		p.y = Screen.height - p.y;
		_detailedInfo.HandleDragUpdate( p );
		return true;
	}
	bool IInputObject.OnDragEnded( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{
		_detailedInfo.HandleDragEnded();
		return true;
	}
	bool IInputObject.OnDragCanceled()
	{
		_detailedInfo.HandleDragEnded();
		return true;
	}
	#endregion

	#region Properties
	public InputManager inputManager
	{
		get { return _inputManager; }
		set { _inputManager = value; }
	}

	public BriefingInfo info
	{
		get { return _info; }
		set { _info = value; }
	}

	public GUIStyle textStyle
	{
		get { return FontManager.textStyleNormal; }
	}

	public GUIStyle headingStyle
	{
		get { return FontManager.headingStyle; }
	}

	public Rect dividerSpriteRect
	{
		get { return UIAtlasGenRects.Rectangle( _dividerSpriteName ); }
	}

	public int priority
	{
		get	{ return _priority;	}
		set	{ _priority = value; }
	}
	#endregion

	// Called when the more info button in Briefing is tapped
	void Start()
	{
		// set up the portrait sprite manager
		if ( _portraitSpriteManager != null )
		{
			_portraitSpriteManager.Initialize();
		}

		// pause the game
		GameManager.SetPaused( GameManager.PAUSE_FLAGS.DIS, true );

		// set up the SpriteManager
		_mainSpriteManager.Initialize();

		// set up the InputManager
		if ( _inputManager == null )
		{
		// check to see if InputManager component has been added
		_inputManager = (InputManager)( gameObject.AddComponent( typeof(InputManager) ) );
		}
		// Priority 110 sets how this screen ranks among input objects in the InputManager.
		_inputManager.RegisterInputObject( this );

		// Disable any other cameras in our tree
		_camerasToReset = new ArrayList();
		Camera[] allCameras = Camera.allCameras;
		foreach(Camera mainCamera in allCameras)
		{
			// Skips this screen's own camera and cameras parented directly to it; only cameras
			// that were enabled are cached, so Cleanup re-enables exactly those and leaves
			// already-disabled ones off.
			if( mainCamera != gameObject.camera
				&& mainCamera.enabled
				&& mainCamera.transform.parent != this.transform )
			{
				_camerasToReset.Add( mainCamera );
				mainCamera.enabled = false;
			}
		}

		// Set up all cameras in our tree
		Component[] myCameras = this.GetComponentsInChildren( typeof(Camera) );
		foreach ( Camera cam in myCameras )
		{
			if ( cam.isOrthoGraphic )
			{
				// Half the screen height makes one world unit equal one pixel, which the position
				// math in AddSprite and UpdateSpritePosition relies on.
				cam.orthographicSize = Screen.height / 2.0f;
			}
		}

		// add the background
		if ( _backgroundSpriteName != string.Empty )
		{
			AddSprite( _backgroundSpriteName, new Rect( 0, 0, Screen.width, Screen.height ), DRAW_ORDER.BACKGROUND, true, true );
		}
		AddScrollBorderOverlays();

		// if we're showing POI, Spell, or  Squad, info, we're using a left-side set of tabs (no tabs if we're showing stats or spell info)
		if ( _info.type != BriefingInfo.eInfoType.SPELL && _info.type != BriefingInfo.eInfoType.STATS)
		{
			// tab stuff
			// need a tab sprite and a highlight sprite for the proxies and spells tab
			Platform platform = Platform.GetInstance();
			_entityTab = AddSprite( _tabSelectedSpriteName, platform.RelativeScreenRect( _tabEntityScreenRect ), DRAW_ORDER.PAGE_IMAGE, false, true );
			_entityTabImage = AddSprite( _tabImageEntitySelectedSpriteName, platform.RelativeScreenRect( _tabEntityScreenRect ), DRAW_ORDER.TAB_IMAGE, false, true );
			_spellTab = AddSprite( _tabNormalSpriteName, platform.RelativeScreenRect( _tabSpellbookScreenRect ), DRAW_ORDER.PAGE_IMAGE, false, true );
			_spellTabImage = AddSprite( _tabImageSpellNormalSpriteName, platform.RelativeScreenRect( _tabSpellbookScreenRect ), DRAW_ORDER.TAB_IMAGE, false, true );
		}

		// now set the right-hand side of the screen with the proper info (the function switches sprite setup based on _info.type)
		SetupDetailedInfo();

		// play entry sound
		AudioMgr.GetInstance().PlayClip( "DIS_APPEAR" );

		// send off an event
		Event openedEvent = new Event( EVENT_TYPES.DIS_OPENED, this, null );
		openedEvent.Send();
	}

	public void Cleanup()
	{
		// reset all the other cameras
		foreach ( Camera cam in _camerasToReset )
		{
			cam.enabled = true;
		}
		// delete detailed info if it exists
		Destroy( _detailedInfo.gameObject );

		// cleanup input
		_inputManager.UnregisterInputObject( this );
		AudioMgr.GetInstance().PlayClip( "DIS_DISAPPEAR" );
		// unpause the game
		GameManager.SetPaused( GameManager.PAUSE_FLAGS.DIS, false );
	}

	/// <summary>
	/// Set up (or change) the detailed info on the screen depending on the tab the user selected
	/// </summary>
	public void SetupDetailedInfo()
	{
		SetupDetailedInfo( _info );
	}
	
	/// <summary>
	/// Set up (or change) the detailed info on the screen depending on the tab the user selected
	/// </summary>
	/// <param name="info">The type of data the screen will be displaying</param>
	public void SetupDetailedInfo( BriefingInfo info )
	{
		// delete detailed info if it exists
		if ( _detailedInfo != null )
		{
			// The old page is destroyed before the new one is created, so only one
			// DetailedInfoBase child is ever shown at a time.
			DestroyObject( _detailedInfo.gameObject );
		}

		// play tab sprites only if we're viewing entity info
		if ( _info.type != BriefingInfo.eInfoType.SPELL && _info.type != BriefingInfo.eInfoType.STATS )
		{
			// now update the sprites to mark the active tab
			if ( info.type == BriefingInfo.eInfoType.SPELL )
			{
				// update the tab sprites
				UpdateSprite( _entityTab, _tabNormalSpriteName );
				UpdateSprite( _entityTabImage, _tabImageEntityNormalSpriteName );
				UpdateSprite( _spellTab, _tabSelectedSpriteName );
				UpdateSprite( _spellTabImage, _tabImageSpellSelectedSpriteName );
			}
			else
			{
				// update the tab sprites
				UpdateSprite( _entityTab, _tabSelectedSpriteName );
				UpdateSprite( _entityTabImage, _tabImageEntitySelectedSpriteName );
				UpdateSprite( _spellTab, _tabNormalSpriteName );
				UpdateSprite( _spellTabImage, _tabImageSpellNormalSpriteName );
			}
		}

		GameObject detailedInfoInstance = null;
		switch ( info.type )
		{
			case BriefingInfo.eInfoType.HERO:
				detailedInfoInstance = (GameObject)GameObject.Instantiate( _squadDetailPrefab );
				break;
			case BriefingInfo.eInfoType.MONSTER:
				detailedInfoInstance = (GameObject)GameObject.Instantiate( _squadDetailPrefab );
				break;
			case BriefingInfo.eInfoType.POI:
				// we want to check and see if the poi is a squad, and use the squad prefab if so
				if ( info.objectRef.GetComponent( typeof(Squad) ) != null )
				{
					detailedInfoInstance = (GameObject)GameObject.Instantiate( _squadDetailPrefab );
				}
				else
				{
					detailedInfoInstance = (GameObject)GameObject.Instantiate( _poiDetailPrefab );
				}
				break;
			case BriefingInfo.eInfoType.SPELL:
				detailedInfoInstance = (GameObject)GameObject.Instantiate( _spellDetailPrefab );
				break;
			case BriefingInfo.eInfoType.STATS:
				detailedInfoInstance = (GameObject)GameObject.Instantiate( _statsDetailPrefab );
				break;
		}
		// If info.type matches no case the instance stays null and this line throws, so every info
		// type must have a case above.
		detailedInfoInstance.transform.parent = this.transform;
		_detailedInfo = (DetailedInfoBase)(detailedInfoInstance.GetComponent( typeof(DetailedInfoBase) ));
		_detailedInfo.screenBase = this;
		_detailedInfo.objectRef = info.objectRef;
	}

	private void AddScrollBorderOverlays()
	{
		if ( _backgroundSpriteName == string.Empty )
		{
			return;
		}
		
		Rect bgRect = UIAtlasGenRects.Rectangle( _backgroundSpriteName );
		Platform platform = Platform.GetInstance();
		
		// top overlay
		Rect newSpriteRect = bgRect;
		// Top overlay: a strip of the background image above the scroll area, drawn at OVERLAY
		// order so content scrolled past the top edge is hidden behind it.
		newSpriteRect.x += _rightPageContentScreenRect.x;
		newSpriteRect.width = _rightPageContentScreenRect.width;
		// The height equals the scroll area's top y, so the strip runs from the screen top down to
		// where content starts.
		newSpriteRect.height = _rightPageContentScreenRect.y;
		Rect newScreenRect = newSpriteRect;
		newScreenRect.x = _rightPageContentScreenRect.x;
		newScreenRect.y = 0;
		
		// Not scaled and not centered, so its size comes from atlas pixels converted to screen
		// width.
		_scrollBorderOverlayTop = AddSprite( newSpriteRect, platform.RelativeScreenRect( newScreenRect ), DRAW_ORDER.OVERLAY, false, false );
		
		// bottom overlay
		newSpriteRect.y = ( bgRect.y + _rightPageContentScreenRect.yMax );
		newSpriteRect.height = Screen.height - _rightPageContentScreenRect.yMax;
		newScreenRect.y = _rightPageContentScreenRect.yMax;
		newScreenRect.height = newSpriteRect.height;
		
		_scrollBorderOverlayBottom = AddSprite( newSpriteRect, platform.RelativeScreenRect( newScreenRect ), DRAW_ORDER.OVERLAY, false, false );
	}

	/// <summary>
	/// Encapsulates drawing sprites from the main atlas on this screen
	/// </summary>
	/// <param name="spriteName">sprite name matching a name from the UIAtlasGenRects library</param>
	/// <param name="screenCoords">bounding rect on screen this sprite will appear in</param>
	/// <param name="layer">draw layer of the sprite</param>
	public Sprite AddSprite( string spriteName, Rect screenCoords, DRAW_ORDER layer, bool scaleSprite, bool centerSprite )
	{
		Rect spriteCoords = UIAtlasGenRects.Rectangle( spriteName );
		return AddSprite( spriteCoords, screenCoords, layer, scaleSprite, centerSprite );
	}

	public Sprite AddSprite( Rect spriteCoords, Rect screenCoords, DRAW_ORDER layer, bool scaleSprite, bool centerSprite )
	{
		GameObject go = new GameObject();
		go.transform.parent = transform;
		
		// When not scaling, the atlas pixel size is converted by the ratio of the real screen
		// width to the platform's reference width, and the same width ratio is used for height so
		// the aspect of the atlas image is kept.
		float scaleX = scaleSprite ? screenCoords.width : spriteCoords.width * Screen.width / Platform.GetInstance().screenWidth;
		float scaleY = scaleSprite ? screenCoords.height : spriteCoords.height * Screen.width / Platform.GetInstance().screenWidth;
		
		//...remembering x and y are opposite from Unity screen space values
		//..here is the logic to set it properly in centered mode.
		float posX;
		float posY;
		// sometimes we don't want to center sprites
		if ( centerSprite )
		{
			// this logic assumes the sprite width/height were specified in FULL screenCoords, i.e. not scaled
			posX = screenCoords.x + ( ( screenCoords.width - Screen.width ) / 2.0f );
			// Screen space has y growing downward while the camera's world y grows upward, so y is
			// subtracted; with a 1024x768 screen and a 200-high rect at y=100, posY = (768-200)/2
			// - 100 = 184.
			posY = ( Screen.height - screenCoords.height ) / 2.0f - screenCoords.y;
		}
		else
		{
			// sprite width/height are scaled now
			posX = screenCoords.x + ( ( scaleX - Screen.width ) / 2.0f );
			posY = ( Screen.height - scaleY ) / 2.0f - screenCoords.y;
		}
		go.transform.position = new Vector3( posX, posY, 10.0f );
		
		// set the sprite to the given UILayer
		for (int i = 0; i < 32; ++i)
		{
			// Picks the lowest set bit of _uiLayer as the GameObject layer; with a zero mask the
			// loop finds nothing and the object stays on the default layer.
			if ( ( _uiLayer.value & (1 << i) ) == (1 << i) )
			{
				go.layer = i;
				break;
			}
		}
		
		// create a new sprite, specifying its bounds in owning spritesheet
		// FYI: the UV mappings are reversed on the y axis for this call only, since
		// we pass in the upperleft coordinates
		Sprite newSprite = _mainSpriteManager.AddSprite( go, scaleX, scaleY, (int)spriteCoords.x, (int)spriteCoords.yMax,
			(int)spriteCoords.width, (int)spriteCoords.height, false );
		
		newSprite.SetDrawLayer( (int)layer );
		
		return newSprite;
	}

	/// <summary>
	/// Update the sprite on screen.
	/// </summary>
	/// <param name="sprite">previously created sprite reference</param>
	/// <param name="screenRect">on-screen bounds where sprite will occupy</param>
	public void UpdateSpritePosition( Sprite sprite, Rect screenRect )
	{
		// Uses the same centered mapping as AddSprite in centered mode; Transform() is needed for
		// the sprite manager to pick up the new position.
		sprite.client.transform.position = new Vector3( screenRect.x + ( ( screenRect.width - Screen.width ) / 2.0f ),
			( Screen.height - screenRect.height ) / 2.0f - screenRect.y, 10.0f );
		sprite.Transform();
	}

	// Portrait is drawn in two ways - either as a sprite from the portrait spritesheet, or as
	//  a sprite from the main sheet.  If the portrait name is in the portrait library, we presume
	//  we're drawing it from the portrait spritesheet
	/// <summary>
	///	Sets the portrait graphic that appears on the left page of the screen. 
	/// The preferred method is pulling the sprite data from the portrait spritesheet (the usePortraitAtlas param),
	///  but it's also possible to just use a single image (not part of any spritesheet)
	/// </summary>
	/// <param name="spriteName">name of sprite, either from UIPortraitsRects or UIAtlasGenRects</param>
	/// <param name="usePortraitAtlas">true if we're using UIPortraitsRects, false for UIAtlasGenRects</param>
	public void SetPortrait( string spriteName, bool usePortraitAtlas, bool flipHorizontally, Vector2 spriteCenterOffset, float spriteScale )
	{
		// remove the sprite if it already exists
		if ( _portraitSprite != null )
		{
			RemoveSprite( _portraitSprite );
			_portraitSprite = null;
		}
		
		// remove the guitexture if it exists
		if ( _portrait != null )
		{
			Destroy( _portrait );
			_portrait = null;
		}
		
		// if the spritename is an empty string, we presume we donlt want a portrait
		if ( spriteName == string.Empty )
		{
			return;
		}

		// set up the rectangle for the portrait
		Rect rect = Platform.GetInstance().RelativeScreenRect( _portraitScreenRect );

		// portrait atlas portraits are 1/2 the size of standard atlas portraits (they contain extra padding to fill the background
		//  regardless of the shape the portrait is, so we need to draw them single-sized
		if ( usePortraitAtlas )
		{
			Rect portraitSpriteRect = UIPortraitsRects.Rectangle( spriteName );
			
			GameObject portraitSpriteInstance = new GameObject( "Portrait" );
			portraitSpriteInstance.transform.parent = transform;
			
			float scaleX = rect.width;
			float scaleY = rect.height;
			
			float posX = rect.x + ( ( rect.width - Screen.width ) / 2.0f );
			float posY = ( Screen.height - rect.height ) / 2.0f - rect.y;
			portraitSpriteInstance.transform.position = new Vector3( posX, posY, 1.0f );
			
			// set the sprite to the given UILayer
			for ( int i = 0; i < 32; ++i )
			{
				if ( ( _uiLayer.value & ( 1 << i ) ) == ( 1 << i ) )
				{
					portraitSpriteInstance.layer = i;
					break;
				}
			}

			// A portrait prefab in Resources takes priority; only when it is missing is the
			// portrait spritesheet entry used.
			GameObject guiTextureObject = Resources.Load( Platform.GetInstance().qualitySubfolder + "/Portraits/" + spriteName ) as GameObject;
			if (guiTextureObject != null)
			{
				GameObject guiTextureInstance = Instantiate( guiTextureObject ) as GameObject;
				_portrait = guiTextureInstance.guiTexture;
				if ( _portrait != null )
				{
					guiTextureInstance.transform.parent = transform;
					// An inset x of exactly 56 in the prefab keeps that left offset; any other
					// value is reset to 0, and the size inset is cleared so the transform scale
					// alone sets the size.
					bool isLeft = _portrait.pixelInset.x == 56;
					_portrait.pixelInset = new Rect( isLeft ? 56 : 0, 0, 0, 0 );
					// Scaling by texture size over 1024x768 keeps the texture's pixel proportions
					// against that reference resolution.
					guiTextureInstance.transform.localScale = new Vector3( _portrait.texture.width / 1024.0f, _portrait.texture.height / 768.0f, 1.0f );
					guiTextureInstance.transform.position = new Vector3( _guiTexturePortraitScreenPos.x, _guiTexturePortraitScreenPos.y, 100.0f );
				}
			}
			else
			{
				// create a new sprite, specifying its bounds in owning spritesheet
				// FYI: the UV mappings are reversed on the y axis for this call only, since
				// we pass in the upperleft coordinates
				_portraitSprite = _portraitSpriteManager.AddSprite( portraitSpriteInstance, scaleX, scaleY, (int)portraitSpriteRect.x, (int)portraitSpriteRect.yMax,
				                                                   (int)portraitSpriteRect.width, (int)portraitSpriteRect.height, false );
				// Draw layer 10000 places the portrait above every DRAW_ORDER value.
				_portraitSprite.SetDrawLayer( 10000 );
			}
		}
		else
		{
			Rect portraitSpriteRect = UIAtlasGenRects.Rectangle( spriteName );
			
			GameObject portraitSpriteInstance = new GameObject( "Portrait" );
			portraitSpriteInstance.transform.parent = transform;

			float scaleX = portraitSpriteRect.width * spriteScale;
			float scaleY = portraitSpriteRect.height * spriteScale;
			
			// apply the true scale of the portrait, since we're not using the GUITexture - for some reason the GUITexture now scales
			//  relative to the rendered size of the portrait, which is not the value we need
			spriteCenterOffset = Platform.GetInstance().RelativeScreenPos( spriteCenterOffset );
			
			// A horizontal flip mirrors the offset in x as well, so the flipped image stays
			// centered on the same point.
			float posX = rect.x + ( ( rect.width - Screen.width ) / 2.0f ) + ( flipHorizontally ? -spriteCenterOffset.x * spriteScale : spriteCenterOffset.x * spriteScale );
			float posY = ( Screen.height - rect.height ) / 2.0f - rect.y - ( spriteCenterOffset.y * spriteScale ) - _nonPortraitYOffset;
			portraitSpriteInstance.transform.position = new Vector3( posX, posY, 1.0f );

			// set the sprite to the given UILayer
			for ( int i = 0; i < 32; ++i )
			{
				if ( ( _uiLayer.value & ( 1 << i ) ) == ( 1 << i ) )
				{
					portraitSpriteInstance.layer = i;
					break;
				}
			}
			
			if ( flipHorizontally )
			{
				// create a new sprite, specifying its bounds in owning spritesheet
				// FYI: the UV mappings are reversed on the y axis for this call only, since
				// we pass in the upperleft coordinates
				_portraitSprite = _mainSpriteManager.AddSprite( portraitSpriteInstance, scaleX, scaleY,
					(int)portraitSpriteRect.xMax, (int)portraitSpriteRect.yMax,
					-(int)portraitSpriteRect.width, (int)portraitSpriteRect.height, false );
			}
			else
			{
				_portraitSprite = _mainSpriteManager.AddSprite( portraitSpriteInstance, scaleX, scaleY, (int)portraitSpriteRect.x, (int)portraitSpriteRect.yMax,
					(int)portraitSpriteRect.width, (int)portraitSpriteRect.height, false );
			}
			
			_portraitSprite.SetDrawLayer( (int)DRAW_ORDER.PAGE_IMAGE );
			// perform the actual transform only when we need the sprite updated
			_portraitSprite.Transform();
		}
	}

	/// <summary>
	/// Update a sprite that was previously created, changing its UV coordinates to those
	/// from the atlas rect map the newSpriteName maps to
	/// </summary>
	/// <param name="sprite">previously created sprite reference</param>
	/// <param name="newSpriteName">new sprite name that is a key in UIAtlasGenRects</param>
	public void UpdateSprite( Sprite sprite, string newSpriteName )
	{
		Rect spriteCoords = UIAtlasGenRects.Rectangle( newSpriteName );
		
		// Only the UVs change; position and size stay as they were created, so the new atlas image
		// should match the old one's dimensions.
		sprite.lowerLeftUV = _mainSpriteManager.PixelCoordToUVCoord( (int)spriteCoords.x, (int)spriteCoords.yMax );
		sprite.uvDimensions = _mainSpriteManager.PixelSpaceToUVSpace( (int)spriteCoords.width, (int)spriteCoords.height );
	}

	public void RemoveSprite( Sprite sprite )
	{
		if ( sprite != null )
		{
			// remove from spritemanager
			DestroyObject ( sprite.client.gameObject );
			sprite.manager.RemoveSprite( sprite );
		}
	}
}
