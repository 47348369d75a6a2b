using UnityEngine;

public class PauseMenuRects : MonoBehaviour
{
	/// <summary>
	/// Top-left of the pause area plus this offset places the OF icon.
	/// </summary>
	public Vector2 _openFeintOffset = new Vector2 ((float)3.0, (float)38.0); // Top-left plus this is where the OF icon goes
	public float _buttonSpacing = 10.0f; // y-direction spacing between pause buttons
	public float ofScale = 1f;
	public float ofxscale = -1f;
	public float ofyscale = -1f;

	public Rect _pauseButtonScreenRect;
	public Rect _screenRect;
	public Vector2 _buttonSize;
}
