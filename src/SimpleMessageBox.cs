/*
 * Shows a one-button message box. InitUI registers it for input and stores the text and an
 * optional callback. OnGUI draws the text and an "Ok" label. A tap inside the button rect requests
 * a close and then runs the callback. The close happens in LateUpdate, which clears the state and
 * deactivates the object, and OnDisable then unregisters it from input.
 */
using UnityEngine;

public class SimpleMessageBox : MonoBehaviour, IInputObject
{
	public InputManager _inputManager;
	public Rect confirmationButtonRect;
	public Rect confirmationTextRect;

	public delegate void ConfirmationCallback();
	private ConfirmationCallback _callback;

	private bool _waitingToClose;

	private string _displayText;

	private int _priority = 3000;

	#region IInputObject members
	bool IInputObject.OnTap( int numTaps, Vector2 pos )
	{
		Vector2 i_pos = pos;
		i_pos.y = Screen.height - i_pos.y;
		
		if( Platform.GetInstance().RelativeScreenRect( confirmationButtonRect ).Contains( i_pos ) )
		{
			AudioMgr.GetInstance().PlayClip( "BUTTON_PRESS" );

			// The close is asked for before the callback runs and itself waits until LateUpdate, so a
			// callback can still call InitUI, which cancels it.
			_waitingToClose = true;

			if( _callback != null )
			{
				_callback();
			}
		}

		return true;
	}

	int IInputObject.priority
	{
		get{ return _priority; }
		set{ _priority = value; }
	}
	#endregion

	/// <summary>
	/// Resetting _waitingToClose here cancels a close requested earlier in the same frame, so the
	/// box can be reused straight from its own callback.
	/// </summary>
	public void InitUI( string displayText, ConfirmationCallback callback )
	{
		_inputManager.RegisterInputObject(this);

		_displayText = displayText;
		_callback = callback;

		_waitingToClose = false;
	}


	/// <summary>
	/// Uses the same deferred path as the Ok button, and no callback runs.
	/// </summary>
	public void Hide()
	{
		_waitingToClose = true;
	}


	void OnDisable()
	{
		_inputManager.UnregisterInputObject(this);
	}


	void LateUpdate()
	{
		if( _waitingToClose )
		{
			_callback = null;
			_displayText = string.Empty;
			_waitingToClose = false;
			// Deactivating triggers OnDisable, which unregisters the box from input.
			gameObject.SetActiveRecursively( false );
		}
	}


	void OnGUI()
	{	
		GUI.Label( Platform.GetInstance().RelativeScreenRect( confirmationTextRect ), _displayText, FontManager.textStyleNormal );
		FontManager.GUIDropShadowLabel(	Platform.GetInstance().RelativeScreenRect( confirmationButtonRect ), "Ok", FontManager.buttonStyle, Color.black, Color.white );
	}

	public bool UpdateDrag( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{		
		return true;
	}

	public bool OnDragBegan( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{
		return true;
	}

	public bool OnDragEnded( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{
		return true;
	}

	public bool OnDragCanceled()
	{
		return true;
	}

}
