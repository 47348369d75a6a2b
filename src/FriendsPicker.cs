/*
 * Draws a scrollable list of the session's friends with Unity's immediate-mode GUI and, off
 * Android, an email-entry field with an Add button, then turns taps into a choice and vertical
 * drags into scrolling. InitFriendsPicker clears the search text, asks the session to refresh
 * friends, registers with the InputManager and stores the callback. OnGUI redraws on each GUI pass
 * and records every drawn row's Y in friendYPositions, which OnTap reads to find the tapped row. A
 * choice, an Add tap or the back button deactivates the object, and OnDisable then unregisters it
 * from input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendsPicker : MonoBehaviour, IInputObject 
{
	// Note: x-y coordinates are relative to the top-left corner of the screen
	public InputManager _inputManager;
	public Rect backButtonRect;
	public Rect scrollViewRect;
	public Rect searchFieldRect;
	public Rect searchButtonRect;
	public Vector2 buttonSize;
	public Rect nameRect;
	public Rect emailRect;
	public Texture2D itemBackgroundTexture;
	public Texture2D searchFieldTexture;
	public Texture2D searchButtonTexture;
	public float _scrollAreaPadding = 20.0f;
	
	private Vector2 _fileScrollPos = Vector2.zero;
	private string _searchName;	
	private string _searchNamePlaceholder = "Enter new email address";
	private int _pastedFrameCount;

	// These are for the callback
	public delegate void FriendSelectedCallback(string name, string uid);
	private FriendSelectedCallback _callback;

	/// <summary>
	/// Logical Y of each drawn row, taken before RelativeScreenRect conversion and keyed by Friend
	/// reference; OnGUI writes it and OnTap reads it, so a friend that has not been drawn yet
	/// cannot be tapped. Entries are never removed.
	/// </summary>
	private Dictionary<Friend, float> friendYPositions = new Dictionary<Friend, float>();

	private bool _bDragging;
	private Vector2 _lastDragPos;	
	
	protected int _priority = 2000;	//make sure it's above most of the other things
	
	#region IInputObject

	int IInputObject.priority
	{
    	get { return _priority; }
    	set { _priority = value; }
  	} 
  
  	#endregion
	
	void OnDisable()
	{
		_inputManager.UnregisterInputObject(this);
	}
	
	/// <summary>
	/// Must run before the first GUI pass, since OnGUI reads _searchName.Length. It is also the
	/// only place the picker registers for input, while OnDisable unregisters it, so each showing
	/// needs a fresh call.
	/// </summary>
	public void InitFriendsPicker(FriendSelectedCallback callback)
	{
		_searchName = string.Empty;
		Platform.GetInstance().jetpadSession.RefreshFriendsList();
		_inputManager.RegisterInputObject(this);
		_callback = callback;
	}

	private void OnGUI()
	{
		List<Friend> friends = Platform.GetInstance().jetpadSession.Friends;
		
		GUI.skin = FontManager.platformSkin;
		
		if (Platform.GetInstance().platform != Platform.PLATFORM.ANDROID)
		{
			Rect searchFieldScreenRect = Platform.GetInstance().RelativeScreenRect(searchFieldRect);
			GUI.DrawTexture(searchFieldScreenRect, searchFieldTexture);
			
			// Read before any control is named in this pass, so it reflects the focus left by the
			// previous GUI event.
			string focusedControlName = GUI.GetNameOfFocusedControl();
			GUI.SetNextControlName("dummyControl");
			// An empty field drawn one pixel past the right screen edge, so it is not visible.
			GUI.TextField (new Rect(Screen.width + 1, 0, 10, 10), string.Empty);
			GUI.SetNextControlName("search");
			
			// While the field is unfocused and empty, the placeholder is drawn and its return
			// value ignored, so it never enters _searchName; because it is still named search,
			// clicking it gives it focus and the next pass draws the editable field.
			if (focusedControlName != "search" && _searchName == string.Empty)
			{
				GUI.TextField(searchFieldScreenRect, _searchNamePlaceholder, FontManager.textFieldStyleDisabled);
			}
			else
			{
				// More than one character may be pasted into the field at once, so this is a fix for that
				int oldNumChars = _searchName.Length;
				_searchName = GUI.TextField(searchFieldScreenRect, _searchName, FontManager.textFieldStyleEnabled);
				
				if (Application.platform == RuntimePlatform.OSXWebPlayer && _searchName.Length - oldNumChars > 1)
				{
					_pastedFrameCount = Time.frameCount;
				}
				
				// Example: on the OSX web player, pasting five characters into an empty field
				// raises the length from 0 to 5 in one edit and records this frame; a trailing v
				// seen in that same frame is then removed and the marker reset.
				if (Time.frameCount == _pastedFrameCount && _searchName.EndsWith("v"))
				{
					// This means that the next frame is when the "v" is going to be rendered into the text box.  This is our one-frame window to get rid of it
					_searchName = _searchName.Substring(0, _searchName.Length - 1);
					_pastedFrameCount = 0;
				}
			}
		
			Rect searchButtonScreenRect = Platform.GetInstance().RelativeScreenRect(searchButtonRect);
			GUI.DrawTexture(searchButtonScreenRect, searchButtonTexture);
			FontManager.GUIDropShadowLabel(searchButtonScreenRect, "Add", FontManager.buttonStyle, Color.black, Color.white);
		}

		// Set up scroll area
		Rect scrollContentRect = new Rect(0.0f, 0.0f, scrollViewRect.width, friends.Count * buttonSize.y);
		scrollContentRect = Platform.GetInstance().RelativeScreenRect(scrollContentRect);

		Rect scrollAreaRect = Platform.GetInstance().RelativeScreenRect(scrollViewRect);
		// Widens the visible area by the scrollbar's margin and width, so the vertical scrollbar
		// sits beside the row width instead of over it.
		scrollAreaRect.width += GUI.skin.verticalScrollbar.margin.left + GUI.skin.verticalScrollbar.fixedWidth;
		
		Rect buttonRect = new Rect(0.0f, 0.0f, scrollViewRect.width, buttonSize.y);
		_fileScrollPos = GUI.BeginScrollView(scrollAreaRect, 
			_fileScrollPos, 
			scrollContentRect);
		
		foreach(Friend friend in friends) 
		{
			string dataName = string.Empty;
			string dataEmail = string.Empty;
			// Null entries are skipped without advancing buttonRect.y, so the rows after them
			// close up with no gap.
			if (friend != null)
			{
				// Background
				Rect r = Platform.GetInstance().RelativeScreenRect(buttonRect);
				GUI.DrawTexture(r, itemBackgroundTexture);
					
				dataEmail = friend.somesortofid;
				if (string.IsNullOrEmpty(friend.FirstName))
					dataName = "(unknown)";
				else
					dataName = string.Format("{0} {1}", friend.FirstName, friend.LastName);
				
				// Display name of friend
				Rect nameLabelScreenRect = new Rect(nameRect.x, nameRect.y+buttonRect.y, nameRect.width, nameRect.height);
				GUI.Label(Platform.GetInstance().RelativeScreenRect(nameLabelScreenRect), dataName, FontManager.headingStyleFE);
				
				// Display email of friend
				if (Platform.GetInstance().platform != Platform.PLATFORM.ANDROID)
				{
					GUIStyle emailStyle = new GUIStyle(FontManager.textStyleFE);
					emailStyle.alignment = TextAnchor.UpperCenter;
					Rect emailLabelScreenRect = new Rect(emailRect.x, emailRect.y+buttonRect.y, emailRect.width, emailRect.height);
					GUI.Label(Platform.GetInstance().RelativeScreenRect(emailLabelScreenRect), dataEmail, emailStyle);			
				}
				
				// Stores the logical Y, not the converted one; OnTap converts it again when
				// hit-testing.
				friendYPositions[friend] = buttonRect.y;
				buttonRect.y += buttonSize.y;
			}
		}
		GUI.EndScrollView();
	}
	
	public bool OnTap( int numTaps, Vector2 pos)
	{
		List<Friend> friends = Platform.GetInstance().jetpadSession.Friends;

		// Adjust touch since our screen is considered to be flipped
		Vector2 screenTouch = new Vector2(pos.x, Screen.height - pos.y);
		
		// Did we press the back button?
		Rect backButtonScreenRect = Platform.GetInstance().RelativeScreenRect(backButtonRect);
		// The back button is checked first and closes the picker even when no callback is set.
		if (backButtonScreenRect.Contains(screenTouch))
		{
			AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
			gameObject.SetActiveRecursively(false);
		}
		// Did we press the search button?
		else if (Platform.GetInstance().platform != Platform.PLATFORM.ANDROID && Platform.GetInstance().RelativeScreenRect(searchButtonRect).Contains(screenTouch))
		{
			// invoke callback for name and email
			if (_callback != null)
			{
				// Sends the typed address as the name with an empty uid; if _callback is null, the
				// tap does nothing and the picker stays open.
				_callback(_searchName,string.Empty);
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
				gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			// See if we pressed on a button in the scrollView
			Rect svr = Platform.GetInstance().RelativeScreenRect(scrollViewRect);
			Vector2 svCoords = screenTouch;
			svCoords.x -= svr.x;
			svCoords.y -= svr.y;
			// Converts the touch to scroll-content coordinates by subtracting the view's top-left
			// corner and adding the scroll offset.
			svCoords.y += _fileScrollPos.y;			
			
			Friend selectedFriend = null;
			
			Rect buttonRect = new Rect(0f, 0f, buttonSize.x, buttonSize.y);
			foreach (Friend friend in friends)
			{
				if (!friendYPositions.ContainsKey(friend))
				{
					continue;
				}
				
				// Get screen rect of this item
				buttonRect.y = friendYPositions[friend];
				Rect buttonScreenRect = Platform.GetInstance().RelativeScreenRect(buttonRect);

				// The hit test uses Y only, with the top edge excluded. For example, with
				// converted rows 100 high, a view top of 200 and a scroll of 50, a touch at y 330
				// maps to 180, which falls in (100, 200], the second row.
				if (svCoords.y > buttonScreenRect.y && svCoords.y <= buttonScreenRect.yMax)			
				{
					selectedFriend = friend;
					break;
				}
			}
			
			// X is checked here instead, by requiring the touch to lie inside the visible scroll
			// view.
			if (selectedFriend != null && _callback != null && svr.Contains(screenTouch))
			{
				// invoke callback for name and email
				_callback(selectedFriend.FullName, selectedFriend.ID);
				AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
				gameObject.SetActiveRecursively(false);
			}
		}
		
		// Returns true for every tap, whether or not anything was hit.
		return true;
	}

	public bool UpdateDrag( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		// Scrolls only while a drag is active and the platform enables pad scroll views;
		// OnDragBegan sets the flag regardless of that setting.
		if (_bDragging && Platform.GetInstance().padScrollViews)
		{
			Vector2 screenTouch = touchPositions[touchIndices[0]];
			screenTouch.y = Screen.height - screenTouch.y;
	
			// Moving the finger up scrolls down: a last y of 300 and a new y of 280 add 20 to the
			// scroll offset.
			float distanceAdjustment = _lastDragPos.y - screenTouch.y;
			_fileScrollPos += new Vector2(0.0f, distanceAdjustment);
			
			_lastDragPos = screenTouch;
		}
		
		return true;
	}
	
	public bool OnDragBegan( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		// Uses the first listed touch, so touchIndices must hold at least one index; the Y flip
		// matches UpdateDrag, so both positions are compared in the same space.
		Vector2 screenTouch = touchPositions[touchIndices[0]];
		screenTouch.y = Screen.height - screenTouch.y;
			
		_bDragging = true;
		_lastDragPos = screenTouch;
		return true;
	}
	
	public bool OnDragEnded( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		_bDragging = false;
		return true;
	}
	
	public bool OnDragCanceled()
	{
		_bDragging = false;
		return true;
	}		
}
