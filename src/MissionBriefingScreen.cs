/*
 * Lists the current level type's missions, grouped under chapter headings, in a scrolling
 * immediate-mode GUI list. Tapping a mission either starts it or, for a campaign mission that has
 * a save or checkpoint, opens a Continue / Checkpoint / Restart / Cancel box. Start and OnEnable
 * both run Init, which loads the shared box layout once, registers for input and turns the level
 * selection data into ChapterData and LevelData lists. OnGUI draws those lists and stores each
 * mission's y position, and OnTap hit-tests against those stored positions, so taps can only match
 * missions that have been drawn at least once. Drag callbacks move the same scroll position that
 * OnGUI passes to the scroll view.
 */
using System;
using System.Collections;
using UnityEngine;


/// <summary>
/// GetLevelSelectionData, called in Init, is not declared here, so it comes from the LevelSelector
/// base.
/// </summary>
public class MissionBriefingScreen : LevelSelector, IInputObject
{
	#region vars - editor exposed.
	public InputManager _inputManager;

	public Vector2 chapterHeadingSize;
	public Vector2 buttonSize;

	public Rect backButtonRect;
	public Rect scrollViewRect;
	public Rect levelImageRect;
	public Rect levelImageShadowRect;
	public Rect levelTitleRect;
	public Rect levelDescriptionRect;

	public Texture2D chapterHeadingTexture;
	public Texture2D itemBackgroundTexture;
	public Texture2D buttonTextureEnabled;
	public Texture2D buttonTextureDisabled;
	public Texture2D missionCompleted;

	public GUITexture _confirmationBoxBackground;
	public GUITexture _confirmationCheckpointButton;

	private bool _isShowingConfirmation = false; // when true, replace title labels with confirmation labels.

	/// <summary>
	/// Only Start sets this. Unity calls OnEnable, and so Init, before Start, and until then Init
	/// only loads the rects and skips registration and parsing.
	/// </summary>
	private bool _started = false;
	#endregion

	#region vars - internal.
	/// <summary>
	/// When the confirmation box is hidden, a non-null value means a load is under way and OnTap
	/// ignores taps. While the box is shown, OnGUI reads its string table key for the title.
	/// </summary>
	private LevelManager.LevelInfo _levelToLoad = null;
	/// <summary>
	/// Decides whether the Checkpoint button reacts to taps and whether it shows the enabled or
	/// disabled texture.
	/// </summary>
	private bool _hasCheckpoint = false;

	private  MissionBriefingScreenRects _rects;

	private Vector2 _fileScrollPos = Vector2.zero; // scrollview pos for levels 
	private ArrayList _chapters;

	private bool _loadedRects = false;
	private int _numMissionsCached = 1; // number of level datas, to determine the scroll area
	public float _scrollAreaPadding = 20.0f;

	/// <summary>
	/// Set by OnDragBegan and cleared when a drag ends or is canceled. UpdateDrag scrolls only
	/// while it is set.
	/// </summary>
	private bool _bDragging = false;
	/// <summary>
	/// Held in GUI space, with y measured down from the top of the screen.
	/// </summary>
	private Vector2 _lastDragPos = new Vector2();
	#endregion

	#region class - level data

	public class LevelData
	{
		public string title;
		public string description;
		public Texture2D icon;
		public Texture2D shadowIcon;
		public string key;
		public bool locked;
		public bool availableInLite;
		public float yPos; // the LOADED yPos. used for position testing.
		/// <summary>
		/// A placeholder can be tapped even when it is locked. In campaign mode the tap then does
		/// nothing unless the build is not lite and the player owns the placeholder's DLC.
		/// </summary>
		public bool isUpsellPlaceholder;
		public string upsellDlcPackage = string.Empty;
	}

	public class ChapterData
	{
		public string title;
		public ArrayList levels;
	}
	#endregion

	#region IInputObject members
	/// <summary>
	/// The first touch's change in GUI y is added to the scroll offset. For example, if the finger
	/// moves up from y 300 to y 270, yDelta is 30 and the list scrolls 30 units further down.
	/// </summary>
	bool IInputObject.UpdateDrag( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{		
		if( _bDragging && Platform.GetInstance().padScrollViews )
		{
			Vector2 dragPos = touchPositions[ touchIndices[ 0 ]];
			dragPos.y = Screen.height - dragPos.y;
			float yDelta = _lastDragPos.y - dragPos.y;
			_fileScrollPos.y += yDelta;
			_lastDragPos = dragPos;
		}

		return true;
	}


	bool IInputObject.OnTap( int numTaps, Vector2 pos )
	{
		// A chosen level with no confirmation box open can only mean a load has started.
		if( !_isShowingConfirmation && _levelToLoad != null )
		{
			// we are loading a level, don't accept input.
			// (condition can be met if the user rapid-taps a level while the loading screens are going to that level.
			return true; 
		}

		Vector2 i_pos = pos;
		// Touch positions count y from the bottom of the screen, while GUI rects count from the
		// top, so y is flipped.
		i_pos.y = Screen.height - i_pos.y;

		if( _isShowingConfirmation )
		{
			// continue
			if( Platform.GetInstance().RelativeScreenRect( _rectConfirmationContinue ).Contains( i_pos ) )
			{
				AudioMgr.GetInstance().PlayClip( "BUTTON_PRESS" );
				// Continue, Checkpoint and Restart differ only in the two flags passed,
				// (false,false), (false,true) and (true,false).
				FrontEnd.SetLevelSelected( _levelToLoad, false, false );
			}
			else if( Platform.GetInstance().RelativeScreenRect( _rectConfirmationCheckpoint ).Contains( i_pos ) )
			{
				// Without a checkpoint the button keeps its disabled texture and taps on it do
				// nothing.
				if( _hasCheckpoint )
				{
					AudioMgr.GetInstance().PlayClip( "BUTTON_PRESS" );
					FrontEnd.SetLevelSelected( _levelToLoad, false, true );
				}
			}
			else if( Platform.GetInstance().RelativeScreenRect( _rectConfirmationRestart ).Contains( i_pos ) )
			{
				AudioMgr.GetInstance().PlayClip( "BUTTON_PRESS" );
				FrontEnd.SetLevelSelected( _levelToLoad, true, false );
			}
			else if( Platform.GetInstance().RelativeScreenRect( _rectConfirmationCancel ).Contains( i_pos ) )
			{
				AudioMgr.GetInstance().PlayClip( "BUTTON_PRESS" );
				// Clearing the level together with the box lets the loading guard at the top pass
				// again.
				_levelToLoad = null;
				_confirmationBoxBackground.gameObject.SetActiveRecursively( false );
				_isShowingConfirmation = false;
			}
		}
		else
		{
			if( Platform.GetInstance().RelativeScreenRect( backButtonRect ).Contains( i_pos ) )
			{
				AudioMgr.GetInstance().PlayClip( "BUTTON_PRESS" );
				FrontEnd.levelSelectShowing = false;
			}
			else
			{
				// The tap is moved into scroll-content space: subtract the scaled list origin and
				// add the scroll offset. With the list at y 100 and scrolled 50, a screen tap at y
				// 180 becomes content y 130.
				Rect sv = Platform.GetInstance().RelativeScreenRect( scrollViewRect );
				Vector2 ip = i_pos;
				ip.x -= sv.x;
				ip.y -= sv.y;
				ip.y += _fileScrollPos.y;

				LevelData levelDataForSelection = null;
				// Only y is tested, so any x inside the list counts.
				Rect levelRect = new Rect( 0.0f, 0.0f, buttonSize.x, buttonSize.y );
				// determine which level data we sent.
				for( int i = 0; i < _chapters.Count; ++i )
				{
					ChapterData cd = _chapters[ i ] as ChapterData;

					for( int k = 0; k < cd.levels.Count; ++k )
					{
						LevelData ld = cd.levels[ k ] as LevelData;
						// yPos is the unscaled content position cached by OnGUI, and it is scaled
						// here together with buttonSize.
						levelRect.y = ld.yPos;
						Rect r = Platform.GetInstance().RelativeScreenRect( levelRect );
						// The top edge is excluded and the bottom edge included. With unit scale,
						// a 40-tall heading and 100-tall buttons, the first mission covers
						// (40,140], so content y 130 selects it and a tap on a heading selects
						// nothing.
						if( ip.y > r.y && ip.y <= r.yMax )
						{
							levelDataForSelection = ld;
							break;
						}
					}
					if( levelDataForSelection != null )
					{
						break;
					}
				}

				// Locked missions are ignored unless they are buy-now placeholders; a tap above the list selects none.
				if( levelDataForSelection != null && i_pos.y >= sv.y && ( !levelDataForSelection.locked || levelDataForSelection.isUpsellPlaceholder ) )
				{
					AudioMgr.GetInstance().PlayClip( "BUTTON_PRESS" );

					// The list entry is found by matching its filename to the mission key.
					foreach( LevelManager.LevelInfo li in LevelManager.GetInstance().levelList )
					{
						if( li == null ) continue;

						if( li.filename == levelDataForSelection.key )
						{
							switch( LevelManager.GetInstance().currentLevelType )
							{
								case LevelManager.LevelType.CAMPAIGN:
								{
									// This break leaves the switch, so a placeholder for a lite
									// build or an unowned DLC gives only the button sound.
									if( ( ( IsLite || !Platform.GetInstance().OwnsDLC( li.dlcPackage ) ) && levelDataForSelection.isUpsellPlaceholder ) )
									{
										break;
									}

									_levelToLoad = li;
									_hasCheckpoint = LevelManager.HasCheckpointForLevel( _levelToLoad.filename );
									// A checkpoint or a save needs the player to choose how to
									// start. Otherwise the level starts at once.
									if( _hasCheckpoint || LevelManager.HasSaveForLevel( _levelToLoad.filename ) )
									{
										_confirmationBoxBackground.gameObject.SetActiveRecursively( true );
										_confirmationCheckpointButton.texture = _hasCheckpoint ? buttonTextureEnabled : buttonTextureDisabled;
										_isShowingConfirmation = true;
									}
									else
									{
										// Uses the same flags as the Restart button.
										FrontEnd.SetLevelSelected( _levelToLoad, true, false );
									}
								}
								break;


								case LevelManager.LevelType.MULTIPLAYER:
								{
									// Multiplayer levels skip the confirmation box and use the
									// Continue flags.
									FrontEnd.SetLevelSelected( li, false, false );
								}
								break;
								
							}
						}
					}
				}
			}
		}

		return true;
	}

	bool IInputObject.OnDragBegan( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{		
		Vector2 dragPos = touchPositions[ touchIndices[ 0 ]];
		dragPos.y = Screen.height - dragPos.y;

		_bDragging = true;
		_lastDragPos = dragPos;

		return true;
	}

	bool IInputObject.OnDragEnded( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{
		_bDragging = false;
		return true;
	}

	bool IInputObject.OnDragCanceled()
	{
		_bDragging = false;
		return true;
	}

	protected int _priority = 2000;
	int IInputObject.priority
	{
		get{ return _priority; }
		set{ _priority = value; }
	}
	#endregion

	#region rects
	/// <summary>
	/// These forward to the loaded MissionBriefingScreenRects component and can only be read after
	/// Init has run LoadRects.
	/// </summary>
	public Rect _rectConfirmationTitle
	{
		get { return _rects._rectConfirmationTitle; }
	}

	public Rect _rectConfirmationContinue
	{
		get { return _rects._rectConfirmationContinue; }
	}

	public Rect _rectConfirmationCheckpoint
	{
		get { return _rects._rectConfirmationCheckpoint; }
	}

	public Rect _rectConfirmationRestart
	{
		get { return _rects._rectConfirmationRestart; }
	}

	public Rect _rectConfirmationCancel
	{
		get { return _rects._rectConfirmationCancel; }
	}
	#endregion

	#region functions - loading
	/// <summary>
	/// Reads the confirmation box layout from a prefab resource shared with other mission select
	/// screens.
	/// </summary>
	private void LoadRects()
	{
		GameObject go = Platform.GetInstance().LoadResource( "User Interface/MissionBriefingScreenRects") as GameObject;
		_rects = go.GetComponent<MissionBriefingScreenRects >();
	}
	#endregion


	// Use this for initialization
	public void Start () 
	{
		_started = true;
		Init();
	}


	#region functions - init

	private	void Init()
	{
		// The flag keeps the prefab from being loaded again each time the object is re-enabled.
		if( !_loadedRects )
		{
			_loadedRects = true;
			LoadRects();
		}

		if( _started )
		{
			_inputManager.RegisterInputObject( this );
	
			// _chapters is rebuilt on every enable after Start, so ownership or lite changes show
			// up when the screen is shown again.
			ParseLevelData( GetLevelSelectionData( LevelManager.GetInstance().currentLevelType ) );

			_levelToLoad = null;

			_confirmationBoxBackground.gameObject.SetActiveRecursively( false );
		}
	}
	#endregion

	#region functions - misc/private

	private void OnGUI()
	{
		if( _chapters == null )
		{
			return;
		}

		GUI.skin = FontManager.platformSkin;
		float scrollViewMargin = 0.0f;

		// The content height uses _numMissionsCached from the previous draw, because the count is
		// reset and recounted further down this pass. Its starting value of 1 only sizes the first
		// frame.
		Rect chapterHeadingRect = new Rect( 0.0f, 0.0f, scrollViewRect.width, _chapters.Count * chapterHeadingSize.y + _numMissionsCached * buttonSize.y + scrollViewMargin );
		chapterHeadingRect = Platform.GetInstance().RelativeScreenRect( chapterHeadingRect );
		
		// The visible area runs from the scaled scrollViewRect top to the bottom of the screen.
		float cutOff = Platform.GetInstance().RelativeScreenRect( scrollViewRect ).y;

		Rect fileAreaRect = Platform.GetInstance().RelativeScreenRect( scrollViewRect );
		fileAreaRect.y = cutOff;
		fileAreaRect.height = Screen.height - cutOff;
		// The area is widened by the scrollbar's width and margin so the scrollbar sits outside
		// the list's own width.
		fileAreaRect.width = fileAreaRect.width + GUI.skin.verticalScrollbar.margin.left + GUI.skin.verticalScrollbar.fixedWidth;
		

		_numMissionsCached = 0;
		
		float scrollYStart = 0f;

		Rect scrollPosRect = new Rect( 0.0f, scrollYStart, scrollViewRect.width, 0 );

		if( !_isShowingConfirmation )
		{
			_fileScrollPos = GUI.BeginScrollView( fileAreaRect, _fileScrollPos, chapterHeadingRect, false, false );

			for( int i = 0; i < _chapters.Count; ++i )
			{
				ChapterData cd = _chapters[ i ] as ChapterData;
				if( cd == null ) continue;

				scrollPosRect.height = chapterHeadingSize.y;
				Rect r2 = Platform.GetInstance().RelativeScreenRect( scrollPosRect );

				// Inside a group, rects are relative to the group, so levelTitleRect and the other
				// item rects are offsets within each row.
				GUI.BeginGroup( r2 );
				GUI.DrawTexture( new Rect( 0.0f, 0.0f, r2.width, r2.height ), chapterHeadingTexture );
				GUI.Label( new Rect( 0.0f, 2.0f, r2.width, r2.height), cd.title, FontManager.headingStyleFE );
				GUI.EndGroup();
				scrollPosRect.y += chapterHeadingSize.y;

				if( cd.levels != null )
				{
					for( int k = 0; k < cd.levels.Count; ++k )
					{
						LevelData ld = cd.levels[ k ] as LevelData;
						if( ld == null ) continue;

						_numMissionsCached++;
						
						scrollPosRect.height = buttonSize.y;
						Rect r = Platform.GetInstance().RelativeScreenRect( scrollPosRect );
						
						GUI.BeginGroup( r );
						GUI.DrawTexture( new Rect( 0.0f, 0.0f, r.width, r.height ), itemBackgroundTexture );

						GUI.Label( Platform.GetInstance().RelativeScreenRect( levelTitleRect ), ld.title, FontManager.headingStyleFE );
						GUI.Label(Platform.GetInstance().RelativeScreenRect( levelDescriptionRect ), ld.description, FontManager.textStyleFE );
						if( ld.shadowIcon != null )
						{
							GUI.DrawTexture( Platform.GetInstance().RelativeScreenRect( levelImageShadowRect ), ld.shadowIcon ); 
						}

						if( ld.icon != null )
						{
							GUI.DrawTexture( Platform.GetInstance().RelativeScreenRect( levelImageRect ), ld.icon ); 
						}

						// The completion overlay is drawn over the icon when the tag for that
						// mission key exists.
						if( TagCollection.GetInstance().HasTag("Completed" + ld.key) )
						{
							GUI.DrawTexture( Platform.GetInstance().RelativeScreenRect( levelImageRect ), missionCompleted ); 
						}

						ld.yPos = scrollPosRect.y; // cache for lookups.

						GUI.EndGroup();
						scrollPosRect.y += buttonSize.y;
					}
				}
			}

			GUI.EndScrollView();
		}
		else
		{
			// The box is drawn with labels only, and its taps are handled by OnTap against the
			// same scaled rects.
			GUI.Label( Platform.GetInstance().RelativeScreenRect( _rectConfirmationTitle ), StringTable.GetString( _levelToLoad.stringTableKey ), FontManager.headingStyleFE );
			FontManager.GUIDropShadowLabel(	Platform.GetInstance().RelativeScreenRect( _rectConfirmationContinue ), StringTable.GetString( "MAIN.LOADLEVEL.CONTINUE" ) + "\n", FontManager.buttonStyle, Color.black, Color.white );
			FontManager.GUIDropShadowLabel( Platform.GetInstance().RelativeScreenRect( _rectConfirmationCheckpoint ), StringTable.GetString( "MAIN.LOADLEVEL.CHECKPOINT" ) + "\n", FontManager.buttonStyle, Color.black, Color.white );
			FontManager.GUIDropShadowLabel( Platform.GetInstance().RelativeScreenRect( _rectConfirmationRestart ), StringTable.GetString( "MAIN.LOADLEVEL.RESTART") + "\n", FontManager.buttonStyle, Color.black, Color.white );
			FontManager.GUIDropShadowLabel( Platform.GetInstance().RelativeScreenRect( _rectConfirmationCancel ), StringTable.GetString( "CONFIRMATION.CANCEL")+ "\n", FontManager.buttonStyle, Color.black, Color.white );
		}
	}


	private void OnEnable()
	{
		Init();
	}


	private void OnDisable()
	{
		// Pairs with the registration in Init, so a re-enable does not leave a duplicate entry.
		_inputManager.UnregisterInputObject( this );
	}


	private void Update()
	{

	}
	#endregion

	private bool IsLite
	{
		get
		{
			// A lite build counts as full once the Chapter1 DLC is owned.
			return Constants.LITE_VERSION && !Platform.GetInstance().OwnsDLC( "Chapter1" );
		}
	}


    /// <summary>
    /// Expects a list of chapter Hashtables with "name" and "missions", where each mission has
    /// name, description, icon, iconBackground, key, locked, availableInLite and dlcPackage.
    /// Entries that are not Hashtables are skipped.
    /// </summary>
    private void ParseLevelData( ArrayList levelData )
    {
		string pathPrepend = Platform.GetInstance().qualitySubfolder + "/User Interface/Level Icons/";
		_chapters = new ArrayList();

        for( int i = 0; i < levelData.Count; ++i )
        {
            Hashtable chapterData = levelData[i] as Hashtable;
            if( chapterData != null )
            {
                ChapterData cd = new ChapterData();
                cd.title = chapterData[ "name" ] as string;
				
                ArrayList missions = chapterData[ "missions" ] as ArrayList;
                cd.levels = new ArrayList();

                if( missions != null )
                {
                    for( int k = 0; k < missions.Count; ++k )
                    {
                        Hashtable mission = missions[ k ] as Hashtable;
                        if( mission != null )
                        {
                            LevelData ld = new LevelData();
							ld.title = mission[ "name" ] as string;
							ld.description = mission[ "description" ] as string;

							// ensure we don't load extensions.
							string iconStr = pathPrepend + mission[ "icon" ];
							// Resources.Load takes paths without an extension, so the path is cut
							// at the last dot. Each icon value must contain a dot, or LastIndexOf
							// gives -1 and Substring throws.
							iconStr = iconStr.Substring( 0, iconStr.LastIndexOf( "." ) );
							ld.icon = Resources.Load( iconStr, typeof(Texture2D) ) as Texture2D;

							iconStr = pathPrepend + mission[ "iconBackground" ];
							iconStr = iconStr.Substring( 0, iconStr.LastIndexOf( "." ) );
							ld.shadowIcon = Resources.Load( iconStr, typeof(Texture2D) ) as Texture2D;
							ld.key = mission[ "key" ] as string;

							// Only the exact string "true" counts, and a missing key reads as null
							// and gives false.
							ld.locked = (mission[ "locked" ] as string== "true") ? true : false;
							ld.availableInLite = (mission[ "availableInLite" ] as string== "true") ? true : false;
							ld.upsellDlcPackage = mission[ "dlcPackage" ] as string;

							// if not in lite, see if the user has the package. if not, show a placeholder.
							if( ld.upsellDlcPackage != "Chapter1" && !Platform.GetInstance().OwnsDLC( ld.upsellDlcPackage ) )
							{
								// only the first level / first dlc can show a placeholder.
								if( ld.key.IndexOf( "M01" ) < 0 || IsLite )
								{
									// Such missions are left out entirely, so for an unowned DLC
									// only its M01 mission appears, and only in a non-lite build.
									continue;
								}

								// The M01 entry becomes a buy-now entry with coming-soon text
								// keyed by its package name.
								ld.isUpsellPlaceholder = true;
								ld.title = StringTable.GetString( "LEVEL.NAME.COMING_SOON_" + ld.upsellDlcPackage );
								ld.description = StringTable.GetString( "LEVEL.NAME.COMING_SOON_" + ld.upsellDlcPackage + ".BLURB" );
								ld.icon = Resources.Load( pathPrepend + "Front_End_Mission_Buy_Now", typeof(Texture2D) ) as Texture2D;
							}
							// if lite and not available lite.
							else if( IsLite && !ld.availableInLite )
							{
								// In a lite build, missions not marked for lite stay listed but
								// are locked and point to the Chapter1 package.
								ld.locked = true;
								ld.description = "Requires the full version of Highborn";
								ld.isUpsellPlaceholder = true;
								ld.upsellDlcPackage = "Chapter1";
							}

                            cd.levels.Add( ld );
                        }
                    }
                }

                // Chapters whose missions were all dropped, or that had none, are left out, so
                // every stored chapter has at least one level.
                if( cd.levels.Count > 0 )
                {
                    _chapters.Add( cd );
                }
            }
        }
    }

}
