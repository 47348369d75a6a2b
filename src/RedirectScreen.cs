using UnityEngine;
 
/// <summary>
/// Shows the native loading screen, then loads the start scene for the current platform.
/// </summary>
public class RedirectScreen : MonoBehaviour 
{
	void Start () 
	{
		// make sure platform is instantiated, so we know what icon to show.
		NativeUtilities.ShowLoadingScreen();
		Invoke("MoveOn",0.25f);
		Platform platI = Platform.GetInstance();
	}
	
	void MoveOn()
	{
		// Platforms not listed fall back to the iPhone scene.
		string suffix = " - iPhone";
		switch( Constants.platform )
		{
			case Platform.PLATFORM.IPAD:
			{
				suffix = " - iPad";
				break;
			}		
			case Platform.PLATFORM.APPUP:
			{
				suffix = " - AppUp";
				break;
			}		
		}

		Application.LoadLevel("Start Screen" + suffix);
	}

	public class BaknoThinger : MonoBehaviour
	{
		public void DoStuff()
		{
		}
	}
	
}
