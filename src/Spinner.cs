/*
 * Draws a 32-pixel loading spinner centred on the screen, switching through 12 frame textures as
 * the wall-clock milliseconds advance. GetSpinner returns an existing Spinner or builds one and
 * loads its frames.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Spinner : MonoBehaviour
{
	private Rect _spinnerRect;
	private List<Texture2D> _texs = new List<Texture2D>();

	private static bool _gaveWarning = false;
	
	public static Spinner GetSpinner()
	{		
		Spinner spinner = GameObject.FindObjectOfType(typeof(Spinner)) as Spinner;
		if(spinner == null)
		{
			GameObject go = new GameObject("TempSpinner");			
			spinner = go.AddComponent(typeof(Spinner)) as Spinner;
			spinner._spinnerRect = new Rect(Screen.width / 2 - 16, Screen.height/2 - 16, 32, 32);

			// Frames that fail to load are still added, as null, so the list index always matches
			// the frame number.
			for(int i = 0; i < 12; i++)
			{
				string path = Platform.GetInstance().qualitySubfolder + string.Format( "/User Interface/spinner/spinner{0}", i );
				Texture2D tex = (Texture2D)Resources.Load( path );
				if( tex == null )
				{
					Debug.Log( "Spinner.GetSpinner() Couldn't load: " + path );
				}
				spinner._texs.Add( tex );
			}
		}
		
		return spinner;
	}

	public void Update()
	{
	}

	void Start () 
	{
	}
	
	void OnGUI()
	{		
		// Millisecond runs from 0 to 999, and dividing by 83 gives 0 to 12, so 996–999 would give
		// 12 and are clamped to the last frame. For example, 500 ms gives frame 6.
		int rot = DateTime.Now.Millisecond / 83;
		if(rot > 11)
		{
			rot = 11;
		}
		try
		{
			GUI.DrawTexture(_spinnerRect, _texs[rot]);
		}
		catch(System.Exception e)
		{
			// The flag is static, so only the first failure across all spinners is logged.
			if( !_gaveWarning )
			{			
				Debug.Log( string.Format( "Spinner.OnGUI() {0} exception on drawtexture, rot = {1}; message: {2}", e.GetType().Name, rot, e.ToString() ) );
				_gaveWarning = true;
			}
		}
	}
}
