using UnityEngine;

/// <summary>
/// An on-screen button drawn by one sprite. screenPosition and lowerRight bound it in screen pixels
/// with y measured from the top; standardLowerLeftUV and standardLowerLeftUVDimensions keep the
/// sprite's normal UVs so they can be put back after a change of look.
/// </summary>
public class SpriteButton : MonoBehaviour
{
	public Sprite sprite;

	public Vector2 screenPosition;
	public Vector2 lowerRight;

	public Vector2 standardLowerLeftUV;
	public Vector2 standardLowerLeftUVDimensions;
}
