/*
 * Shows a one-off message banner. It slides from startRect to displayRect over transitionTime
 * seconds, stays for displayTime seconds, slides back, then calls the optional callback and
 * destroys its own GameObject. Update advances one timer, restarts it at each state change and
 * sets _currentRect, which OnGUI draws with the message centred vertically.
 */
using UnityEngine;

public class MultiplayerNotification : MonoBehaviour
{
    public delegate void NotificationCompleteCallback();

    private enum State
    {
        SHOWING,
        SHOWN,
        HIDING,
    };

    public Rect startRect;
    public Rect displayRect;

    public Texture2D backgroundTexture;

    private State _displayState;

    /// <summary>
    /// Both values are in seconds, and each phase measures its time from zero.
    /// </summary>
    public float displayTime = 2.0f;
    public float transitionTime = 0.5f;

    private float _timeSinceDisplay;
    private Rect _currentRect;

    private string _message;

    private NotificationCompleteCallback _callback;

    public string message
    {
        get { return _message; }
        set { _message = value; }
    }

    public NotificationCompleteCallback callback
    {
        get { return _callback; }
        set { _callback = value; }
    }

    private void Start()
    {
        _timeSinceDisplay = 0.0f;
        _currentRect = startRect;
        _displayState = State.SHOWING;
    }

    private void Update()
    {
        _timeSinceDisplay += Time.deltaTime;

        switch (_displayState)
        {
            case State.SHOWING:
                _currentRect = startRect;
                // Mathf.Lerp clamps its fraction to 1. With transitionTime 0.5, the banner is
                // halfway at 0.25 s, and width and height stay those of startRect.
                _currentRect.x = Mathf.Lerp(startRect.x, displayRect.x, _timeSinceDisplay / transitionTime);
                _currentRect.y = Mathf.Lerp(startRect.y, displayRect.y, _timeSinceDisplay / transitionTime);
                if (_timeSinceDisplay >= transitionTime)
                {
                    _displayState = State.SHOWN;
                    _timeSinceDisplay = 0.0f;
                }
                break;

            case State.SHOWN:
                _currentRect = displayRect;
                // Once displayTime has passed, the banner moves to HIDING and the timer restarts
                // for the slide back.
                if (_timeSinceDisplay >= displayTime)
                {
                    _displayState = State.HIDING;
                    _timeSinceDisplay = 0.0f;
                }
                break;

            case State.HIDING:
                _currentRect = displayRect;
                _currentRect.x = Mathf.Lerp(displayRect.x, startRect.x, _timeSinceDisplay / transitionTime);
                _currentRect.y = Mathf.Lerp(displayRect.y, startRect.y, _timeSinceDisplay / transitionTime);
                if (_timeSinceDisplay >= transitionTime)
                {
                    // The callback runs before Destroy, so it can still reach this object.
                    if (callback != null) callback();
                    Destroy(this.gameObject);
                }
                break;
        }
    }

    private void OnGUI()
    {
        // Lowering GUI.depth draws the banner in front of other OnGUI content; it is raised again
        // afterwards so later drawing is not affected.
        GUI.depth -= 10;

        GUI.DrawTexture(_currentRect, backgroundTexture);
        Rect labelRect = _currentRect;
        labelRect.height = FontManager.subheadingStyle.lineHeight;
        // Centres one line of text; for example, a 60-high banner with a 20 line height puts the
        // label 20 below the top.
        labelRect.y += (_currentRect.height - labelRect.height) / 2.0f;
        GUI.Label(labelRect, message, FontManager.subheadingStyle);

        GUI.depth += 10;
    }

}
