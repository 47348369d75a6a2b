/*
 * Contract for objects that show a detailed info page and take taps on it.
 */
using UnityEngine;

public interface IDetailedInfo
{
	GameObject objectRef { get; set; }

	IDetailedInfoReference GetDetailedInfoReference();
    void ShowPage();
	void ProcessTapInput(Vector2 screenPos);
}
