/*
 * Event codes start at 1024 and count up by one; the game-picker method's body is empty.
 */
using UnityEngine;

public class HighbornMultiplayer
{	
	public enum HighbornEvents
	{
		HighbornEventsBase			= 1024,
		HighbornEventsGameWasSelected	= (HighbornEventsBase+1),
		HighbornEventsGameWasForfeited  = (HighbornEventsBase+2),
	};

	public static void ShowHighbornMultiplayerGamePicker(int stateVersion)
	{
	}
}
