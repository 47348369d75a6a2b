using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// A modal dialog that draws a background and up to several buttons and swallows input to the map
/// while shown.
/// </summary>
public class ConfirmationBox : MonoBehaviour, IInputObject
{
    //A callback used when button is pressed.
    public delegate void ConfirmationCallback();

    //Sprite manager (we want UI sprites to be screen-aligned).
    public SpriteManagerProxy _spriteManager;

    //The layer to draw the UI stuff on (keep it above the map so it's visible).
    public LayerMask _UILayer;

    //The background sprite to use.
    public string _backgroundSpriteName;

    //The background sprite to use when showing confirmation branching options
    public string _buttonSpriteName;

    //Screen rect (screen size - may be bigger than the usual for iPads)
    private Rect _curScreenRect;

    //GUITexture used for the (optional) background.
    private GUITexture _background;

    //Our rects for buttons and stuff.
    private ConfirmationBoxRects _rects;

    //If the confirmation box is showing we need to do some stuff when drawing.
    private bool _isShowing;

    //Defines a confirmation box button. 
    [Serializable]
    private class ConfirmationBoxItem
    {
        /// <summary>
        /// Filled in by InitButtonRects in screen coordinates with y measured from the top.
        /// </summary>
        public Rect buttonRect;
        public string buttonText;
        public ConfirmationBox.ConfirmationCallback onSelected;
        public StretchBGSprite buttonSprite;

        public ConfirmationBoxItem(string textID, ConfirmationCallback callback)
        {
            buttonText = StringTable.GetString(textID);
            onSelected = callback;
        }
    }

    //The buttons of this confirmation box.
    private ArrayList _items;

    //Defines how the buttons are positioned.
    private OPTION_FLAGS _options;

    //Holds the text we draw for this confirmation box.
    private string _text;

    //Holds the title text we draw for this confirmation box.
    private string _titleText;

    //The rect (on screen) the text will get drawn in (automatically calculated)
    private Rect _textRect;

    //A possible callback for cancel events.
    private ConfirmationCallback _onCancel;

    //Input manager to integrate with our input stack.
    private InputManager _inputManager;

    //Background sprite.
    private Sprite _backgroundSprite;

    //Title rect.
    private Rect _titleRect;

    //Priority must be set to override screen drag events from the map.
    protected int _priority = 10000;

    /// <summary>
    /// A high priority lets the input manager offer input to this box before the map.
    /// </summary>
    public int priority
    {
        get { return _priority; }
        set { _priority = value; }
    }

    bool IInputObject.OnTap(int numTaps, Vector2 pos)
    {//Always consume clicks while we're open - prevents map clicks from getting to its input objects.
        // Returns whether the box is showing, so all taps are consumed while open, including ones
        // that hit no button.
        bool ret = _isShowing;
        Vector2 inPos = pos;
        // Touch positions have y up from the bottom; GUI rects have y down from the top, so y is
        // flipped before hit testing.
        inPos.y = Screen.height - inPos.y;

        //See if we've clicked one of our buttons.
        if (_isShowing == true && _items != null)
        {
            foreach (ConfirmationBoxItem item in _items)
            {
                if (item == null)
                {
                    continue;
                }

                if (item.buttonRect.Contains(inPos))
                {
                    // Exit runs before the callback so the callback may open a new confirmation
                    // box without it being torn down.
                    Exit();

                    //Then send any callback(s) we had.
                    if (item.onSelected != null)
                    {
                        item.onSelected();
                    }
                }
            }
        }

        return ret;
    }

    bool IInputObject.OnDragBegan(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
    {//Consume drags while we're showing.
        return _isShowing;
    }

    bool IInputObject.UpdateDrag(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
    {//Consume drags while we're showing.
        return _isShowing;
    }

    bool IInputObject.OnDragEnded(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
    {//Consume drags while we're showing.
        return _isShowing;
    }

    bool IInputObject.OnDragCanceled()
    {//If drags are canceled, we need to consume next release.
        return _isShowing;
    }

    public Vector2 _buttonSize
    {
        get
        {
            return Platform.GetInstance().RelativeScreenPos(_rects._buttonSize);
        }
    }

    public Vector2 padding
    {
        get
        {
            return Platform.GetInstance().RelativeScreenPos(_rects._padding);
        }
    }

    public Rect _screenRectBig
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._screenRectBig);
        }
    }

    public Rect _screenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._screenRect);
        }
    }

    private enum DRAW_ORDER
    {
        BACKGROUND = 100,
        /// <summary>
        /// Buttons are drawn on layer 101, above the background at 100.
        /// </summary>
        OVERLAY_BUTTONS
    }

    /// <summary>
    /// Bit flags meant to be combined, for example PAUSE_GAME | SHOW_OK_BUTTON is 0x3.
    /// </summary>
    public enum OPTION_FLAGS
    {
        PAUSE_GAME = 0x1,
        SHOW_OK_BUTTON = 0x2,
        SHOW_CANCEL_BUTTON = 0x4,
        BIG = 0x8,
        STACK_BUTTONS_VERTICALLY = 0x10,
        // Named by the pause menus; the box lays out its title and text the same way with or without them.
        SHOW_TITLE = 0x20, CENTER_MSG = 0x40, HEADER_IMAGE = 0x80, HEADER_TEXT = 0x100
    }

    // This is to show up the whole confirmation box.   When use this Show, call exist to remove the confirmation menu whenever needed.
    // options are the flags to combine the pause the game,  asking okay button or cancel button. 
    // optionString is the array of the string in the string passed from the caller.  You should pass the buttons, with okay button first.  
    // If you did pass the flag to ask Cancel button, then you should not put the cancel button information in the optionString, but in the callback.
    // If you did pass bothe okay button flag and cancel button flex,  you should pass the array with okay button first, the canel button last. 
    public void Show(OPTION_FLAGS flags, string titleString, string textString,
                     string[] buttonStrings, ConfirmationCallback[] callbacks, Rect screenRect)
    {
        // A box already showing is cancelled first, running its cancel callback, so only one box
        // exists at a time.
        if (_isShowing == true)
        {//Oops, one's already showing.  Cancel the last one.
            if (_onCancel != null)
            {
                _onCancel();
            }
            Exit();
        }

        AudioMgr.GetInstance().PlayClip("CONFIRMATION_DISPLAY");

        //Generate the array to hold all items.

        _items = new ArrayList();

        //Add "Cancel" as the first item, maybe
        if ((flags & OPTION_FLAGS.SHOW_CANCEL_BUTTON) == OPTION_FLAGS.SHOW_CANCEL_BUTTON)
        {
            // The last string and callback are treated as Cancel and placed first in _items; the
            // layout runs left to right, so Cancel is leftmost and OK rightmost.
            _items.Add(new ConfirmationBoxItem(buttonStrings[buttonStrings.Length - 1], callbacks[callbacks.Length - 1]));

        }
        else
        {
            // A null placeholder keeps the slot count fixed, so the layout still reserves space
            // for the missing button.
            _items.Add(null);
        }

        // Then add the rest of the buttons, without OK buttons and Cancel button. 
        for (int i = buttonStrings.Length - 2; i > 0; i--)
        {
            // Middle buttons are added in reverse order. Indices 0 and Length-1 are excluded, so
            // with two strings this loop adds nothing.
            _items.Add(new ConfirmationBoxItem(buttonStrings[i], callbacks[i]));

        }

        //Add "Okay" as the last item, maybe
        if ((flags & OPTION_FLAGS.SHOW_OK_BUTTON) == OPTION_FLAGS.SHOW_OK_BUTTON)
        {
            // OK always comes from index 0 of the arrays.
            _items.Add(new ConfirmationBoxItem(buttonStrings[0], callbacks[0]));
        }
        else
        {
            _items.Add(null);
        }

        //Remember the options passed in so we can derive button rects later.
        _options = flags;

        //Cache the title text so we can draw it consistently.
        _titleText = titleString;

        //Cache the text so we can draw it consistently.
        _text = textString;

        //Stash the callback for cancel events in case someone calls Exit manually
        _onCancel = callbacks[callbacks.Length - 1];

        //If we're supposed to pause the game, do so here.
        if ((_options & OPTION_FLAGS.PAUSE_GAME) == OPTION_FLAGS.PAUSE_GAME)
        {
            GameManager.SetPaused(GameManager.PAUSE_FLAGS.CONFIRMATION, true);
        }

        // Must be set before InitButtonRects, which lays out everything inside this rect.
        _curScreenRect = screenRect;

        //Generate our button rects.
        InitButtonRects();

        //Move us into the correct position (relative to the camera)
        transform.position = new Vector3(_curScreenRect.x + ((_curScreenRect.width - Screen.width) / 2f), ((Screen.height - _curScreenRect.height) / 2f) - _curScreenRect.y, 10f);

        // Uses the lowest bit set in the mask as the object's layer, since a GameObject can be on
        // one layer only.
        for (int i = 0; i < 32; ++i)
        {//Set layer appropriately
            if ((_UILayer.value & (1 << i)) == (1 << i))
            {
                gameObject.layer = i;
                break;
            }
        }

        //Now show the background sprite (or texture, if we have one).
        GameObject go = Resources.Load(Platform.GetInstance().qualitySubfolder + "/User Interface/PaperBackground") as GameObject;
        if (go != null)
        {//We have one, siz it to the right size and make it visible.
            GameObject newBG = Instantiate(go) as GameObject;
            _background = newBG.guiTexture;
            _background.pixelInset = _curScreenRect;
            Debug.Log("BG inset: " + _curScreenRect);
        }
        else
        {//No background texture, we better have a sprite manager!
            Rect sr = UIAtlasGenRects.Rectangle(_backgroundSpriteName);
            // The source y is passed as yMax, the bottom edge of the atlas region.
            _backgroundSprite = _spriteManager.AddSprite(gameObject, _curScreenRect.width, _curScreenRect.height, (int)sr.x, (int)sr.yMax, (int)sr.width, (int)sr.height, false);
            _backgroundSprite.SetDrawLayer((int)DRAW_ORDER.BACKGROUND);
        }

        //Set up our buttons.
        if (_items != null)
        {
            foreach (ConfirmationBoxItem item in _items)
            {
                if (item == null)
                {
                    continue;
                }

                item.buttonSprite = new StretchBGSprite();
                item.buttonSprite.spriteName = _buttonSpriteName;
                item.buttonSprite.ShowBGSprite(_spriteManager, gameObject, _UILayer, (int)DRAW_ORDER.OVERLAY_BUTTONS, item.buttonRect);
            }
        }

        //Let OnGUI know that we're showing so it'll do some drawing.
        _isShowing = true;
    }

    //This is to show up the whole confirmation box.   When use this Show, call exist to remove the confirmation menu whenever needed.
    //display text, with two button - okay and Cancel
    public void Show(OPTION_FLAGS flags, string titleString, string textString, ConfirmationCallback onOK, ConfirmationCallback onCancel = null)
    {
        Show(flags, titleString, textString, onOK, onCancel, "CONFIRMATION.OK", "CONFIRMATION.CANCEL");
    }

    //Shows up the confirmation box with teh same callback function, but you want customize the text for okay button and cancel button.
    public void Show(OPTION_FLAGS flags, string titleString, string textString, ConfirmationCallback onOK, ConfirmationCallback onCancel, string okString, string cancelString)
    {
        // BIG picks the larger rect; the rect passed in is then ignored since Show copies it into
        // _curScreenRect anyway.
        if ((flags & OPTION_FLAGS.BIG) == OPTION_FLAGS.BIG)
        {
            _curScreenRect = _screenRectBig;
        }
        else
        {
            _curScreenRect = _screenRect;
        }
        Show(flags, titleString, textString, new string[] {okString, cancelString}, new ConfirmationCallback[] {onOK, onCancel}, _curScreenRect);
    }

    //Loads rects from prefab.
    private void Awake()
    {
        // The rects prefab is per platform and parented under this box so it shares its lifetime.
        _rects = ((GameObject)Instantiate(Platform.GetInstance().LoadResource("User Interface/ConfirmationBoxRects"))).GetComponent(typeof(ConfirmationBoxRects)) as ConfirmationBoxRects;
        _rects.gameObject.transform.parent = gameObject.transform;
    }

    //Have to register our input object here, or our state will get wiped
    //when a new scene loads.
    private void Start()
    {
        // Start registers with the input manager only when a map mode manager exists; otherwise
        // the box never receives input.
        _isShowing = false;

        if (MapModeManager.GetInstance() != null)
        {
            _inputManager = (MapModeManager.GetInstance().mapInputProxy)._inputManager;
            _inputManager.RegisterInputObject(this);
        }
    }

    //Makes sure we're registered while we're active to prevent data races in
    //the input manager.
    private void OnEnable()
    {
        if (_inputManager != null)
        {
            _inputManager.RegisterInputObject(this);
        }
    }

    //Makes sure we're un-registered while we're inactive to prevent data races in 
    //the input manager.
    private void OnDisable()
    {
        if (_inputManager != null)
        {
            _inputManager.UnregisterInputObject(this);
        }
    }

    private void OnGUI()
    {
        //If we're showing, draw our labels
        if (_isShowing == true)
        {
            GUI.Label(_titleRect, _titleText, FontManager.textStyleNormal);
            GUI.Label(_textRect, _text, FontManager.textStyleNormal);

            //Draw our button's text
            if (_items != null)
            {
                foreach (ConfirmationBoxItem item in _items)
                {
                    if (item == null)
                    {
                        continue;
                    }

                    FontManager.GUIDropShadowLabel(item.buttonRect, item.buttonText, FontManager.buttonStyle, Color.black, Color.white);
                }
            }
        }
    }

    //Private exit command that does all the work of getting rid of the sprites and stuff
    private void Exit()
    {
        AudioMgr.GetInstance().PlayClip("CONFIRMATION_DISMISS");

        // Cleared first so OnGUI and input handlers stop treating the box as open during teardown.
        _isShowing = false;

        //Hide the background sprite
        if (_backgroundSprite != null)
        {
            _spriteManager.RemoveSprite(_backgroundSprite);
            _backgroundSprite = null;
        }
        else if (_background != null)
        {
            Destroy(_background.gameObject);
        }

        //Hide our button background sprites.
        if (_items != null)
        {
            foreach (ConfirmationBoxItem item in _items)
            {
                if (item != null && item.buttonSprite != null)
                {
                    item.buttonSprite.HideBGSprite();
                    item.buttonSprite = null;
                }
            }
        }

        //If we paused the game, unpause it here.
        if ((_options & OPTION_FLAGS.PAUSE_GAME) == OPTION_FLAGS.PAUSE_GAME)
        {
            GameManager.SetPaused(GameManager.PAUSE_FLAGS.CONFIRMATION, false);
        }
    }

    //Function to auto-generate button rects that match the user's regularly specified button sizes.
    private void InitButtonRects()
    {
        float yoff = _curScreenRect.y;
        float ySpacing;

        float xoff = _curScreenRect.x;
        float xSpacing;

        //Calculate padding on top
        ySpacing = yoff + padding.y;
        xSpacing = xoff + padding.x;

        //Now generate the title text rect - uses the same spacing rules as the body text - 
        _titleRect = new Rect(xSpacing, ySpacing, (_curScreenRect.width - (padding.x * 2.0f)), 22f);

        //Adjust the height of our text and set it up directly below the title text.
        ySpacing = ySpacing + (_titleRect.height + padding.y);

        _textRect = new Rect(xSpacing, ySpacing, (_curScreenRect.width - (padding.x * 2.0f)), _curScreenRect.height);

        // Buttons sit at the bottom, one button height plus padding plus 40 pixels above the
        // bottom edge.
        ySpacing = _curScreenRect.yMax - _buttonSize.y - padding.y - 40f;

        //Calculate maximum x spacing for a fixed number of buttons
        float maxButtonWidth = 0;

        if ((_options & OPTION_FLAGS.STACK_BUTTONS_VERTICALLY) == OPTION_FLAGS.STACK_BUTTONS_VERTICALLY)
        {
            maxButtonWidth = (_curScreenRect.width - (padding.x * 2));
        }
        else
        {
            // Horizontal width splits the remaining space evenly among all slots, null
            // placeholders included, with padding between and at both ends. For a 400 wide rect,
            // padding 10 and 2 slots, each button is (400 - 30) / 2 = 185.
            maxButtonWidth = (_curScreenRect.width - (padding.x * (_items.Count + 1))) / _items.Count;
        }

        //Build rects starting with OK button and then the cancel button
        if (_items != null)
        {
            foreach (ConfirmationBoxItem item in _items)
            {
                if (item != null)
                {
                    item.buttonRect = new Rect(xSpacing, ySpacing, maxButtonWidth, _buttonSize.y);
                }

                // The offset advances even for null slots, so a hidden button leaves an empty gap.
                if ((_options & OPTION_FLAGS.STACK_BUTTONS_VERTICALLY) == OPTION_FLAGS.STACK_BUTTONS_VERTICALLY)
                {
                    // Stacked buttons go upward, each one button height above the previous, with
                    // no padding between.
                    ySpacing = ySpacing - _buttonSize.y;
                }
                else
                {
                    xSpacing = xSpacing + (padding.x + maxButtonWidth);
                }
            }
        }
    }
}
