/*
 * Draws an email field and a login button at platform-scaled rects, and passes the typed email to
 * the shared Jetpad session's Login when the button is tapped. InitUI must run first: it seeds the
 * email, registers with the input manager and subscribes to the session's login success and
 * failure events. OnDisable undoes all three. Taps arrive through OnTap from the input manager
 * rather than through GUI buttons. A success event shows a message box whose confirmation hides
 * this menu and switches the front end to the multiplayer submenu.
 */
using UnityEngine;

public class LoginUI : MonoBehaviour, IInputObject
{
    public InputManager _inputManager;
    public Rect backButtonRect;
    public Rect emailRect;
    public Rect loginButtonRect;
    public Texture2D textFieldTexture;
    public Texture2D buttonTexture;
    private string _email;
    private string _emailPlaceholder = "Email Address";
    /// <summary>
    /// Backs the explicit IInputObject.priority, so it is read and changed only through the
    /// interface.
    /// </summary>
    protected int _priority = 2000;

    int IInputObject.priority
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

    private void OnDisable()
    {
        _inputManager.UnregisterInputObject(this);
        // A fresh delegate over the same target and method compares equal, so this removes the
        // handler that InitUI added.
        Platform.GetInstance().jetpadSession.UserDidLogin -= new JetpadEventHandler(OnUserDidLogin);
        Platform.GetInstance().jetpadSession.UserLoginFailed -= new JetpadEventHandler(OnLoginFailed);
    }

    public void InitUI(string username, string email)
    {
        _email = email;
        _inputManager.RegisterInputObject(this);
        Platform.GetInstance().jetpadSession.UserDidLogin += new JetpadEventHandler(OnUserDidLogin);
        Platform.GetInstance().jetpadSession.UserLoginFailed += new JetpadEventHandler(OnLoginFailed);
    }

    void OnGUI()
    {
        GUI.skin = FontManager.platformSkin;

        // While a message box is up, nothing is drawn here at all.
        if (!FrontEnd.messageBoxShowing)
        {
            //------ A hack to disable the UTI for TextField while this menu is displayed ------
            GUI.SetNextControlName("dummyControl");
            GUI.TextField(new Rect(Screen.width + 1, 0f, 10f, 10f), string.Empty);
            // Read before the email field is drawn in this pass, so it reports focus as left by
            // the previous pass.
            string controlName = GUI.GetNameOfFocusedControl();

            Rect theRect = Platform.GetInstance().RelativeScreenRect(emailRect);
            GUI.DrawTexture(theRect, textFieldTexture);
            GUI.SetNextControlName("email");

            // An unfocused, empty field shows the placeholder in the disabled style and discards
            // its return value, so the placeholder text never enters _email.
            if (controlName != "email" && _email == string.Empty)
            {
                GUI.TextField(theRect, _emailPlaceholder, FontManager.textFieldStyleDisabled);
            }
            else
            {
                int strlen = _email.Length;
                _email = GUI.TextField(theRect, _email, FontManager.textFieldStyleEnabled);
                // Only when more than one character arrived in a single pass: a length of 10
                // growing to 22 and ending in 'v' is cut back to 21.
                if (Application.platform == RuntimePlatform.OSXWebPlayer && _email.Length - strlen > 1 && _email.EndsWith("v"))
                {
                    // Deal with choked ctrl+v pasting by just getting rid of the extra 'v'
                    _email = _email.Substring(0, _email.Length-1);
                }
            }

            Rect loginButtonPos = Platform.GetInstance().RelativeScreenRect(loginButtonRect);
            GUI.DrawTexture(loginButtonPos, buttonTexture);
            // Only drawn here; presses are detected in OnTap.
            FontManager.GUIDropShadowLabel(loginButtonPos, "Login", FontManager.buttonStyle, Color.black, Color.white);
        }
    }

    private void OnPasswordResetConfirmed()
    {
        gameObject.SetActiveRecursively(false);
    }

    private void OnLoginConfirmed()
    {
        gameObject.SetActiveRecursively(false);
        FrontEnd.activeMenu = FrontEnd.SUBMENU.MULTIPLAYER;
    }
	
    public bool OnTap(int numTaps, Vector2 pos)
	{
        Vector2 tapPt = pos;
        // Flips y to GUI's top-left origin so the point can be tested against the same scaled
        // rects OnGUI draws with.
        tapPt.y = Screen.height - tapPt.y;
		
        if (Platform.GetInstance().RelativeScreenRect(backButtonRect).Contains(tapPt))
        {
            AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
            gameObject.SetActiveRecursively(false);
        }
        else if (Platform.GetInstance().RelativeScreenRect(loginButtonRect).Contains(tapPt))
        {
            AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
            // The outcome reaches this menu only through the session event handlers subscribed in
            // InitUI.
            Platform.GetInstance().jetpadSession.Login(_email);
        }
		
		// Every tap is reported as handled, even one that misses both buttons.
		return true;
	}
	
	public bool UpdateDrag (int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas) { return true; }
	public bool OnDragBegan(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas) { return true; }
	public bool OnDragEnded(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas) { return true; }
	public bool OnDragCanceled() { return true; }

    private void OnUserDidLogin(object sender, object data)
    {
        FrontEnd.ShowMessageBox("Login successful.", new SimpleMessageBox.ConfirmationCallback(OnLoginConfirmed));
    }

    private void OnLoginFailed(object sender, object data)
    {
        FrontEnd.ShowMessageBox("What error happened? Need more info here.",null);
    }
}
