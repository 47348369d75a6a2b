/*
 * The combat version of the pause menu. Start lists a main menu entry and, only in a single-player
 * map, entries to load the last checkpoint and to restart the level, each behind a confirmation
 * box. OnShown greys out the checkpoint entry when the level manager reports no checkpoint.
 */
using UnityEngine;
using System.Collections;

public class CombatPauseMenu : PauseMenu {

    public ConfirmationBox confirmationBox;
    
    public override void Start() {
        base.Start();

        // The main menu is always item 0, so in single player the checkpoint entry is item 1,
        // which OnShown depends on.
        _menuItems = new System.Collections.ArrayList();
        PauseMenuItem menuItem = new PauseMenuItem("PAUSE.MAINMENU", OnMainMenu);
        _menuItems.Add(menuItem);

        MapModeManager currMapManager = MapModeManager.GetInstance();
        if(currMapManager != null && !currMapManager.isMultiplayer)
        {
            menuItem = new PauseMenuItem("PAUSE.LOAD_CHECKPOINT", OnLoadCheckpoint);
            _menuItems.Add(menuItem);

            menuItem = new PauseMenuItem("PAUSE.RESTARTLEVEL", OnRestartLevel);
            _menuItems.Add(menuItem);
        }
    }

    private bool OnMainMenu() {
        // The combat briefing boxes are switched off before the level select screen loads.
        CombatManager.GetInstance().combatHUD.DisableInfoBoxes();
        LevelManager.GetInstance().LoadLevelSelectScreen();
        return true;
    }

    private bool OnLoadCheckpoint()
    {
        // Only the OK choice has a callback, OnConfirmLoadCheckpoint; cancel passes null.
        confirmationBox.Show(
            ConfirmationBox.OPTION_FLAGS.SHOW_CANCEL_BUTTON |
            ConfirmationBox.OPTION_FLAGS.SHOW_OK_BUTTON |
            ConfirmationBox.OPTION_FLAGS.SHOW_TITLE |
            ConfirmationBox.OPTION_FLAGS.CENTER_MSG,
            string.Empty,
            StringTable.GetString("PAUSE.LOADCHECKPOINT"),
            OnConfirmLoadCheckpoint,
            null,
            StringTable.GetString("PAUSE.LOADCHECKPOINT.OK"),
            StringTable.GetString("PAUSE.LOADCHECKPOINT.CANCEL")
            );
        return true;
    }

    private bool OnRestartLevel() {
        confirmationBox.Show(
            ConfirmationBox.OPTION_FLAGS.SHOW_CANCEL_BUTTON |
            ConfirmationBox.OPTION_FLAGS.SHOW_OK_BUTTON |
            ConfirmationBox.OPTION_FLAGS.SHOW_TITLE,
            StringTable.GetString("PAUSE.RESTARTLEVEL"),
            StringTable.GetString("PAUSE.RESTARTCONFIRM"),
            OnConfirmRestart,
            null
            );
        return true;
    }

    private void OnConfirmRestart() {
        // Saved game state is cleared before the reload, so the level starts again from its
        // beginning state.
        GameStateManager.GetInstance().ClearGameState();
        LevelManager.GetInstance().ReloadCurrentLevel();
    }

    private void OnConfirmLoadCheckpoint()
    {
        MapModeManager currMapManager = MapModeManager.GetInstance();
        currMapManager.RestartFromCheckpoint();
    }

    protected override void OnShown()
    {
        // Repeats Start's single-player check, so item 1 exists before it is cast and greyed out.
        MapModeManager currMapManager = MapModeManager.GetInstance();
        if (currMapManager != null && !currMapManager.isMultiplayer)
        {
            PauseMenuItem menuItem = _menuItems[1] as PauseMenuItem;
            menuItem.greyedOut = !LevelManager.GetInstance().HasCheckpoint();
            UpdatePauseMenuSprites();        
        }
    }
}
