/*
 * Shows a Buy / Continue screen over a loading camera. Start turns off every other camera, takes
 * its input manager from the map mode manager's input proxy and registers itself. Taps are tested
 * against the same scaled rects that OnGUI uses for the labels. Continue disables the component,
 * which unregisters it, and opens the level select screen. Buy opens an external store page.
 */
using System;

using UnityEngine;

public class Upsale : MonoBehaviour, IInputObject
{
	public InputManager _inputManager;
	public Camera _loadingScreenCamera;

	public Rect _rectContinue;
	public Rect _rectBuy;

	#region IInputObject members
	bool IInputObject.OnTap( int numTaps, Vector2 pos )
	{
		Vector2 i_pos = pos;
		i_pos.y = Screen.height - i_pos.y;

		// retVal is never changed, so every tap, including one on a button, returns false.
		bool retVal = false;
		
		// The two checks are separate ifs, so a point inside both rects triggers both actions.
		if( Platform.GetInstance().RelativeScreenRect( _rectContinue ).Contains( i_pos ) )
		{
			AudioMgr.GetInstance().PlayClip( "BUTTON_PRESS" );
			// Disabling runs OnDisable first, so this screen is no longer registered when the
			// level select screen loads.
			enabled = false;		
			LevelManager.GetInstance().LoadLevelSelectScreen();
		}

		if( Platform.GetInstance().RelativeScreenRect( _rectBuy ).Contains( i_pos ) )
		{
			AudioMgr.GetInstance().PlayClip( "BUTTON_PRESS" );
			Application.OpenURL( "http://store.example/highborn_chapter2_redirect_android.php" );
		}

		return retVal;
	}


	bool IInputObject.OnDragBegan( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{
		return false;
	}

	bool IInputObject.UpdateDrag( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{
		return false;
	}

	bool IInputObject.OnDragEnded( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas )
	{
		return false;
	}

	bool IInputObject.OnDragCanceled()
	{
		return false;
	}
	
	protected int _priority = 10000;
	int IInputObject.priority
	{
		get{ return _priority; }
		set{ _priority = value; }
	}
	#endregion

	void Start()
	{
		DisableAllCameras();
		_loadingScreenCamera.enabled = true;

		// This replaces any InputManager set in the editor, and OnDisable unregisters from the one
		// stored here.
		_inputManager = MapModeManager.GetInstance().mapInputProxy._inputManager;
		_inputManager.enabled = true;
		_inputManager.RegisterInputObject( this );
	}


	void Update()
	{

	}

	void OnGUI()
	{
		// The rects are scaled with RelativeScreenRect here, the same as for hit tests.
		GUI.Label( Platform.GetInstance().RelativeScreenRect( _rectBuy ), "Buy", FontManager.textStyleBoldWhite );
		GUI.Label( Platform.GetInstance().RelativeScreenRect( _rectContinue ), "Continue", FontManager.textStyleBoldWhite );
	}


	void OnEnable()
	{
	}
	

	void OnDisable()
	{
		_inputManager.UnregisterInputObject( this );
	}


	public void DisableAllCameras()
	{
		UnityEngine.Object[] cams = Camera.FindObjectsOfType( typeof( Camera ));
		foreach( Camera cam in cams )
		{
			if( cam != _loadingScreenCamera )
			{
				cam.enabled = false;
			}
		}
	}

	/// <summary>
	/// Reads and writes the same _priority as the explicit IInputObject.priority.
	/// </summary>
	public int priority
	{
		get{ return _priority; }
		set{ _priority = value; }
	}
}
