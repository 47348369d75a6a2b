/*
 * Plays queued story cutscenes as a series of dialogue cards that slide, dissolve or cut onto the
 * left, right or centre of the screen, each with typed-out text, a heading, an optional portrait
 * and a continue marker. Callers add elements with QueueStoryElement, which pauses the game and
 * keeps the queue in priority order, and Update starts the front element whenever none is running.
 * QueueNextPage pulls an element's pages one at a time and chooses the next PageState. Update then
 * runs the ENTER and EXIT animations through UpdateTransition, advances typing while ACTIVE, and
 * from INACTIVE either brings in the waiting _nextPage or pulls another page. When the pages run
 * out, EndStoryElement releases input, sprites and portraits, and lifts the pause only if nothing
 * else is queued.
 */
using UnityEngine;
using System;
using System.Collections;
using Bridaro.Generated.Localization;

/// <summary>
/// Implements IInputObject so that, while an element is running and this object is registered with
/// the input manager, taps reach OnTap.
/// </summary>
public class StoryManager : MonoBehaviour, IInputObject
{
	/// <summary>
	/// Cached scene instance, filled lazily by GetInstance.
	/// </summary>
	static StoryManager _instance = null;

	public InputManager _inputManager;
	public SpriteManagerProxy _spriteManager;
	public GUITexture _leftDialog;
	/// <summary>
	/// AddSprite puts each new sprite object on the lowest layer index set in this mask; with the
	/// default of 0 no bit matches and the object keeps its default layer.
	/// </summary>
	public LayerMask _uiLayer = (LayerMask)0;

	/// <summary>
	/// Non-null exactly while an element is playing; isStoryActive reports this, and Update only
	/// takes from the queue while it is null.
	/// </summary>
	StoryElement _activeStoryElement;
	/// <summary>
	/// Pending StoryElements in ascending _priority order, inserted by QueueStoryElement and taken
	/// from index 0 by Update.
	/// </summary>
	ArrayList _queuedStoryElements;


	/// <summary>
	/// The page currently occupying each screen slot, or null when the slot is empty; during EXIT
	/// every non-null slot animates out and is set back to null when the exit finishes.
	/// </summary>
	StoryPage _leftPage, _rightPage, _centerPage;
	/// <summary>
	/// Incoming page held back while the occupied slots exit; its timeInTransition is the shared
	/// exit clock and its _transitionType picks the exit animation.
	/// </summary>
	StoryPage _nextPage;

	PageState _pageState;

	/// <summary>
	/// Portrait sprite sets per slot, created once a page finishes entering and kept across later
	/// pages in that slot that use the same portrait sprite name.
	/// </summary>
	StoryPortrait _leftPortrait, _centerPortrait, _rightPortrait;

	/// <summary>
	/// Card background used only when _leftDialog is null; otherwise the GUITexture serves as the
	/// card background.
	/// </summary>
	Sprite _textBackgroundSprite;
	Sprite _headingBackgroundSprite;

	/// <summary>
	/// Seconds since the active page was shown; reset by ShowStoryPage, advanced only in the ACTIVE
	/// state, and used for auto-advance and the typing count.
	/// </summary>
	float _timeInPage;
    /// <summary>
    /// Length of the prefix of _textString that OnGUI draws; it grows with typing and jumps to the
    /// full length on a tap or when typing is off.
    /// </summary>
    int _numCharsShowing;

    string _titleString;
    string _textString;

    StoryPage _activePage;

    /// <summary>
    /// Continue marker sprite, or null while hidden; UpdateText creates it at most once per page,
    /// and QueueNextPage removes it.
    /// </summary>
    Sprite _continueIndicator;

	private int _priority = 30;
	public enum Priority
	{
		STORY_BEFORE_EVENTS = 0, // Story cutout before all other events play - used at beginning of turn - handled before all other events
		TURN_BEGAN,     // Events at the beginning of the turn (drakkar/refugees)
		TURN_EVENTS,    // Events at the end of the turn (damage to decay)
		STORY_AFTER_EVENTS // Other/generic
	}

    /// <summary>
    /// ENTER animates the active page in, ACTIVE shows it and types its text, EXIT animates
    /// occupied slots out before _nextPage, and INACTIVE is the gap in which Update decides what
    /// comes next.
    /// </summary>
    private enum PageState
    {
        ENTER,
        ACTIVE,
        EXIT,
        INACTIVE
    }

	/// <summary>
	/// A tap during typing only reveals the rest of the text; a tap after the full text is showing
	/// plays the dismiss clip and advances. Returning true claims the tap either way.
	/// </summary>
	bool IInputObject.OnTap( int numTaps, Vector2 pos )
    {
        if ( _numCharsShowing < _textString.Length )
        {
            _numCharsShowing = _textString.Length;
        }
        else
        {
            AudioMgr.GetInstance().PlayClip( "CUTOUT_DISMISS" );
            QueueNextPage();
        }
        return true;
	}

	/// <summary>
	/// The drag callbacks do nothing and return true, so drags are claimed while a story is
	/// running.
	/// </summary>
	bool IInputObject.UpdateDrag(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		return true;
	}

	bool IInputObject.OnDragBegan(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		return true;
	}

	bool IInputObject.OnDragEnded(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		return true;
	}

	bool IInputObject.OnDragCanceled()
	{
		return true;
	}

	public bool isStoryActive
	{
		get { return _activeStoryElement != null; }
	}

	public int priority
	{
		get
		{
			return _priority;
		}
		set
		{
			_priority = value;
		}
	}

	/// <summary>
	/// The first call searches the scene and caches the result; if no StoryManager exists it
	/// returns null and searches again on the next call.
	/// </summary>
	public static StoryManager GetInstance()
	{
		if( _instance == null )
		{
			_instance = FindObjectOfType( typeof(StoryManager) ) as StoryManager;
	    }
		return _instance;
	}

	/// <summary>
	/// Starting with the dialog disabled matters because ShowStoryPage treats a disabled dialog as
	/// the first page of an element and builds the heading background then.
	/// </summary>
	void Awake()
	{
		_pageState = PageState.INACTIVE;
		_queuedStoryElements = new ArrayList();

		// init gui
		if( _leftDialog != null )
		{
			_leftDialog.enabled = false;
			_leftDialog.pixelInset = new Rect( 0, 0, 0, 0 );
		}
	}

    /// <summary>
    /// Update is the per-frame state machine. It advances the active element when one is running,
    /// and otherwise starts the front of the queue.
    /// </summary>
    void Update()
    {
        if ( _activeStoryElement != null )
        {
            if ( _pageState == PageState.ACTIVE )
            {
                _timeInPage += Time.deltaTime;
                // With auto-advance on, the page moves on once _timeInPage passes _advanceTimer;
                // for example, with a timer of 3 it advances on the first frame after three
                // seconds, and typing is skipped because ShowStoryPage already showed the full
                // text.
                if ( _activeStoryElement._autoAdvance && _timeInPage > _activeStoryElement._advanceTimer )
                {
                    QueueNextPage();
                }
                else
                {
                    UpdateText();
                }
            }
            else if ( _pageState == PageState.INACTIVE )
            {
                // INACTIVE is reached after an exit, a CLEAR, or a slide-out or dissolve-out aimed
                // at an empty slot. Only a waiting page of an entering type is placed into its
                // slot and started here; any other case pulls the next page.
                if ( _nextPage != null &&
                    ( _nextPage._transitionType == StoryTransitionType.SLIDE_IN ||
                    _nextPage._transitionType == StoryTransitionType.DISSOLVE_IN ||
                    _nextPage._transitionType == StoryTransitionType.BUMP ) )
                {
                    if ( _nextPage._pageLocation == StoryPageLocation.LEFT )
                    {
                        _leftPage = _nextPage;
                    }
                    else if ( _nextPage._pageLocation == StoryPageLocation.RIGHT )
                    {
                        _rightPage = _nextPage;
                    }
                    else
                    {
                        _centerPage = _nextPage;
                    }
                    _pageState = PageState.ENTER;
                    ShowStoryPage( _nextPage, false );
                    _nextPage = null;
                }
                else
                {
                    QueueNextPage();
                }
            }
            else
            {
                // Handles the ENTER and EXIT states, the only ones left.
                UpdateTransition( Time.deltaTime );
            }
        }
        else if ( _queuedStoryElements.Count > 0 )
        {
            // Taking from the front serves the lowest _priority first, because QueueStoryElement
            // keeps the list sorted.
            var element = _queuedStoryElements[0] as StoryElement;
            _queuedStoryElements.RemoveAt( 0 );
            StartStoryElement( element );
        }
    }

    /// <summary>
    /// Text is drawn inside a GUI group set to the card's current rect, so the title and text
    /// positions are relative to the card's top-left corner.
    /// </summary>
    void OnGUI()
	{
		if( _activeStoryElement != null && _pageState == PageState.ACTIVE )
		{
			GUI.BeginGroup( _activePage.currentDisplayRect );

			// title
			if( _titleString.Length > 0 )
			{
				// Passing true skips adding the card origin, because BeginGroup has already
				// shifted the coordinates.
				Rect headingSpritePos = GetHeadingSpritePos( _activePage, true );
				// Adjust position to center vertically in sprite (Safari's label text draws too high)
				headingSpritePos.y -= 5f * Screen.width / Platform.GetInstance().screenWidth;

				// Add movable offset
				headingSpritePos.y += _activeStoryElement.titlePadding.y;

				// The title is a plain label when there is no heading background sprite, and a
				// drop-shadow label when there is one.
				if( _headingBackgroundSprite == null )
				{
					GUI.Label( headingSpritePos, _titleString, FontManager.headingStyle );
				}
				else
				{
					FontManager.GUIDropShadowLabel( headingSpritePos, _titleString, FontManager.headingStyle, Color.black, Color.white );
				}
			}

			if( _textString.Length > 0 )
			{
				// Substring draws only the typed prefix; for example, with 12 characters showing
				// out of 40, only the first 12 appear.
				GUI.Label( Platform.GetInstance().RelativeScreenRect( _activeStoryElement.textPosition ), _textString.Substring( 0, _numCharsShowing ), FontManager.textStyleNormal );
			}

			GUI.EndGroup();
		}
	}

	/// <summary>
	/// Pauses the game at once, even before the element starts. The scan stops at the first entry
	/// with a strictly greater _priority, or at a null entry, so equal priorities keep arrival
	/// order: for a queue with priorities [0,2,2,3], a new 2 stops at index 3 and goes after both
	/// existing 2s.
	/// </summary>
	public void QueueStoryElement( StoryElement storyElement )
	{
		GameManager.SetPaused( GameManager.PAUSE_FLAGS.STORY, true );

		int i = 0;

		// Sort queue into priority order
		// insert new item before items with a higher priority #
		for( i = 0; i < _queuedStoryElements.Count; i++ )
		{
			StoryElement element = _queuedStoryElements[i] as StoryElement;
			if( element == null || element._priority > storyElement._priority )
			{
				break;
			}
		}
		
		_queuedStoryElements.Insert( i, storyElement );
	}

	/// <summary>
	/// Registers for input before the first page appears, so taps are captured for the whole
	/// element. The pause is set again here because Update can start a queued element after
	/// EndStoryElement has already run.
	/// </summary>
	void StartStoryElement( StoryElement storyElement )
	{
		_inputManager.RegisterInputObject( this );
        _activeStoryElement = storyElement;

        GameManager.SetPaused( GameManager.PAUSE_FLAGS.STORY, true );

        if ( storyElement._playSound )
        {
            AudioMgr.GetInstance().PlayClip( "CUTOUT" );
        }

        QueueNextPage();
	}

	/// <summary>
	/// Finish runs on the element before the field is cleared. All slots, backgrounds and portraits
	/// are then released, so the next element rebuilds them from scratch.
	/// </summary>
	void EndStoryElement()
	{
		_inputManager.UnregisterInputObject( this );
		_activeStoryElement.Finish();

		if( _activeStoryElement._playSound )
		{
			AudioMgr.GetInstance().PlayClip( "CUTOUT" );
		}

        _activeStoryElement = null;

		_activePage = _leftPage = _rightPage = _centerPage = _nextPage = null;

        // clean up
        if ( _textBackgroundSprite != null )
        {
            // RemoveSprite always returns null, so this assignment both destroys the sprite and
            // clears the field.
            _textBackgroundSprite = RemoveSprite( _textBackgroundSprite );
        }
        else if ( _leftDialog != null )
        {
            // The dialog is greyed and disabled so that the next ShowStoryPage re-enables it and
            // builds a new heading background.
            _leftDialog.color = new Color( 0.5f, 0.5f, 0.5f, 1f );
            _leftDialog.enabled = false;
        }

		_headingBackgroundSprite = RemoveSprite( _headingBackgroundSprite );

		DestroyPortrait( _leftPortrait );
		DestroyPortrait( _rightPortrait );
		DestroyPortrait( _centerPortrait );
		_centerPortrait = _leftPortrait = _rightPortrait = null;

        // The pause stays on while more elements are queued, so the game does not resume for a
        // frame between back-to-back elements.
        if ( _queuedStoryElements.Count == 0 )
        {
            GameManager.SetPaused( GameManager.PAUSE_FLAGS.STORY, false );
        }
    }

    /// <summary>
    /// Central dispatcher that fetches the element's next page and decides how it reaches the
    /// screen. Clearing the slots' transition timers first means any exit that follows starts from
    /// time zero.
    /// </summary>
    void QueueNextPage()
    {
        HideContinueIndicator();

        if ( _leftPage != null ) _leftPage.timeInTransition = 0;
        if ( _rightPage != null ) _rightPage.timeInTransition = 0;
        if ( _centerPage != null ) _centerPage.timeInTransition = 0;
        StoryPage page = _activeStoryElement.GetNextPage();
        // A null page means the element has no more pages; the element ends, and Update starts the
        // next queued one.
        if ( page == null )
        {
            AudioMgr.GetInstance().PlayClip( "CUTOUT_SLIDE_OUT" );
            EndStoryElement();
            return;
        }
        else
        {
            AudioMgr.GetInstance().PlayClip("CUTOUT_SLIDE_IN");
        }

		// For entering types, a page that keeps the same portrait in the same slot replaces the
		// old one instantly and goes straight to ACTIVE. Otherwise every occupied slot, not only
		// the target one, exits first. For example, a new right page while a left page is shown
		// makes the left page exit, and then the INACTIVE branch of Update brings the right page
		// in.
		if( page._transitionType == StoryTransitionType.SLIDE_IN ||
            page._transitionType == StoryTransitionType.BUMP ||
            page._transitionType == StoryTransitionType.DISSOLVE_IN )
        {
            // if something else is already on the screen in this location
            // make it leave and then let this one come later
            if ( _centerPage != null || _leftPage != null || _rightPage != null )
            {
                if ( ( page._pageLocation == StoryPageLocation.CENTER && _centerPage != null && page._portraitSpriteName == _centerPage._portraitSpriteName ) ||
                     ( page._pageLocation == StoryPageLocation.LEFT && _leftPage != null && page._portraitSpriteName == _leftPage._portraitSpriteName ) ||
                     ( page._pageLocation == StoryPageLocation.RIGHT && _rightPage != null && page._portraitSpriteName == _rightPage._portraitSpriteName ) )
                {
                    switch ( page._pageLocation )
                    {
                        case StoryPageLocation.CENTER:
                            _centerPage = page;
                            break;
                        case StoryPageLocation.LEFT:
                            _leftPage = page;
                            break;
                        case StoryPageLocation.RIGHT:
                            _rightPage = page;
                            break;
                    }

                    _pageState = PageState.ACTIVE;
                    ShowStoryPage( page, true );
                }
                else
                {
                    _nextPage = page;
                    _nextPage.timeInTransition = 0;
                    _pageState = PageState.EXIT;
                }
            }
            else
            {
                // With every slot empty, the page is placed in its slot and starts entering at
                // once.
                if ( page._pageLocation == StoryPageLocation.RIGHT )
                {
                    _rightPage = page;
                }
                else if ( page._pageLocation == StoryPageLocation.LEFT )
                {
                    _leftPage = page;
                }
                else
                {
                    _centerPage = page;
                }
                _pageState = PageState.ENTER;
                ShowStoryPage( page, false );
            }
        }
        else if ( page._transitionType == StoryTransitionType.CUT_IN )
        {
            if ( page._pageLocation == StoryPageLocation.RIGHT )
            {
                _centerPage = null;
                _rightPage = page;
            }
            else if ( page._pageLocation == StoryPageLocation.LEFT )
            {
                _leftPage = page;
                _centerPage = null;
            }
            else
            {
                _centerPage = page;
                _leftPage = null;
                _rightPage = null;
            }
            _pageState = PageState.ENTER;
            ShowStoryPage( page, false );
        }
        else if ( page._transitionType == StoryTransitionType.SLIDE_OUT ||
                  page._transitionType == StoryTransitionType.DISSOLVE_OUT )
        {
            // Exiting from an empty slot has nothing to animate, so the state goes to INACTIVE and
            // the next Update pulls another page. Otherwise the out-page becomes _nextPage only to
            // drive the exit of the occupied slots.
            if ( ( page._pageLocation == StoryPageLocation.CENTER && _centerPage == null ) ||
                ( page._pageLocation == StoryPageLocation.LEFT && _leftPage == null ) ||
                ( page._pageLocation == StoryPageLocation.RIGHT && _rightPage == null ) )
            {
                _pageState = PageState.INACTIVE;
            }
            else
            {
                _nextPage = page;
                _nextPage.timeInTransition = 0;
                _pageState = PageState.EXIT;
            }
        }
        else if ( page._transitionType == StoryTransitionType.CLEAR )
        {
            if ( page._pageLocation == StoryPageLocation.RIGHT )
            {
                _rightPage = null;
            }
            else if ( page._pageLocation == StoryPageLocation.LEFT )
            {
                _leftPage = null;
            }
            else
            {
                _centerPage = null;
            }
            _pageState = PageState.INACTIVE;
        }
    }

    /// <summary>
    /// Makes the page active, resets its timers, loads its strings, and sets its position. With
    /// ignoreTransition true, the page is placed at its final spot, as used for same-portrait
    /// replacement.
    /// </summary>
    void ShowStoryPage( StoryPage page, bool ignoreTransition )
    {
        _activePage = page;
        _timeInPage = 0;

        // set initial values for animations
        page.timeInTransition = 0;
        page.imageAlpha = 1;

		_titleString = ( page._titleID != null ) ? StringTable.GetString( page._titleID ) : string.Empty;
		_textString = ( page._textID != null ) ? StringTable.GetString( page._textID ) : string.Empty;

        // set initial positions
		Rect initialCoords = new Rect( 0, Screen.height - _activeStoryElement.cardSize.y / 2.0f, _activeStoryElement.cardSize.x, _activeStoryElement.cardSize.y );
		// Only the width and height from this rect last, because GetStartPosition and
		// GetEndPosition copy the current rect and replace only x and y.
		page.currentDisplayRect = Platform.GetInstance().RelativeScreenRect( initialCoords );

		if( ignoreTransition )
		{
			page.currentDisplayRect = GetEndPosition( page );
		}
		else
		{
        	page.currentDisplayRect = GetStartPosition( page, page._transitionType );
		}

        // Typing runs only when auto-advance is off and showTyping is on; otherwise the whole text
        // appears at once.
        if ( _activeStoryElement._autoAdvance || !_activeStoryElement.showTyping )
        {
            _numCharsShowing = _textString.Length;
        }
        else
        {
            _numCharsShowing = 0;
        }

        // The slot's portrait is destroyed only when the new page names a different portrait
        // sprite. A matching portrait is kept, and a missing one is created by UpdatePageEnter
        // when the entry finishes.
        if ( page._pageLocation == StoryPageLocation.LEFT && _leftPortrait != null &&
             page._portraitSpriteName != _leftPortrait._portraitSpriteName )
        {
            DestroyPortrait( _leftPortrait );
            _leftPortrait = null;
        }
        else if ( page._pageLocation == StoryPageLocation.RIGHT && _rightPortrait != null &&
                page._portraitSpriteName != _rightPortrait._portraitSpriteName )
        {
            DestroyPortrait( _rightPortrait );
            _rightPortrait = null;
        }
        else if ( page._pageLocation == StoryPageLocation.CENTER && _centerPortrait != null &&
                page._portraitSpriteName != _centerPortrait._portraitSpriteName )
        {
            DestroyPortrait( _centerPortrait );
            _centerPortrait = null;
        }

        // There are two background modes: the _leftDialog GUITexture when one is assigned, or a
        // sprite named by the element. makeBackground marks the first page of an element, which is
        // detected by a disabled dialog or a missing text sprite, and it triggers creation of the
        // heading background below.
        bool useCommonBackground = ( _leftDialog == null );
        bool makeBackground = false;
        if ( !useCommonBackground && !_leftDialog.enabled )
        {
            _leftDialog.enabled = true;
            makeBackground = true;

            // For a dissolve, the dialog is placed at its final rect fully transparent, and
            // UpdatePageEnter then raises its alpha.
            if ( page._transitionType == StoryTransitionType.DISSOLVE_IN )
            {
                page.imageAlpha = 0;
                UpdateSpriteAlpha( _headingBackgroundSprite, page.imageAlpha );
				_leftDialog.color = new Color( _leftDialog.color.r, _leftDialog.color.g, _leftDialog.color.b, page.imageAlpha );
				_leftDialog.pixelInset = page.currentDisplayRect;
            }
            else if ( !ignoreTransition )
            {
                // For slides the inset starts empty, and UpdatePageEnter sets it each frame as the
                // card moves.
                _leftDialog.pixelInset = new Rect( 0, 0, 0, 0 );
            }
        }
        else if ( useCommonBackground && _textBackgroundSprite == null )
        {
            makeBackground = true;
            _textBackgroundSprite = AddSprite( _activeStoryElement.textBackgroundSpriteName,
                                               page.currentDisplayRect,
                                               SpriteDrawOrder.TEXT_BACKGROUND,
                                               true,
                                               false );

            if ( page._transitionType == StoryTransitionType.DISSOLVE_IN )
            {
                UpdateSpriteAlpha( _textBackgroundSprite, page.imageAlpha );
                UpdateSpriteAlpha( _headingBackgroundSprite, page.imageAlpha );
            }
        }

        // The heading background is created together with the card background. On later pages the
        // existing backgrounds are instead snapped to the new rect.
        if ( makeBackground )
        {
			_headingBackgroundSprite = AddSprite( _activeStoryElement.headingBackgroundSpriteName, GetHeadingSpritePos( page, false ), SpriteDrawOrder.HEADING_BACKGROUND, true, false );

            if ( page._transitionType == StoryTransitionType.DISSOLVE_IN )
            {
                page.imageAlpha = 0;
                UpdateSpriteAlpha( _headingBackgroundSprite, page.imageAlpha );
            }
        }
        else
        {
			// snap background to display rect
			if( useCommonBackground )
			{
				UpdateSpritePosition( _textBackgroundSprite, page.currentDisplayRect );
			}
			else
			{
				_leftDialog.pixelInset = page.currentDisplayRect;
			}
			UpdateSpritePosition( _headingBackgroundSprite, GetHeadingSpritePos( page, false ) );
        }
    }

    /// <summary>
    /// In ENTER only the active page animates. In EXIT all three slots animate with _nextPage's
    /// type, and its clock advances once per frame after all three calls, so they finish together.
    /// </summary>
    private void UpdateTransition( float deltaTime )
    {
        if ( _pageState == PageState.ENTER )
        {
            UpdatePageEnter( _activePage, deltaTime );
        }
        else if ( _pageState == PageState.EXIT )
        {
            _leftPage = UpdatePageExit( _leftPage, _nextPage._transitionType, deltaTime );
            _rightPage = UpdatePageExit( _rightPage, _nextPage._transitionType, deltaTime );
            _centerPage = UpdatePageExit( _centerPage, _nextPage._transitionType, deltaTime );
            _nextPage.timeInTransition += deltaTime;
        }
    }

	/// <summary>
	/// Slides move linearly from the start rect to the end rect. For example, with a time of 0.5,
	/// an elapsed time of 0.25, a start x of -300 and an end x of 20, x = -300 + 320 * 0.5 = -140.
	/// isFinished is tested before the timer grows, so the page gets one frame snapped at its end
	/// position before it goes ACTIVE.
	/// </summary>
	void UpdatePageEnter(StoryPage page, float deltaTime)
	{
		if( page == null )
		{
			return;
		}
		
		bool isFinished = ( page.timeInTransition >= page._transitionTime );
		
		bool useCommonBackground = ( _leftDialog == null );
		// really hacky way of dealing with dissolving in a new background for left/dialog
		switch( page._transitionType )
		{
			case StoryTransitionType.SLIDE_IN:
			case StoryTransitionType.BUMP:
			{
				if( isFinished )
				{
					page.currentDisplayRect = GetEndPosition( page );
				}
				else
				{
					Rect start = GetStartPosition( page, page._transitionType );
					Rect end = GetEndPosition( page );

					// Move to the target location
					Rect currentRect = page.currentDisplayRect;
					currentRect.x = start.x + ( ( end.x - start.x ) * page.timeInTransition / page._transitionTime );
					currentRect.y = start.y + ( ( end.y - start.y ) * page.timeInTransition / page._transitionTime );
					page.currentDisplayRect = currentRect;
				}
				if( useCommonBackground )
				{
					UpdateSpritePosition( _textBackgroundSprite, page.currentDisplayRect );
				}
				else
				{
					_leftDialog.pixelInset = page.currentDisplayRect;
				}
				UpdateSpritePosition( _headingBackgroundSprite, GetHeadingSpritePos( page, false ) );
				break;
			}
			case StoryTransitionType.DISSOLVE_IN:
			{
				// Alpha is the elapsed fraction capped at 1; for example, 0.3 of a 0.6 second
				// dissolve gives 0.5.
				page.imageAlpha = page.timeInTransition / page._transitionTime;
				if( page.imageAlpha >= 1 )
				{
					page.imageAlpha = 1;
				}
				if( useCommonBackground )
				{
					UpdateSpriteAlpha( _textBackgroundSprite, page.imageAlpha );
				}
				else
				{
					_leftDialog.color = new Color( _leftDialog.color.r, _leftDialog.color.g, _leftDialog.color.b, page.imageAlpha );
				}

				UpdateSpriteAlpha( _headingBackgroundSprite, page.imageAlpha );
				break;
			}
			// Types with no enter animation, such as CUT_IN, count as finished at once.
			default:
			{
				isFinished = true;
				break;
			}
		}
		
		page.timeInTransition += deltaTime;
		
		// Portraits appear only after the card has arrived, so they are placed against its final
		// rect.
		if( isFinished )
		{
			// create the portrait sprite if it doesn't already exist
			switch( page._pageLocation )
			{
				case StoryPageLocation.LEFT:
				{
					if( _leftPortrait == null )
					{
						_leftPortrait = CreatePortrait( page );
					}
					break;
				}
				case StoryPageLocation.RIGHT:
				{
					if( _rightPortrait == null )
					{
						_rightPortrait = CreatePortrait( page );
					}
					break;
				}
				case StoryPageLocation.CENTER:
				{
					if( _centerPortrait == null )
					{
						_centerPortrait = CreatePortrait( page );
					}
					break;
				}
			}
			
			// enter into the next state.
			_pageState = PageState.ACTIVE;
		}
	}

    /// <summary>
    /// Animates one occupied slot out and returns null once the exit is done, which the caller
    /// stores back into the slot. Progress uses the page's own timer, reset to zero by
    /// QueueNextPage, against _nextPage's transition time; completion is judged by _nextPage's
    /// clock. When the exit completes, the state becomes INACTIVE.
    /// </summary>
    StoryPage UpdatePageExit( StoryPage page, StoryTransitionType type, float deltaTime )
    {
        StoryPage returnPage = page;
        if ( page == null )
        {
            return null;
        }
        bool isFinished = ( _nextPage.timeInTransition >= _nextPage._transitionTime );
        bool useCommonBackground = ( _leftDialog == null );
        switch ( type )
        {
            // The page runs the enter path in reverse, from its end position back to the
            // off-screen start position of its own slot. A left card therefore leaves to the left,
            // even when the incoming page is for another slot.
            case StoryTransitionType.SLIDE_IN:
            case StoryTransitionType.SLIDE_OUT:
                {
                    Rect start = GetEndPosition( page );
                    Rect end = GetStartPosition( page, _nextPage._transitionType );
                    Rect currentRect = page.currentDisplayRect;
                    currentRect.x = start.x + ( ( end.x - start.x ) * page.timeInTransition / _nextPage._transitionTime );
                    currentRect.y = start.y + ( ( end.y - start.y ) * page.timeInTransition / _nextPage._transitionTime );
                    page.currentDisplayRect = currentRect;
                    if ( isFinished )
                    {
                        returnPage = null;
                    }
                    if ( useCommonBackground )
                    {
                        UpdateSpritePosition( _textBackgroundSprite, page.currentDisplayRect );
                    }
                    else
                    {
                        _leftDialog.pixelInset = page.currentDisplayRect;
                    }
                    UpdateSpritePosition( _headingBackgroundSprite, GetHeadingSpritePos( page, false ) );
                }
                break;
            // Alpha falls linearly from 1 and is clamped at 0; for example, 0.2 into a 0.8 second
            // exit gives 0.75.
            case StoryTransitionType.DISSOLVE_IN:
            case StoryTransitionType.DISSOLVE_OUT:
                {
                    page.imageAlpha = 1 - ( page.timeInTransition / _nextPage._transitionTime );
                    if ( page.imageAlpha <= 0 )
                    {
                        page.imageAlpha = 0;
                    }
                    if ( isFinished )
                    {
                        returnPage = null;
                    }
                    if ( useCommonBackground )
                    {
                        UpdateSpriteAlpha( _textBackgroundSprite, page.imageAlpha );
                    }
                    else
                    {
                        _leftDialog.color = new Color( _leftDialog.color.r, _leftDialog.color.g, _leftDialog.color.b, page.imageAlpha );
                    }
                    UpdateSpriteAlpha( _headingBackgroundSprite, page.imageAlpha );
                }
                break;
            case StoryTransitionType.BUMP:
                {
                    Debug.LogError( "BUMP story transition type not implemented yet" );
                    returnPage = null;
                    isFinished = true;
                }
                break;
            // Types with no exit animation, such as CUT_IN and CLEAR, finish at once.
            default:
                {
                    returnPage = null;
                    isFinished = true;
                }
                break;
        }

        page.timeInTransition += deltaTime;
        if ( isFinished )
        {
            _pageState = PageState.INACTIVE;
        }
        return returnPage;
    }

    /// <summary>
    /// The visible count is floor(_timeInPage * typingSpeed), capped at the text length. For
    /// example, a speed of 30 and 0.55 seconds gives 16 characters.
    /// </summary>
    void UpdateText()
    {
        if ( !_activeStoryElement._autoAdvance && _numCharsShowing < _textString.Length )
        {
            _numCharsShowing = (int)Math.Floor( _timeInPage * _activeStoryElement.typingSpeed );
            if ( _numCharsShowing > _textString.Length )
            {
                _numCharsShowing = _textString.Length;
            }
        }

        // The continue marker appears once, when the template asks for it and all the text is
        // visible.
        if ( _continueIndicator == null &&
            _activeStoryElement._template._showContinueIndicator &&
            _numCharsShowing == _textString.Length )
        {
            ShowContinueIndicator();
        }
    }

    /// <summary>
    /// The marker uses the atlas rectangle named in the call, at the card's bottom-right corner,
    /// with the same draw order as portrait frames.
    /// </summary>
    void ShowContinueIndicator()
    {
        _continueIndicator = AddSprite(
            UIAtlasGenRects.Rectangle( "X_CLOSE_BUTTON" ),
            GetContinueSpritePos( _activeStoryElement, _activePage ),
            SpriteDrawOrder.PORTRAIT_FRAME,
            true,
            false );
    }

    void HideContinueIndicator()
    {
        _continueIndicator = RemoveSprite( _continueIndicator );
    }

    /// <summary>
    /// Sizes are in layout units scaled by the ratio of the real screen width to the platform
    /// layout width. For example, a ratio of 2 gives a 64-pixel square set 8 pixels from the card's
    /// right edge and 32 pixels from its bottom.
    /// </summary>
    private Rect GetContinueSpritePos( StoryElement element, StoryPage page )
    {
        float screenRatio = Screen.width / Platform.GetInstance().screenWidth;

        float spriteSize = 32f * screenRatio;
        float insetX = 4f * screenRatio;
        float insetY = 16f * screenRatio;

        Rect rect = page.currentDisplayRect;

        Rect spritePos = new Rect(
            rect.x + rect.width - spriteSize - insetX,
            rect.y + rect.height - spriteSize - insetY,
            spriteSize,
            spriteSize );

        return spritePos;
    }

    /// <summary>
    /// Off-screen starting point for slide-type transitions, computed in platform layout units and
    /// converted with RelativeScreenPos. A left card starts one card width left of the screen, a
    /// right card starts at the right edge, and a centre card starts below the bottom. Any other
    /// type starts at the end position.
    /// </summary>
    Rect GetStartPosition( StoryPage page, StoryTransitionType transitionType )
    {
        // set initial positions
        Rect rect = page.currentDisplayRect;

        Platform platform = Platform.GetInstance();

        if ( transitionType == StoryTransitionType.SLIDE_IN ||
            transitionType == StoryTransitionType.BUMP ||
            transitionType == StoryTransitionType.SLIDE_OUT )
        {
            Vector2 start = Vector2.zero;
            switch ( page._pageLocation )
            {
                // left
                case StoryPageLocation.LEFT:
                    start.x = -_activeStoryElement.cardSize.x;
                    start.y = ( platform.screenHeight - _activeStoryElement.cardSize.y ) / 2f;
                    break;
                // right
                case StoryPageLocation.RIGHT:
                    start.x = platform.screenWidth;
                    start.y = ( platform.screenHeight - _activeStoryElement.cardSize.y ) / 2f;
                    break;
                // center
                case StoryPageLocation.CENTER:
                    start.x = ( platform.screenWidth - _activeStoryElement.cardSize.x ) / 2f;
                    start.y = platform.screenHeight;
                    break;
            }
            start = platform.RelativeScreenPos( start );
            rect.x = start.x;
            rect.y = start.y;
        }
        else
        {
            rect = GetEndPosition( page );
        }

        return rect;
    }

    /// <summary>
    /// Final on-screen spot in layout units, vertically centred for every slot. For example, with a
    /// screen width of 1024, a card width of 400 and an x offset of 20, a left card sits at x 20, a
    /// right card at 1024 - 20 - 400 = 604, and a centre card at 312.
    /// </summary>
    Rect GetEndPosition( StoryPage page )
    {
        Rect rect = page.currentDisplayRect;

        Platform platform = Platform.GetInstance();
        // now set relative positions
        Vector2 end = Vector2.zero;
        switch ( page._pageLocation )
        {
            // left
            case StoryPageLocation.LEFT:
                end.x = _activeStoryElement.screenOffset.x;
                break;
            // right
            case StoryPageLocation.RIGHT:
                end.x = platform.screenWidth - _activeStoryElement.screenOffset.x - _activeStoryElement.cardSize.x;
                break;
            // center
            case StoryPageLocation.CENTER:
                end.x = ( platform.screenWidth - _activeStoryElement.cardSize.x ) / 2f;
                break;
        }
        end.y = ( platform.screenHeight - _activeStoryElement.cardSize.y ) / 2f;
        end = platform.RelativeScreenPos( end );
        rect.x = end.x;
        rect.y = end.y;

        return rect;
    }

	/// <summary>
	/// titlePosition is relative to the card. On right cards it is mirrored across the card's
	/// width, so the heading sits on the opposite side. Padding grows the rect on every side; for
	/// example, padding (10,4) turns a 200x30 rect into 220x38 and moves it by (-10,-4).
	/// </summary>
	Rect GetHeadingSpritePos( StoryPage page, bool inGUIGroup )
	{
		Rect headingRect = Platform.GetInstance().RelativeScreenRect( _activeStoryElement.titlePosition );
		headingRect.height = FontManager.headingStyle.lineHeight;

		// account for GUI group's inset
		float insetX = inGUIGroup ? 0 : page.currentDisplayRect.x;
		float insetY = inGUIGroup ? 0 : page.currentDisplayRect.y;

		if( page._pageLocation == StoryPageLocation.RIGHT )
		{
			headingRect.x = insetX + page.currentDisplayRect.width - headingRect.x - headingRect.width;
			headingRect.y += insetY;
		}
		else
		{
			headingRect.x += insetX;
			headingRect.y += insetY;
		}

		// expand heading sprite a little bit
		headingRect.width += 2f * _activeStoryElement.titlePadding.x;
		headingRect.height += 2f * _activeStoryElement.titlePadding.y;

		// move heading sprite a bit to compensate for the expansion
		headingRect.y -= _activeStoryElement.titlePadding.y;
		headingRect.x -= _activeStoryElement.titlePadding.x;

		return headingRect;
	}

	/// <summary>
	/// An empty name yields no sprite, which lets optional backgrounds and frames be left blank in
	/// the element data.
	/// </summary>
	Sprite AddSprite( string spriteName, Rect screenCoords, SpriteDrawOrder layer, bool scaleSprite, bool centerSprite )
	{
		if( spriteName == string.Empty )
		{
			return null;
		}

		return AddSprite( UIAtlasGenRects.Rectangle( spriteName ), screenCoords, layer, scaleSprite, centerSprite );
	}

	/// <summary>
	/// Flipping mirrors the atlas rectangle by starting at its right edge with a negative width;
	/// the Abs in the core overload keeps the on-screen width positive.
	/// </summary>
	Sprite AddSprite( string spriteName, Rect screenCoords, SpriteDrawOrder layer, bool scaleSprite, bool centerSprite, bool flipSprite )
	{
		if( spriteName == string.Empty )
		{
			return null;
		}

		Rect spriteCoords = UIAtlasGenRects.Rectangle( spriteName );
		if( flipSprite )
		{
			spriteCoords.x = spriteCoords.xMax;
			spriteCoords.width = -spriteCoords.width;
		}

		return AddSprite( spriteCoords, screenCoords, layer, scaleSprite, centerSprite );
	}

	/// <summary>
	/// The sprite size is the target rect's size when scaleSprite is set, and otherwise the atlas
	/// size scaled by the ratio of screen width to layout width. The position turns a top-left
	/// screen rect into centre-origin coordinates with y pointing up. For example, on a 1024x768
	/// screen, a 200x100 sprite at (100,50) gets posX = 100 + (200 - 1024) / 2 = -312 and posY =
	/// (768 - 100) / 2 - 50 = 284. With centerSprite, the rect's size replaces the sprite's size in
	/// that offset.
	/// </summary>
	Sprite AddSprite( Rect spriteCoords, Rect screenCoords, SpriteDrawOrder layer, bool scaleSprite, bool centerSprite )
	{
		GameObject spriteObject = new GameObject();
		spriteObject.transform.parent = this.transform;

		float width = scaleSprite ? screenCoords.width : Mathf.Abs( spriteCoords.width * Screen.width / Platform.GetInstance().screenWidth );
		float height = scaleSprite ? screenCoords.height : ( spriteCoords.height * Screen.width / Platform.GetInstance().screenWidth );

		float posX;
		float posY = 0.0f;

		if( centerSprite )
		{
			posX = screenCoords.x + ( screenCoords.width - Screen.width ) / 2.0f;
			posY = ( Screen.height - screenCoords.height ) / 2.0f - screenCoords.y;
		}
		else
		{
			posX = screenCoords.x + ( width - Screen.width ) / 2.0f;
			posY = ( Screen.height - height ) / 2.0f - screenCoords.y;
		}

		// Depth is 500 minus 25 per draw order, so TEXT_BACKGROUND (8) sits at 300 and
		// PORTRAIT_FRAME (12) at 200.
		spriteObject.transform.position = new Vector3( posX, posY, ( 500 - ( int ) layer * 25 ) );

		// Picks the lowest set bit of _uiLayer as the object's layer.
		for( int i = 0; i < 32; i++ )
		{
			if( ( _uiLayer.value & ( 1 << i ) ) == ( 1 << i ) )
			{
				spriteObject.layer = i;
				break;
			}
		}

		Sprite newSprite = _spriteManager.AddSprite( spriteObject, width, height, ( int ) spriteCoords.x, ( int ) spriteCoords.yMax, ( int ) spriteCoords.width, ( int ) spriteCoords.height, false );
		newSprite.SetDrawLayer( ( int ) layer );

		return newSprite;
	}

	/// <summary>
	/// Destroys the sprite's object and unregisters it. It always returns null, so callers can
	/// clear their field in the same statement, and a null argument is ignored.
	/// </summary>
	Sprite RemoveSprite( Sprite sprite )
	{
		if( sprite != null )
		{
			Destroy( sprite.client.gameObject );
			_spriteManager.RemoveSprite( sprite );
		}

		return null;
	}

	/// <summary>
	/// Uses the same conversion as the non-centred path of AddSprite, with the rect's own size, and
	/// keeps the sprite's depth.
	/// </summary>
	void UpdateSpritePosition( Sprite sprite, Rect screenRect )
	{
		if( sprite == null )
		{
			return;
		}
		
		sprite.client.transform.position = new Vector3(
			screenRect.x + ( screenRect.width - Screen.width ) / 2.0f,
			( Screen.height - screenRect.height ) / 2.0f - screenRect.y,
			sprite.clientTransform.position.z );
		
		sprite.Transform();
	}

	void UpdateSpriteAlpha( Sprite sprite, float alpha )
	{
		if( sprite == null )
		{
			return;
		}

		// Only alpha changes; the sprite keeps its colour.
		Color c = sprite.color;
		c.a = alpha;
		sprite.SetColor( c );
	}
	
	void UpdateSpriteColor( Sprite sprite, Color newColor )
	{
		if( sprite == null )
		{
			return;
		}
		
		// The opposite of UpdateSpriteAlpha: the colour is replaced but the current alpha is kept,
		// so a tint does not undo a fade.
		Color c = sprite.color;
		newColor.a = c.a;
		sprite.SetColor( newColor );
	}

	/// <summary>
	/// Returns the tint for a portrait background; factions not listed get gray.
	/// </summary>
	Color FactionTintColor( Constants.FACTIONS faction )
	{
		switch( faction )
		{
			case Constants.FACTIONS.HIGHBORN:
				return Color.blue;
			case Constants.FACTIONS.DECAY:
				return Color.red;
			// default, nobody / summoner
			default:
				return Color.gray;
		}
	}

	/// <summary>
	/// Holds the sprites shown for one slot's portrait, plus the sprite name that ShowStoryPage
	/// compares to decide whether the portrait is kept.
	/// </summary>
	public class StoryPortrait
	{
		public string _portraitSpriteName;
		public Sprite _portraitSprite;
		public Sprite _backgroundSprite;
		public Sprite _frameSprite;
	}

	/// <summary>
	/// An empty portrait name means no portrait and returns null. cutOutPosition is relative to the
	/// card, mirrored across the card on the right, and the left portrait is drawn horizontally
	/// flipped. The frame is shifted by frameOffset scaled to screen width. Its draw order puts the
	/// background behind the portrait and the frame in front.
	/// </summary>
	StoryPortrait CreatePortrait( StoryPage page )
	{
		if( page._portraitSpriteName == string.Empty )
		{
			return null;
		}

		StoryPortrait portrait = new StoryPortrait();
		portrait._portraitSpriteName = page._portraitSpriteName;

		// put the portrait images relative to the card panel, whether that's a StoryPage background or common to StoryElement
		Rect portraitCoords = Platform.GetInstance().RelativeScreenRect( _activeStoryElement.cutOutPosition );
		bool flip = false;
		if( page._pageLocation == StoryPageLocation.RIGHT )
		{
			portraitCoords.x = page.currentDisplayRect.xMax - portraitCoords.x - portraitCoords.width;
			portraitCoords.y += page.currentDisplayRect.y;
		}
		else
		{
			if( page._pageLocation == StoryPageLocation.LEFT )
			{
				flip = true;
			}
			portraitCoords.x += page.currentDisplayRect.x;
			portraitCoords.y += page.currentDisplayRect.y;
		}

		Rect frameCoords = portraitCoords;
		frameCoords.x += _activeStoryElement.frameOffset.x * Screen.width / Platform.GetInstance().screenWidth;
		frameCoords.y += _activeStoryElement.frameOffset.y * Screen.width / Platform.GetInstance().screenWidth;

		const SpriteDrawOrder backgroundLayer = SpriteDrawOrder.PORTRAIT_BACKGROUND;
		portrait._backgroundSprite = AddSprite( _activeStoryElement.portraitBackgroundSpriteName, portraitCoords, backgroundLayer, false, true );
		UpdateSpriteColor( portrait._backgroundSprite, FactionTintColor( page._portraitFaction ) );

		portrait._portraitSprite = AddSprite( page._portraitSpriteName, portraitCoords, SpriteDrawOrder.SELECTED_PORTRAIT, false, true, flip );
		portrait._portraitSprite.SetSizeXY( portrait._portraitSprite.width * page._portraitSpriteScale,
			portrait._portraitSprite.height * page._portraitSpriteScale );

		portrait._frameSprite = AddSprite(
			page._useHeroPortraitFrame ? _activeStoryElement.heroFrameSpriteName : _activeStoryElement.normalFrameSpriteName,
			frameCoords,
			SpriteDrawOrder.PORTRAIT_FRAME,
			false,
			true );

		return portrait;
	}

	/// <summary>
	/// Removes all three sprites but leaves the reference alone, so callers set their slot field to
	/// null themselves.
	/// </summary>
	void DestroyPortrait( StoryPortrait portrait )
	{
		if( portrait != null )
		{
			RemoveSprite( portrait._backgroundSprite );
			RemoveSprite( portrait._portraitSprite );
			RemoveSprite( portrait._frameSprite );
		}
	}

	/// <summary>
	/// The values start at 8 and serve both as the sprite manager's draw layer and, through
	/// AddSprite, as depth: 8 gives 300, 9 gives 275, 10 gives 250, 11 gives 225 and 12 gives 200.
	/// </summary>
	public enum SpriteDrawOrder
    {
		TEXT_BACKGROUND = 8,
		HEADING_BACKGROUND,
        PORTRAIT_BACKGROUND,
        SELECTED_PORTRAIT,
        PORTRAIT_FRAME // Border frame for ability icon
    }
}
