using UnityEngine;

// Bundles the rects and anything else the UI needs for the context of hero select
public class HeroSelectContextUIRects : MonoBehaviour
{
	/// <summary>
	/// Screen rects are filled in from the Inspector; this class only holds them and has no logic.
	/// </summary>
	public Rect _leftPortraitScreenRect;
	public Rect _rightPortraitScreenRect;
	public Vector2 _frameOffset;
	public Vector2 _specialAbilityIconSize;
	public Rect _leftInformationScreenRect;
	public Rect _leftInformationBGScreenRect;
	public Rect _rightInformationScreenRect;
	public Rect _rightInformationBGScreenRect;
	public Rect _leftInfoIconScreenRect;
	public Rect _rightInfoIconScreenRect;
	public Rect _leftIdolScreenRect;
	public Rect _rightIdolScreenRect;
	public Rect _previousUnitButtonScreenRect;
	public Rect _nextUnitButtonScreenRect;
	public Rect _contextButtonScreenPosition;
	public Rect _contextButtonTextPosition;
	public float _bannerEndY = -2.0f;	// Y where the banner ends
	
	// Touch areas
	public Rect _leftInfoIconTouchArea;
	public Rect _rightInfoIconTouchArea;
	public Rect _previousUnitTouchArea;
	public Rect _nextUnitTouchArea;

	// Debuff icons
	public Rect _leftDebuffIconScreenRect;
	public Rect _rightDebuffIconScreenRect;
}
