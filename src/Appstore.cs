/*
 * Uses a GUIText as a reply channel: it sends commands to the text's object, waits for a status
 * string, and quits four seconds after any unauthorized reply. Quitting also sends finish and
 * disconnect messages.
 */
using UnityEngine;
using System.Collections;

public class Appstore : MonoBehaviour {
	
	public GUIText IntelObject;
	public static bool showerror = false;
	
	public void Start () {
		IntelObject.text = "";
		showerror = false;
		if(Application.loadedLevelName == "SceneX")
			StartCoroutine(CheckStatus());
	}
	
	
	public IEnumerator CheckStatus(){
		IntelObject.text = "";
		IntelObject.SendMessage("UpdateStatus");
		// Empty text means no reply yet, so this polls once per frame.
		while(IntelObject.text == ""){yield return null;}
		if(IntelObject.text != "Authorized Application"){
			showerror = true;
			yield return new WaitForSeconds(4);
			Application.Quit();
		} else
			IntelObject.text = "";
	}
	
	public IEnumerator OnApplicationQuit(){
		if(Application.loadedLevelName == "Game")
			IntelObject.SendMessage("FinishEvent");
		IntelObject.SendMessage("DisconnectFromStore");
		yield return new WaitForSeconds(2);
	}
}
