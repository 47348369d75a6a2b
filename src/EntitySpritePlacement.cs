/*
 * Holds per-entity offsets and scales for placing sprite parts; contains no logic.
 */
using UnityEngine;

public class EntitySpritePlacement : MonoBehaviour
{
	public Vector2 pedestalOffset;
	public Vector2 shadowOffset;
	public Vector2 centerBottomOffsetPixel;
	public Vector2 pogPortraitScale = new Vector2( 1.0f, 1.0f );
	public Vector2 pogPortraitOffset = new Vector2( 0.0f, 0.0f );
	public Vector2 highlightOffset = new Vector2( 0.0f, 0.0f );
}
