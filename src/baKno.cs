/*
 * Persistent MonoBehaviour singleton that calls the native baKno library to connect and check
 * authorization, then writes a readable status message into a GUIText. The first instance to run
 * Awake becomes the shared instance and survives scene loads; later instances leave it unchanged.
 * CheckApplication connects once and then sets a flag so that later calls return early.
 * UpdateStatus rereads the status on each call and rewrites the text.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class baKno : MonoBehaviour
{
    private static baKno _instance;

    /// <summary>
    /// Must be assigned before CheckApplication or UpdateStatus runs, since both write to it.
    /// </summary>
    public GUIText thetext;		
	
	private bool _connected = false;
	
	[DllImport ("baKno")]
	static extern int ConnectToIntelADP(uint l1, uint l2, uint l3, uint l4, string bkid);
	
	[DllImport ("baKno")]
	static extern int GetIntelADPStatus();
	
	[DllImport ("baKno")]
	static extern int BeginIntelEvent();

	[DllImport ("baKno")]
	static extern int EndIntelEvent();

	[DllImport ("baKno")]
	static extern void DisconnectFromIntel();

    public static baKno GetInstance()
    { return _instance; }

    public void Awake()
    {
        if (_instance == null)
        {
            baKno._instance = this;
            UnityEngine.Object.DontDestroyOnLoad(this);
        }
    }
	
    void CheckApplication()
    {		
		if (_connected == true)	
		{
			return ;
		}
		
		Debug.Log("CheckApplication()");
		
        int retVal = ConnectToIntelADP(0x11111111, 0x11111111, 0x11111111, 0x11111111, "11111111-1111-1111-1111-111111111111");
		
        // Both 0 and 5 count as authorized. Any other code first gets the generic message and is
        // then overwritten by a specific one if it matches, so unmatched codes keep the generic
        // text.
        if (retVal != 0 && retVal != 5)
        {
			thetext.text = "General failure initializing the application.";
            
            if (retVal == -1)
            {
            	thetext.text = "Failure communicating with the Application Store.";
            }
            if (retVal == 1)
            {
            	thetext.text = "General failure initializing the application.";
            }
            if (retVal == 2)
            {
            	thetext.text = "Error: The Client Agent is not available.";
            }
            if (retVal == 3)
            {
            	thetext.text = "Error: Incompatible version.";
            }
            if (retVal == 4)
            {
            	thetext.text = "Error: Communication data too big.";
            }
            if (retVal == 6)
            {
            	thetext.text = "Error: Application is not authorized to run.";
            }
            if (retVal == 7)
            {
            	thetext.text = "Error: Authorization token could not be refreshed.";
            }
            if (retVal == 8)
            {
            	thetext.text = "Error: No application begin event.";
            }
            if (retVal == -10)
            {
            	thetext.text = "Error: The baKno ID is invalid.";
            }
			
			Debug.Log(retVal);
        }
        else
        {       			
			thetext.text = "Authorized Application";
        }

		// The flag is set even after a failure, so later calls never retry the connection.
		_connected = true;
    }

    void UpdateStatus()
    {
        int retVal;

        retVal = GetIntelADPStatus();
        // Here only 5 means authorized; 0 counts as a failure, unlike in CheckApplication. Only 6
        // and 7 get specific messages.
        if (retVal != 5)
        {			
			thetext.text = "General failure updating the application status.";
        	if (retVal == 6)
            {
            	thetext.text = "Error: Application is not authorized to run.";
            }
            if (retVal == 7)
            {
            	thetext.text = "Error: Authorization token could not be refreshed.";
            }
        }
        else
        {
			thetext.text = "Authorized Application";
        }
    }

    void DisconnectFromStore()
    {
        DisconnectFromIntel();
    }

    void StartEvent()
    {
    }

    void FinishEvent()
    {
    }
}
