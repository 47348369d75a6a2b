/*
 * Pause menu for map mode whose items depend on the game type. After the base Start, it rebuilds
 * the item list with Main Menu first and Spellbook last, adding Forfeit for multiplayer games or
 * the checkpoint and restart items otherwise. Restart, set and load checkpoint, and forfeit go
 * through MapModeManager's confirmation box and act only in its OK callback. Update hides the menu
 * whenever map mode is not running, and OnShown greys out items that cannot be used at that
 * moment.
 */
using System.Collections;

public class MapModePauseMenu : PauseMenu
{
	PauseMenuItem _loadCheckpointButton;
	PauseMenuItem _forfeitGameButton;
	
	public override void Start()
	{
		base.Start();
		
		// Replaces any list the base Start built, so only these items appear; both button fields
		// are reset because each branch creates only one of them.
		_menuItems = new System.Collections.ArrayList();
		_loadCheckpointButton = null;
		_forfeitGameButton = null;
		
		_menuItems.Add(new PauseMenuItem("PAUSE.MAINMENU", OnMainMenu));
		
		MapModeManager mapModeManager = MapModeManager.GetInstance();
		if (mapModeManager != null && mapModeManager.isMultiplayer)
		{
			_forfeitGameButton = new PauseMenuItem("PAUSE.FORFEIT", OnForfeitGame);
			_menuItems.Add(_forfeitGameButton);
		}
		else
		{
			_menuItems.Add(new PauseMenuItem("PAUSE.SET_CHECKPOINT", OnSetCheckpoint));
			_loadCheckpointButton = new PauseMenuItem("PAUSE.LOAD_CHECKPOINT", OnLoadCheckpoint);
			_menuItems.Add(_loadCheckpointButton);

			_menuItems.Add(new PauseMenuItem("PAUSE.RESTARTLEVEL", OnRestartLevel));
		}
		
		_menuItems.Add(new PauseMenuItem("PAUSE.SPELLBOOK", OnSpellbook));		
	}
	
	bool OnRestartLevel()
	{
		// Ask player to confirm that he wants to leave
		MapModeManager.GetInstance().confirmationBox.Show (ConfirmationBox.OPTION_FLAGS.SHOW_OK_BUTTON | ConfirmationBox.OPTION_FLAGS.SHOW_CANCEL_BUTTON,
				StringTable.GetString ("PAUSE.RESTARTLEVEL"),
				StringTable.GetString ("PAUSE.RESTARTCONFIRM"), OnConfirmRestart);
		return true;
	}
	
	bool OnMainMenu()
	{
		LevelManager.GetInstance().LoadLevelSelectScreen();
		return true;
	}
	
	bool OnSetCheckpoint()
	{
		MapModeManager.GetInstance().confirmationBox.Show
		(
			ConfirmationBox.OPTION_FLAGS.SHOW_OK_BUTTON | ConfirmationBox.OPTION_FLAGS.SHOW_CANCEL_BUTTON | ConfirmationBox.OPTION_FLAGS.HEADER_IMAGE,
			string.Empty,
			StringTable.GetString("PAUSE.SET_CHECKPOINT.CONFIRM_BODY"),
			OnConfirmSetCheckpoint,
			null,
			StringTable.GetString("PAUSE.SET_CHECKPOINT.CONFIRM.OK"),
			StringTable.GetString("PAUSE.SET_CHECKPOINT.CONFIRM.CANCEL")
		);
		return true;
	}
	
	/// <summary>
	/// Second step of setting a checkpoint: a box with only an OK button, whose callback does the
	/// save, so state is written only after both boxes are accepted.
	/// </summary>
	void OnConfirmSetCheckpoint()
	{
		MapModeManager.GetInstance().confirmationBox.Show
		(
			ConfirmationBox.OPTION_FLAGS.SHOW_OK_BUTTON | ConfirmationBox.OPTION_FLAGS.HEADER_TEXT,
			string.Empty,
			StringTable.GetString("PAUSE.SETCHECKPOINT"),
			OnConfirmConfirmSetCheckpoint,
			null,
			StringTable.GetString("PAUSE.SETCHECKPOINT.OK"),
			string.Empty
		);
	}
	
	void OnConfirmConfirmSetCheckpoint()
	{
		// Saves the map state with the flag set to true.
		MapModeManager.GetInstance().SaveGameState( true );
	}
	
	bool OnLoadCheckpoint()
	{
		MapModeManager.GetInstance().confirmationBox.Show
		(
			ConfirmationBox.OPTION_FLAGS.SHOW_OK_BUTTON | ConfirmationBox.OPTION_FLAGS.SHOW_CANCEL_BUTTON | ConfirmationBox.OPTION_FLAGS.HEADER_IMAGE,
			string.Empty,
			StringTable.GetString("PAUSE.LOADCHECKPOINT"),
			OnConfirmLoadCheckpoint,
			null,
			StringTable.GetString("PAUSE.LOADCHECKPOINT.OK"),
			StringTable.GetString("PAUSE.LOADCHECKPOINT.CANCEL")
		);
		return true;
	}
	
	bool OnForfeitGame()
	{
		MapModeManager.GetInstance().confirmationBox.Show(ConfirmationBox.OPTION_FLAGS.SHOW_OK_BUTTON | ConfirmationBox.OPTION_FLAGS.SHOW_CANCEL_BUTTON,
			StringTable.GetString("CONFIRMATION.TITLE.FORFEIT_GAME"),
			StringTable.GetString("CONFIRMATION.TEXT.FORFEIT_GAME"),
			OnForfeitConfirmationOK);
		return true;
	}
	
	bool OnSpellbook()
	{
		MapModeManager.GetInstance().rotaryActionsProxy.heroSelectContextUI.ShowSpellbook();
		return true;
	}

	void OnForfeitConfirmationOK()
	{
		MapModeManager.GetInstance().ForfeitMultiplayerGame();
	}
	
	void OnConfirmRestart()
	{
		// Runs only from the restart box's OK; it clears game state first and then reloads the
		// current level.
		GameStateManager.GetInstance().ClearGameState();
		LevelManager.GetInstance().ReloadCurrentLevel();
	}

	void OnConfirmLoadCheckpoint()
	{
		MapModeManager.GetInstance().RestartFromCheckpoint();
	}
	
	protected override void Update()
	{
		// Set before base.Update, so the base pass acts on this frame's running state.
		_shouldBeHidden = !MapModeManager.GetInstance().isRunning;	
		base.Update();
	}
	
	protected override void OnShown()
	{
		MapModeManager mapModeManager = MapModeManager.GetInstance();
		
		bool pendingUpdate = false;
		
		// After Start, exactly one of the two buttons exists, so the sprite refresh runs whenever
		// OnShown follows Start.
		if (_loadCheckpointButton != null)
		{
			_loadCheckpointButton.greyedOut = !LevelManager.GetInstance().HasCheckpoint();
			pendingUpdate = true;
		}
		
		if (_forfeitGameButton != null)
		{
			// Forfeit is greyed once the session state reaches SESSION_OVER.
			_forfeitGameButton.greyedOut = (mapModeManager.state == MapModeManager.STATE.SESSION_OVER);
			pendingUpdate = true;
		}

		if (pendingUpdate)
		{
			UpdatePauseMenuSprites();
		}		
	}
}
