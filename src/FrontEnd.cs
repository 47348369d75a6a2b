/*
 * Static front end over one scene object: the enabled FrontEnd registers itself in _instance, and
 * the static properties and methods reach its menu objects through it. Switching activeMenu hides
 * the current menu and the mission select, then shows the new menu. Start hides everything, and
 * after a short delay HideLoadingScreen chooses the first menu. Level selections and the single
 * message box are routed through the same instance.
 */
using UnityEngine;
public class FrontEnd : MonoBehaviour {
    #region Editor Fields
    public GameObject authScreen;
    public GameObject mainMenu;
    public GameObject debugMenu;
    public GameObject multiplayerMenu;
    public GameObject optionsMenu;
    public GameObject missionSelect;
    public SimpleMessageBox messageBox;
    #endregion
    #region Private Fields
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable; levelSelectShowing, the message box members and
    /// SetLevelSelected use it without a null check, so they need an enabled FrontEnd.
    /// </summary>
    private static FrontEnd _instance;
    /// <summary>
    /// Static, so it outlives the component; it starts as AUTH, the first enum member, so the first
    /// switch tries to hide the auth screen.
    /// </summary>
    private static SUBMENU _activeMenu;
    private static bool _levelSelectShowing;
    private static string _dlcId;
    #endregion
    #region Enums
    public enum SUBMENU {
        AUTH,
        MAIN,
        DEBUG,
        MULTIPLAYER,
        OPTION
    }
    #endregion
    #region Public Methods

    public static SUBMENU activeMenu {
        get {
            return _activeMenu;
        }
        set {
            // Without an instance the assignment is ignored entirely, and _activeMenu keeps its
            // old value.
            if(_instance != null) {
                GameObject shownMenu = _instance.GetMenu(_activeMenu);
                if(shownMenu != null) {
                    shownMenu.SetActiveRecursively(false);
                }
                // Leaving any menu also closes the mission select and clears its flag, so
                // levelSelectShowing is false after every switch.
                _instance.missionSelect.SetActiveRecursively(false);
                _levelSelectShowing = false;
                _activeMenu = value;
                _instance.GetMenu(_activeMenu).SetActiveRecursively(true);
                // OnDisplay runs on every switch to MAIN, including MAIN to MAIN, which also hides
                // the main menu and shows it again.
                if(_activeMenu == SUBMENU.MAIN) {
                    MainMenu m = _instance.mainMenu.GetComponentInChildren(typeof(MainMenu)) as MainMenu;
                    if(m) {
                        m.OnDisplay();
                    }
                }
            }
        }
    }

    public static bool levelSelectShowing {
        get {
            return _levelSelectShowing;
        }
        set {
            // Acts only on a change, so setting the same value again leaves the mission-select
            // object alone.
            if(value != _levelSelectShowing) {
                _instance.missionSelect.SetActiveRecursively(value);
                _levelSelectShowing = value;
            }
        }
    }

    public static bool messageBoxShowing {
        get {
            return _instance.messageBox.gameObject.active;
        }
    }

    public static void ShowMessageBox(string displayText, SimpleMessageBox.ConfirmationCallback callback = null) {
        // Only one box can show at a time: a second call while one is shown logs an error and
        // drops its text and callback.
        if(!messageBoxShowing) {
            _instance.messageBox.gameObject.SetActiveRecursively(true);
            _instance.messageBox.InitUI(displayText, callback);
        } else {
            Debug.LogError("Cannot show message box - one is already showing");
        }
    }

    public static void ShowSpinner(bool show) {
        Spinner.GetSpinner().gameObject.SetActiveRecursively(show);
    }

    public static void PurchaseDlc(string id) {
    }

    private static void OnDlcConfirmationOk()
    {
    }
    
    public static void HideMessageBox() {
        if(messageBoxShowing) {
            _instance.messageBox.Hide();
        }
    }

    public static void SetLevelSelected(LevelManager.LevelInfo level, bool restart, bool loadCheckpoint) {
        // The level select closes first; AUTH and OPTION match no case, so a selection made while
        // either is active is dropped.
        levelSelectShowing = false;
        switch(_activeMenu) {
        case SUBMENU.MAIN:
            MainMenu m = _instance.mainMenu.GetComponentInChildren(typeof(MainMenu)) as MainMenu;
            m.ManualLevelSelect(level, restart, loadCheckpoint);
            break;
        case SUBMENU.MULTIPLAYER:
            Debug.Log("Multiplayer button pressed");
            MultiplayerMenu mp = _instance.multiplayerMenu.GetComponentInChildren(typeof(MultiplayerMenu)) as MultiplayerMenu;
            mp.ManualLevelSelect(level, restart, loadCheckpoint);
            break;
        case SUBMENU.DEBUG:
            DebugMenu d = _instance.debugMenu.GetComponentInChildren(typeof(DebugMenu)) as DebugMenu;
            d.ManualLevelSelect(level, restart, loadCheckpoint);
            break;

        }
    }
    #endregion
    #region Unity Methods

    private GameObject GetMenu(SUBMENU menu) {
        switch(menu) {
        case SUBMENU.AUTH:
            return authScreen;
        case SUBMENU.MAIN:
            return mainMenu;
        case SUBMENU.DEBUG:
            return debugMenu;
        case SUBMENU.MULTIPLAYER:
            return multiplayerMenu;
        case SUBMENU.OPTION:
            return optionsMenu;
        default:
            return null;
        }
    }

    void OnEnable() {
        _instance = this;
    }

    void OnDisable() {
        _instance = null;
    }

    void HideLoadingScreen() {
        LevelManager.GetInstance().HideLoadingScreen();
        // The auth screen is chosen only on the web player, for an unauthorized user, and only
        // when one is assigned; every other case lands on MAIN.
        if(Platform.GetInstance().platform == Platform.PLATFORM.WEBPLAYER && 
            !UserAuth.authorized && GetMenu(SUBMENU.AUTH) != null) {
            activeMenu = SUBMENU.AUTH;
        } else {
            activeMenu = SUBMENU.MAIN;            
        }
    }

    void Start() {
        // Hides all menus, the mission select and the message box so that nothing shows until
        // HideLoadingScreen picks a menu 0.175 s later; OnEnable has already set _instance.
        if(authScreen != null) {
            _instance.GetMenu(SUBMENU.AUTH).SetActiveRecursively(false);
        }
        _instance.GetMenu(SUBMENU.MAIN).SetActiveRecursively(false);
        _instance.GetMenu(SUBMENU.DEBUG).SetActiveRecursively(false);
        _instance.GetMenu(SUBMENU.MULTIPLAYER).SetActiveRecursively(false);
        _instance.GetMenu(SUBMENU.OPTION).SetActiveRecursively(false);
        _instance.missionSelect.SetActiveRecursively(false);
        _instance.messageBox.gameObject.SetActiveRecursively(false);
        _levelSelectShowing = false;
        Invoke("HideLoadingScreen", 0.175f);
        _instance = this;
    }

    #endregion
}
