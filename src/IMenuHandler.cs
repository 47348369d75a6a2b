/*
 * Contract for receiving a menu's chosen action as an integer ID.
 */
using UnityEngine;

public interface IMenuHandler
{
	void OnMenuAction(int actionID);
}
