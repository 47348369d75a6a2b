/*
 * Debug front-end menu drawn with immediate-mode GUI as one centred column of buttons whose
 * rectangles Start computes once from _buttonSize and _pixelGap. In OnGUI each button plays the
 * button sound and then does one thing: it opens the skirmish level select, loads a sandbox or
 * fake multiplayer game, loads a test scene, wipes all PlayerPrefs, or returns to the main menu. A
 * level picked through the OnLevelSelected override is loaded directly by LevelManager.
 */
using UnityEngine;

public class DebugMenu : LevelSelector {
    #region Private Fields
    public Vector2 _buttonSize;
    public int _pixelGap;
    private Rect _rectGroup;
    private Rect _rectMapMode;
    private Rect _rectCombat;
    private Rect _rectFakeMultiplayer;
    private Rect _rectFakeLevelSelect;
    private Rect _rectBackButton;
    private Rect _rectTerrainTest;

    #endregion
    #region Unity Methods
    void Start() {
        // Each button sits one height plus one gap below the previous one, and the last adds only
        // its height so the group ends flush; with size (200, 40) and gap 10 the tops are 0, 50,
        // 100, 150, 200 and 250, and the total height is 290.
        float yOffset = 0.0f;
        _rectMapMode = new Rect(0.0f, yOffset, _buttonSize.x, _buttonSize.y);
        yOffset += _buttonSize.y + _pixelGap;

        _rectCombat = new Rect(0.0f, yOffset, _buttonSize.x, _buttonSize.y);
        yOffset += _buttonSize.y + _pixelGap;
        
        _rectFakeMultiplayer = new Rect(0.0f, yOffset, _buttonSize.x, _buttonSize.y);
        yOffset += _buttonSize.y + _pixelGap;
        _rectTerrainTest = new Rect(0.0f, yOffset, _buttonSize.x, _buttonSize.y);
        yOffset += _buttonSize.y + _pixelGap;
        _rectFakeLevelSelect = new Rect(0.0f, yOffset, _buttonSize.x, _buttonSize.y);
        yOffset += _buttonSize.y + _pixelGap;
        _rectBackButton = new Rect(0.0f, yOffset, _buttonSize.x, _buttonSize.y);
        yOffset += _buttonSize.y;

        // Centres the group once: with a 1024x768 screen and the numbers above, it starts at (412,
        // 239), and later changes to the screen size are not followed.
        _rectGroup = new Rect((Screen.width - _buttonSize.x) / 2.0f, (Screen.height - yOffset) / 2.0f,
            _buttonSize.x, yOffset);
    }

    void OnGUI() {
        // Button rectangles are relative to this group, which is why they all use x = 0.
        GUI.BeginGroup(_rectGroup);
        if(GUI.Button(_rectMapMode, "Unlocked Levels")) {
            AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
            LevelManager.GetInstance().currentLevelType = LevelManager.LevelType.SKIRMISH;
            FrontEnd.levelSelectShowing = true;
        }

        if(GUI.Button(_rectCombat, "Combat")) {
            AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
            GameManager.GetInstance().isSandbox = true;
            Application.LoadLevel("HBt Combat");
        }
        
        if(GUI.Button(_rectFakeMultiplayer, "Fake Multiplayer")) {
            AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
            GameManager.GetInstance().isSandbox = false;
            LevelManager lm = LevelManager.GetInstance();
            lm.currentLevelType = LevelManager.LevelType.MULTIPLAYER;
            lm.MultiplayerGameId = 1234;
            lm.LoadLevel(0);
        }
        // DeleteAll wipes every PlayerPrefs key, not only game progress, before returning to the
        // main menu.
        if(GUI.Button(_rectFakeLevelSelect, "Clear Game Data") ) {
            AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
            PlayerPrefs.DeleteAll();
            FrontEnd.activeMenu = FrontEnd.SUBMENU.MAIN;
        }

        if(GUI.Button(_rectTerrainTest, "Terrain test")) {
            AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
            Application.LoadLevel("TerrainTest");
        }

        if(GUI.Button(_rectBackButton, "Back")) {
            AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
            FrontEnd.activeMenu = FrontEnd.SUBMENU.MAIN;
        }
        GUI.EndGroup();
    }
    #endregion
    #region Protected Methods

    protected override void OnLevelSelected(LevelManager.LevelInfo level, bool restart, bool loadCheckpoint) {
        LevelManager.GetInstance().LoadLevel(level);
    }
    #endregion
}
