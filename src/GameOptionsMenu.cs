/*
 * Runs the options screen as a prioritised input handler that hit-tests taps and drags against
 * rects scaled by Platform.RelativeScreenRect. Drags on the music or SFX track move a thumb and
 * write the 0–1 volume into the shared GameOptions instance. Taps switch menus, flip GameOptions
 * flags and show or hide the tick textures that mirror them, or open a reset-campaign confirmation
 * that OnGUI labels and the next tap resolves. Init must run before any input arrives, because
 * every handler reads _options. Enabling and disabling the component registers and unregisters it
 * with the InputManager.
 */
using UnityEngine;
using System;

public class GameOptionsMenu : MonoBehaviour, IInputObject
{
	public InputManager _inputManager;
	public Rect _rectResetCampaign;
	public Rect _rectMusicVolume;
	public Rect _rectSFXVolume;
	public Rect _rectFacebookOptions;
	public Rect _rectMainMenu;
	public Rect _rectConfirmationOK;
	public Rect _rectConfirmationCancel;
	public Rect _rectConfirmationText;
	public float _minMusicPosition;
	public float _maxMusicPosition;
	public float _minSFXPosition;
	public float _maxSFXPosition;
	public Vector2 _thumbOffset;
	
	public GUITexture _backgroundGUI;
	public GUITexture _musicThumb;
	public GUITexture _sfxThumb;
	public GUITexture _confirmationBox;
	public string _mainOptionsBackgroundTex = "Front_End_Options";
	
	/// <summary>
	/// Cache for the lazily loaded background; if the load yields null or a non-Texture, the getter
	/// tries the load again on its next access.
	/// </summary>
	Texture _mainOptionsBackgroundTexture;
	Texture mainOptionsBackgroundTexture
	{
		get
		{
			if(_mainOptionsBackgroundTexture == null)
			{
				_mainOptionsBackgroundTexture = Platform.GetInstance().LoadResource("User Interface/FrontEnd/" + _mainOptionsBackgroundTex) as Texture;
			}
			return _mainOptionsBackgroundTexture;
		}
	}
	
	GameOptions _options;
	bool _changingMusicVolume;
	bool _changingSFXVolume;
	
	bool _showingConfirmation;
	public string _confirmationStringID;
	
	
	bool _showingFBOptions;
	
	// Facebook settings
	public Rect _rectFBMsgChapter;
	public Rect _rectFBMsgChallenge;
	public Rect _rectFBMsgMultiplayerResult;
	public Rect _rectFBMsgDLC;
	
	public GUITexture _selectionFBMsgChapter;
	public GUITexture _selectionFBMsgChallenge;
	public GUITexture _selectionFBMsgMultiplayerResult;
	public GUITexture _selectionFBMsgDLC;
	
	public Rect _rectReplay;
	public Rect _rectSpell;
	
	public GUITexture _selectionReplay;
	public GUITexture _selectionSpell;

	
	/// <summary>
	/// Handed to the InputManager through IInputObject.priority.
	/// </summary>
	protected int _priority = 1000;
	
	int IInputObject.priority
	{
		get { return _priority; }
		set { _priority = value; }
	}
	
	
	/// <summary>
	/// Plays a click only if a slider was actually being dragged, then ends both slider drags;
	/// returning false leaves the event to other input objects.
	/// </summary>
	bool IInputObject.OnDragEnded(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		if( _changingMusicVolume || _changingSFXVolume )
		{
			AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
		}
		
		_changingMusicVolume = false;
		_changingSFXVolume = false;
		
		return false;
	}
	
	/// <summary>
	/// Same clean-up as OnDragEnded, so a cancelled drag also leaves no slider stuck in dragging
	/// mode.
	/// </summary>
	bool IInputObject.OnDragCanceled()
	{
		if( _changingMusicVolume || _changingSFXVolume )
		{
			AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
		}
		
		_changingMusicVolume = false;
		_changingSFXVolume = false;
		
		return false;
	}
	
	
	/// <summary>
	/// Returns false while the confirmation or the second options panel is up, so sliders cannot be
	/// moved behind them.
	/// </summary>
	bool IInputObject.UpdateDrag(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		if( _showingConfirmation || _showingFBOptions )
		{	
			return false;
		}
		
		Vector2 position = touchPositions[touchIndices[0]];
		// Measures y from the top of the screen, the convention of the same rects that OnGUI
		// passes to GUI.Label.
		position.y = Screen.height - position.y;		
		
		bool handled = false;
		
		if( _changingMusicVolume )
		{
			if( Platform.GetInstance().RelativeScreenRect(_rectMusicVolume).Contains(position) )
			{
				// Maps the touch to a 0–1 volume. With Screen.width 1000, x 500, min 0.2, max 0.8
				// and _thumbOffset.x 0, this gives (0.5 − 0.2) / 0.6 = 0.5. Clamp keeps touches
				// near the ends in range.
				_options.musicVolume = Mathf.Clamp((position.x/Screen.width - _minMusicPosition - _thumbOffset.x)/(_maxMusicPosition-_minMusicPosition), 0f, 1f);
				
				Vector3 pos = _musicThumb.transform.position;
				
				// Converts the volume back to a viewport x for the thumb. The example volume of
				// 0.5 gives 0.6 × 0.5 + 0.2 = 0.5.
				pos.x = (_maxMusicPosition - _minMusicPosition) * _options.musicVolume + _minMusicPosition;
			
				_musicThumb.transform.position = pos;			
			
				handled=true;
			}
			else
			{
				// Leaving the track rect ends the drag, and a new OnDragBegan is needed to move
				// the slider again.
				_changingMusicVolume=false;
			}
		}
		else if(_changingSFXVolume)
		{			
			if( Platform.GetInstance().RelativeScreenRect(_rectSFXVolume).Contains(position) )
			{
				_options.sfxVolume = Mathf.Clamp((position.x/Screen.width - _minSFXPosition - _thumbOffset.x)/(_maxSFXPosition-_minSFXPosition), 0f, 1f);
				
				Vector3 pos = _sfxThumb.transform.position;
				
				pos.x = (_maxSFXPosition - _minSFXPosition) * _options.sfxVolume + _minSFXPosition;
			
				_sfxThumb.transform.position = pos;
			
				handled=true;
			}
			else
			{
				_changingSFXVolume=false;
			}
		}
		
		return handled;
	}
	
	/// <summary>
	/// Picks which slider the drag controls. Music is tested first, so if the two rects overlap,
	/// music wins.
	/// </summary>
	bool IInputObject.OnDragBegan(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		if( _showingConfirmation || _showingFBOptions )
		{	
			return false;
		}
		
		Vector2 position = touchPositions[touchIndices[0]];
		position.y = Screen.height - position.y;		
		
		bool handled = false;
		
		if (Platform.GetInstance().RelativeScreenRect(_rectMusicVolume).Contains(position))
		{
			_changingMusicVolume = true;							
			handled = true;
		}
		else if (Platform.GetInstance().RelativeScreenRect(_rectSFXVolume).Contains(position))
		{
			_changingSFXVolume = true;
			handled = true;
		}
		
		return handled;
	}
	
	/// <summary>
	/// Starts far in the past so the first corner tap always resets the count.
	/// </summary>
	float _lastTap = -100.0f;
	int _numTaps;
	
	bool IInputObject.OnTap(int numTaps, Vector2 pos)
	{
		// HACK FOR iTunes DEMO VIDEO
		if( (Screen.width - pos.x) < 60f && pos.y < 60f )
		{
			if( Time.time - _lastTap > 0.75f )
			{
				_numTaps = 0;
			}
			
			AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");	
			_lastTap = Time.time;
			
			_numTaps++;
			
			if( _numTaps == 9 )
			{
				if( _options.musicVolume > 0.6f && _options.musicVolume < 0.9f )
				{
					FrontEnd.ShowMessageBox("Done. Enjoy!", null);
					UnlockAllLevels();
				}
				else if( _options.musicVolume > 0.1 && _options.musicVolume < 0.4 )
				{
				}				
			}
		}
		
		
		Vector2 position = pos;
		position.y = Screen.height - position.y;		

		if (Constants.DEV_BUILD)
			Debug.Log("Pos: " + position);

		// Exactly one of three states handles the tap: the second options panel, the main panel,
		// or the open confirmation. Each toggle writes the GameOptions flag first, then mirrors
		// the new value onto its tick texture.
		if( _showingFBOptions )
		{
			if( Platform.GetInstance().RelativeScreenRect(_rectMainMenu).Contains(position) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
				ShowMainOptionsGUI();
			}			
			else if( Platform.GetInstance().RelativeScreenRect(_rectFBMsgChapter).Contains(position) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
				_options.fbMsgChapter = !_options.fbMsgChapter;
				_selectionFBMsgChapter.gameObject.SetActiveRecursively(_options.fbMsgChapter);
			}			
			else if( Platform.GetInstance().RelativeScreenRect(_rectFBMsgChallenge).Contains(position) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
				_options.fbMsgChallenge = !_options.fbMsgChallenge;
				_selectionFBMsgChallenge.gameObject.SetActiveRecursively(_options.fbMsgChallenge);
			}			
			else if( Platform.GetInstance().RelativeScreenRect(_rectFBMsgMultiplayerResult).Contains(position) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
				_options.fbMsgMultiplayerResult = !_options.fbMsgMultiplayerResult;
				_selectionFBMsgMultiplayerResult.gameObject.SetActiveRecursively(_options.fbMsgMultiplayerResult);
			}			
			else if( Platform.GetInstance().RelativeScreenRect(_rectFBMsgDLC).Contains(position) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
				_options.fbMsgDLC = !_options.fbMsgDLC;
				_selectionFBMsgDLC.gameObject.SetActiveRecursively(_options.fbMsgDLC);
			}			
		}
		else 
		
		if( !_showingConfirmation )
		{			
			if( Platform.GetInstance().RelativeScreenRect(_rectMainMenu).Contains(position) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
				FrontEnd.activeMenu = FrontEnd.SUBMENU.MAIN;
			}			
			else if( Platform.GetInstance().RelativeScreenRect(_rectResetCampaign).Contains(position) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
				ShowResetCampaignConfirmation();
			}
			else if( Platform.GetInstance().RelativeScreenRect(_rectFacebookOptions).Contains( position) )
		    {
				// - Play random sound
				string[] randomSounds = new string[] { 
					"minion_imp_selection_01.wav",
		            "minion_madMage_selection_01.wav",
		            "minion_male_death_08.wav",
					"minion_male_death_12.wav",
		            "minion_tesla_selection_01.wav",
		            "hero_alchemist_selection_01.wav",
		            "hero_chaosSpawn_selection_01.wav",
		            "hero_minotaur_selection_01.wav",
				};
				// Range with int arguments excludes the upper bound, so idx covers all eight
				// entries, 0 through 7.
				int idx = UnityEngine.Random.Range(0, randomSounds.Length);
				AudioMgr.GetInstance().PlayFile(randomSounds[idx], 1.0f, false, AudioMgr.CLIP_TYPES.SFX, null);

				if (Constants.DEV_BUILD) {
					// Development builds only. Flips the debug chapter unlock, then refreshes
					// locks so the change takes effect at once.
					Constants.DEBUG_UNLOCK_ALL_CHAPTERS = !Constants.DEBUG_UNLOCK_ALL_CHAPTERS ;
					LevelManager.GetInstance().RefreshLevelLocks();
				}
				
			}
			else if( Platform.GetInstance().RelativeScreenRect(_rectReplay).Contains(position) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
				_options.showEnemyInstigatedCombat = !_options.showEnemyInstigatedCombat;
				_selectionReplay.gameObject.SetActiveRecursively(_options.showEnemyInstigatedCombat);
			}	
			else if( Platform.GetInstance().RelativeScreenRect(_rectSpell).Contains(position) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
				_options.showSpellsIfNoneAvailable = !_options.showSpellsIfNoneAvailable;
				_selectionSpell.gameObject.SetActiveRecursively(_options.showSpellsIfNoneAvailable);
			}	
		}
		else 
		{
			if( Platform.GetInstance().RelativeScreenRect(_rectConfirmationOK).Contains(position) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
				// Clears progress before hiding the box; Cancel only hides it.
				ResetCampaign();		
				_showingConfirmation = false;
				_confirmationBox.gameObject.SetActiveRecursively(false);
			}			
			else if( Platform.GetInstance().RelativeScreenRect(_rectConfirmationCancel).Contains(position) )
			{
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");		
				_showingConfirmation = false;
				_confirmationBox.gameObject.SetActiveRecursively(false);
			}						
		}
		
		// Always consumes the tap, even when it hits no rect.
		return true;
	}
	
	void Start()
	{
		Init();
	}
	
	
	/// <summary>
	/// Called from both OnEnable and Start. Unity runs OnEnable before Start, so the first
	/// activation calls Init twice, and _inputRegistered stops the second call from registering a
	/// duplicate. Init resets every mode flag so the screen always opens on the main panel.
	/// </summary>
	void Init()
	{
		if( !_inputRegistered )
		{
			_inputManager.RegisterInputObject(this);
			_inputRegistered = true;
		}
				
		_options = GameOptions.GetInstance();
		
		_changingMusicVolume = false;
		_changingSFXVolume = false;
		_showingConfirmation = false;
		_showingFBOptions = false;
		
		_confirmationBox.gameObject.SetActiveRecursively(false);
		
		_selectionFBMsgChallenge.gameObject.active = false;
		_selectionFBMsgChapter.gameObject.active = false;
		_selectionFBMsgDLC.gameObject.active = false;
		_selectionFBMsgMultiplayerResult.gameObject.active = false;
			
		ShowMainOptionsGUI();
	}
	
	bool _inputRegistered;
	
	void OnEnable()
	{
		_confirmationBox.gameObject.SetActiveRecursively(false);
		_selectionFBMsgChapter.gameObject.SetActiveRecursively(false);
		_selectionFBMsgChallenge.gameObject.SetActiveRecursively(false);
		_selectionFBMsgMultiplayerResult.gameObject.SetActiveRecursively(false);
		_selectionFBMsgDLC.gameObject.SetActiveRecursively(false);
		Init();
	}
	
	/// <summary>
	/// Unregisters so a hidden menu gets no input. The flag lets the next OnEnable register the
	/// menu again.
	/// </summary>
	void OnDisable()
	{
		if( _inputRegistered )
		{
			_inputManager.UnregisterInputObject(this);
			_inputRegistered = false;
		}
	}
	
	
	void ResetCampaign()
	{		
		// Clears the tag collection and then the campaign in LevelManager.
		TagCollection.GetInstance().ClearTags();
		LevelManager.GetInstance().ClearCampaign();
	}
	
	void ShowResetCampaignConfirmation()
	{
		// Also ends any slider drag so the volume stops changing under the dialog.
		_showingConfirmation = true;
		_changingMusicVolume = false;
		_changingSFXVolume = false;
		_confirmationBox.gameObject.SetActiveRecursively(true);
	}
	
	void ShowMainOptionsGUI()
	{
		_showingFBOptions = false;
		_backgroundGUI.texture = mainOptionsBackgroundTexture;
		
		_musicThumb.gameObject.SetActiveRecursively(true);
		_sfxThumb.gameObject.SetActiveRecursively(true);
		
		Vector3 pos = _musicThumb.transform.position;
			
		// Places each thumb from the stored volume with the same mapping UpdateDrag uses, so the
		// thumbs reflect values changed elsewhere.
		pos.x = (_maxMusicPosition - _minMusicPosition) * _options.musicVolume + _minMusicPosition;

		_musicThumb.transform.position = pos;
					
		
		pos = _sfxThumb.transform.position;

		pos.x = (_maxSFXPosition - _minSFXPosition) * _options.sfxVolume + _minSFXPosition;

		_sfxThumb.transform.position = pos;
		
		_selectionFBMsgChapter.gameObject.SetActiveRecursively(false);
		_selectionFBMsgChallenge.gameObject.SetActiveRecursively(false);
		_selectionFBMsgMultiplayerResult.gameObject.SetActiveRecursively(false);
		_selectionFBMsgDLC.gameObject.SetActiveRecursively(false);
		
		// Hides both ticks first, then shows each one only if its flag is set.
		_selectionReplay.gameObject.SetActiveRecursively(false);
		_selectionSpell.gameObject.SetActiveRecursively(false);
		
		
		_selectionReplay.gameObject.SetActiveRecursively(_options.showEnemyInstigatedCombat);
		_selectionSpell.gameObject.SetActiveRecursively(_options.showSpellsIfNoneAvailable);
	}
	
	/// <summary>
	/// Draws the dialog's text only; the box texture itself is switched on in
	/// ShowResetCampaignConfirmation.
	/// </summary>
	void OnGUI()
	{
		if( _showingConfirmation )
		{
			FontManager.GUIDropShadowLabel(Platform.GetInstance().RelativeScreenRect(_rectConfirmationOK), "OK", FontManager.buttonStyle, Color.black, Color.white);
			FontManager.GUIDropShadowLabel(Platform.GetInstance().RelativeScreenRect(_rectConfirmationCancel), "Cancel", FontManager.buttonStyle, Color.black, Color.white);
			GUI.Label(Platform.GetInstance().RelativeScreenRect(_rectConfirmationText), StringTable.GetString(_confirmationStringID), FontManager.textStyleNormal);
		}		
	}
	
	void UnlockAllLevels()
	{
		// Adds completion tags for missions 1–8 of chapters 1–3; for example, i = 3 adds
		// "CompletedC01M03". EnableSpecialUnlockMp04 runs on every pass, eight calls in all.
		// RefreshLevelLocks afterwards recomputes the locks from the new tags.
		for( int i = 1; i <= 8; ++i )
		{
				TagCollection.GetInstance().AddTag("CompletedC01M0" + i);
				TagCollection.GetInstance().AddTag("CompletedC02M0" + i);
				TagCollection.GetInstance().AddTag("CompletedC03M0" + i);
				UserActivityLog.EnableSpecialUnlockMp04();
		}
		
		LevelManager.GetInstance().RefreshLevelLocks();
		
		Debug.Log ("Unlocked all missions");
	}
}
