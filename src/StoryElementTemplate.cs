/*
 * Data-only component on each template prefab. It holds the sprite names, typing settings and
 * card, title, text and cut-out rects that StoryElement forwards.
 */
using UnityEngine;

public class StoryElementTemplate : MonoBehaviour {
	/// <summary>
	/// StoryElement loads a prefab named after the member's ToString() text.
	/// </summary>
	public enum STORY_TEMPLATES {
		ANNOUNCEMENT,
		DIALOGUE,
		INFORMATION,
		INFORMATION_LONG,
		NOTIFICATION,
		SUPPORT
	};
	
	public string _textBackgroundSpriteName;
	public string _headingBackgroundSpriteName;
	public string _portraitBackgroundSpriteName;
	
	public string _normalFrameSpriteName;
	public string _heroFrameSpriteName;
	
	public Vector2 _frameOffset;
	public Vector2 _titlePadding = new Vector2(0,0);
	
	public bool _showTyping;
	public float _typingSpeed;
	
	public bool _showContinueIndicator;
	
	public Vector2 _cardSize;
	public Vector2 _screenOffset;
	
	public Rect _cutOutPosition;
	public Rect _titlePosition;
	public Rect _textPosition;
	public Rect _continuePosition;
	
}
