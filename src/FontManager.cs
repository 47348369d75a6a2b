/*
 * Keeps one shared set of GUI styles for headings, text, buttons and text fields, which any OnGUI
 * code reads through static getters. Awake keeps the first instance, destroys any later one, and
 * builds the styles from fonts picked by screen width. Update compares the screen width with the
 * platform's reference width every frame. When that ratio crosses 0.8, it reloads the fonts and
 * swaps them into the existing style objects. GUIDropShadowLabel draws text twice, changing the
 * colour of the style it is given only for the duration of the call.
 */
using UnityEngine;

public class FontManager : MonoBehaviour
{
	public GUISkin _platformSkin;
	
	private Font _headingFont;
	private Font _headingFontJumbo;
	private Font _textFontNormal;
	private Font _textFontBold;
	private Font _textFontFE;
	private Font _headingFontFE;
	
	private GUIStyle	_scrollStyle;
	
	private GUIStyle	_headingStyle;
	private GUIStyle	_headingStyleWhite;
	private GUIStyle	_headingStyleJumbo;
	
	private GUIStyle	_subheadingStyle;
	private GUIStyle	_subheadingStyleWhite;
	
	private GUIStyle	_textStyleNormal;
	private GUIStyle	_textStyleNormalWhite;
	private GUIStyle	_textStyleBold;
	private GUIStyle	_textStyleBoldWhite;
	
	private GUIStyle	_headingStyleFE;
	private GUIStyle	_textStyleFE;
	
	private GUIStyle	_buttonStyle;
	private GUIStyle	_buttonStyleWhite;
	private GUIStyle	_textFieldStyleEnabled;
	private GUIStyle	_textFieldStyleDisabled;
	
	/// <summary>
	/// Records which font set is loaded, so Update reloads only when the scale crosses the
	/// threshold.
	/// </summary>
	private bool		_usingSmallFonts;
	
	/// <summary>
	/// Set by the first Awake; every static getter except scrollStyle reads through it, so those
	/// getters throw a NullReferenceException until a FontManager has woken.
	/// </summary>
	private static FontManager _instance;
	
	public static GUIStyle scrollStyle
	{
		get
		{
			// Built fresh on each read as a copy of the current skin's scrollbar style, so changes
			// made to the result leave the skin untouched.
			GUIStyle result = new GUIStyle(GUI.skin.verticalScrollbar);
			
			// On iPad, we're using scroll overrides (touch based) to control scrolling, so make that scroll handle full size
			// so that the user can't "grab" it to drag it.
			if(Platform.GetInstance().useTouchScroll)
			{
				result.fixedHeight = 0;
				result.fixedWidth = 0;
			}
			
			return result;
		}
	}
	
	public static GUIStyle headingStyle
	{
		get
		{
			// Callers get the shared style object itself, so changing its properties changes it
			// for every other user too.
			return _instance._headingStyle;
		}
	}
	
	public static GUIStyle headingStyleWhite
	{
		get
		{
			return _instance._headingStyleWhite;
		}
	}
	
	public static GUIStyle headingStyleJumbo
	{
		get
		{
			return _instance._headingStyleJumbo;
		}
	}
	
	public static GUIStyle subheadingStyle
	{
		get
		{
			return _instance._subheadingStyle;
		}
	}
	
	public static GUIStyle subheadingStyleWhite
	{
		get
		{
			return _instance._subheadingStyleWhite;
		}
	}
	
	public static GUIStyle textStyleNormal
	{
		get
		{
			return _instance._textStyleNormal;
		}
	}
	
	public static GUIStyle textStyleNormalWhite
	{
		get
		{
			return _instance._textStyleNormalWhite;
		}
	}
	
	public static GUIStyle textStyleBold
	{
		get
		{
			return _instance._textStyleBold;
		}
	}
	
	public static GUIStyle textStyleBoldWhite
	{
		get
		{
			return _instance._textStyleBoldWhite;
		}
	}
	
	public static GUIStyle headingStyleFE
	{
		get
		{
			return _instance._headingStyleFE;
		}
	}
	
	public static GUIStyle textStyleFE
	{
		get
		{
			return _instance._textStyleFE;
		}
	}
	
	public static GUIStyle buttonStyle
	{
		get
		{
			return _instance._buttonStyle;
		}
	}
	
	public static GUIStyle buttonStyleWhite
	{
		get
		{
			return _instance._buttonStyleWhite;
		}
	}
	
	public static GUIStyle textFieldStyleEnabled
	{
		get
		{
			return _instance._textFieldStyleEnabled;
		}
	}
	
	public static GUIStyle textFieldStyleDisabled
	{
		get
		{
			return _instance._textFieldStyleDisabled;
		}
	}
	
	public static GUISkin platformSkin
	{
		get
		{
			return _instance._platformSkin;
		}
	}
	
	public static void GUIDropShadowLabel(Rect position, string text, GUIStyle style, Color shadowColor, Color mainColor)
	{
		// The caller's colour is saved and restored because these styles are shared; without the
		// restore, mainColor would stay on the style after the call.
		Color saveColor = style.normal.textColor;
		
		// Shadow draw
		position.x -= 1;
		position.y += 1;
		style.normal.textColor = shadowColor;
		GUI.Label(position, text, style);
		
		// Normal draw
		position.x += 1;
		position.y -= 1;
		style.normal.textColor = mainColor;
		GUI.Label(position, text, style);
		
		style.normal.textColor = saveColor;
	}
	
	void Awake()
	{
		if(_instance != null)
		{
			Object.Destroy(this);
		}
		else
		{
			_instance = this;
		
			// Startup uses a 0.75 threshold but Update uses 0.8. A ratio of 0.77 therefore starts
			// with large fonts and switches to small ones on the first Update.
			_usingSmallFonts = (Screen.width / Platform.GetInstance().screenWidth < 0.75f) ? true : false;

			if(_usingSmallFonts)
			{
				// The jumbo heading loads the full-size Heading font in both branches; only the
				// other fonts shrink.
				_headingFont		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/HeadingSmall") as Font;
				_headingFontJumbo	= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/Heading") as Font;
				_textFontNormal		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/TextNormalSmall") as Font;
				_textFontBold		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/TextBoldSmall") as Font;
				_textFontFE			= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/TextNormalTiny") as Font;
				_headingFontFE		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/HeadingTiny") as Font;
			}
			else
			{
				_headingFont		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/Heading") as Font;
				_headingFontJumbo	= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/Heading") as Font;
				_textFontNormal		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/TextNormal") as Font;
				_textFontBold		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/TextBold") as Font;
				_textFontFE			= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/TextNormalSmall") as Font;
				_headingFontFE		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/HeadingSmall") as Font;
			}
			
			// Each derived style copies its base after the base is configured, so it inherits the
			// font, alignment and colour and overrides only what differs; these blocks must stay
			// in this order.
			_headingStyle = new GUIStyle();
			_headingStyle.font = _headingFont;
			_headingStyle.alignment = TextAnchor.UpperCenter;
			_headingStyle.normal.textColor = Color.black;
			
			_headingStyleJumbo = new GUIStyle(_headingStyle);
			_headingStyleJumbo.font = _headingFontJumbo;		
			
			_headingStyleWhite = new GUIStyle(_headingStyle);
			_headingStyleWhite.normal.textColor = Color.white;
			
			_textStyleNormal = new GUIStyle();
			_textStyleNormal.font = _textFontNormal;
			_textStyleNormal.alignment = TextAnchor.UpperLeft;
			_textStyleNormal.wordWrap = true;
			_textStyleNormal.normal.textColor = Color.black;
			
			_textStyleNormalWhite = new GUIStyle(_textStyleNormal);
			_textStyleNormalWhite.normal.textColor = Color.white;
			
			_textStyleBold = new GUIStyle();
			_textStyleBold.font = _textFontBold;
			_textStyleBold.alignment = TextAnchor.UpperLeft;
			_textStyleBold.wordWrap = true;
			_textStyleBold.normal.textColor = Color.black;
			
			_textStyleBoldWhite = new GUIStyle(_textStyleBold);
			_textStyleBoldWhite.normal.textColor = Color.white;
			
			// Subheadings are the normal text style centred, so they use the text font, not a
			// heading font, and UpdateFontSizes keeps that pairing.
			_subheadingStyle = new GUIStyle(_textStyleNormal);
			_subheadingStyle.alignment = TextAnchor.UpperCenter;
			
			_subheadingStyleWhite = new GUIStyle(_textStyleNormalWhite);
			_subheadingStyleWhite.alignment = TextAnchor.UpperCenter;
						
			_headingStyleFE = new GUIStyle();
			_headingStyleFE.font = _headingFontFE;
			_headingStyleFE.alignment = TextAnchor.UpperCenter;
			_headingStyleFE.normal.textColor = Color.black;
			
			_textStyleFE = new GUIStyle();
			_textStyleFE.font = _textFontFE;
			_textStyleFE.alignment = TextAnchor.UpperLeft;
			_textStyleFE.wordWrap = true;
			_textStyleFE.normal.textColor = Color.black;
			
			_buttonStyle = new GUIStyle(_textStyleBold);
			_buttonStyle.alignment = TextAnchor.MiddleCenter;
			_buttonStyle.wordWrap = false;
			
			_buttonStyleWhite = new GUIStyle(_buttonStyle);
			_buttonStyleWhite.normal.textColor = Color.white;
			
			// Text fields reuse the button look; the disabled one differs only in its grey text.
			_textFieldStyleEnabled = new GUIStyle(_buttonStyle);
			
			_textFieldStyleDisabled = new GUIStyle(_textFieldStyleEnabled);
			_textFieldStyleDisabled.normal.textColor = Color.gray;			
		}
	}
	
	void Update()
	{
		// change the font size if the screen width has changed enough
		float scale = Screen.width / Platform.GetInstance().screenWidth;
		
		// The _usingSmallFonts check means fonts are reloaded only when the scale crosses 0.8, not
		// every frame.
		if(scale < 0.8f && !_usingSmallFonts)
		{
			UpdateFontSizes(true);
		}
		else if(scale >= 0.8f && _usingSmallFonts)
		{
			UpdateFontSizes(false);
		}
	}
	
	/// <summary>
	/// Fonts are reassigned on the existing style objects instead of new ones being created, so
	/// styles that callers already hold pick up the new size.
	/// </summary>
	void UpdateFontSizes(bool useSmallFonts)
	{
		if(useSmallFonts)
		{
			_headingFont		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/HeadingSmall") as Font;
			_headingFontJumbo	= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/Heading") as Font;
			_textFontNormal		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/TextNormalSmall") as Font;
			_textFontBold		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/TextBoldSmall") as Font;
			_textFontFE			= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/TextNormalTiny") as Font;
			_headingFontFE		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/HeadingTiny") as Font;
		}
		else
		{
			_headingFont		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/Heading") as Font;
			_headingFontJumbo	= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/Heading") as Font;
			_textFontNormal		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/TextNormal") as Font;
			_textFontBold		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/TextBold") as Font;
			_textFontFE			= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/TextNormalSmall") as Font;
			_headingFontFE		= Resources.Load(Platform.GetInstance().qualitySubfolder + "/Fonts/HeadingSmall") as Font;
		}
		
		// update the styles to use the new fonts
		_headingStyle.font = _headingFont;
		_headingStyleWhite.font = _headingFont;
		_headingStyleJumbo.font = _headingFontJumbo;
		
		_subheadingStyle.font = _textFontNormal;
		_subheadingStyleWhite.font = _textFontNormal;
		
		_textStyleNormal.font = _textFontNormal;
		_textStyleNormalWhite.font = _textFontNormal;
		
		_textStyleBold.font = _textFontBold;
		_textStyleBoldWhite.font = _textFontBold;
		
		_buttonStyle.font = _textFontBold;
		_buttonStyleWhite.font = _textFontBold;
		_textFieldStyleEnabled.font = _textFontBold;		
		_textFieldStyleDisabled.font = _textFontBold;
		
		_headingStyleFE.font = _headingFontFE;
		
		_textStyleFE.font = _textFontFE;
		
		// Set only after every style is updated, so the next Update compares against the new font
		// set.
		_usingSmallFonts = useSmallFonts;
	}
}
