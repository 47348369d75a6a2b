/*
 * Shows a loading text, asks the text's object to check the application, and waits until that text
 * changes. An unauthorized reply quits after three seconds; otherwise a flag set after 1.5 seconds
 * makes Update load the start screen.
 */
using UnityEngine;
using System.Collections;

public class Intro : MonoBehaviour {
	private bool allchecks;
	public GUIText IntelObject;
	
	public void Start () {
		allchecks = false;
		StartCoroutine(InitializeGame());
	}
	
	public IEnumerator InitializeGame(){
		IntelObject.text = "Loading...";
		yield return null;

		IntelObject.SendMessage("CheckApplication");
		while(IntelObject.text == "Loading..."){yield return null;}
			
		if(IntelObject.text != "Authorized Application"){
			yield return new WaitForSeconds(3);
			Application.Quit();
		} else {
			yield return new WaitForSeconds(1.5f);
			allchecks = true;
		}
	}
	
	public void Update () {
		if(allchecks)
			Application.LoadLevel("Start Screen - AppUp");
	}
}
