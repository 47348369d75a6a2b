/*
 * BriefingInfo holds the data for one unit or place and builds up to three extra display lines
 * from localized string templates, caching each line once it is built. InfoBriefingBox draws the
 * heading and those lines as drop-shadowed labels, but only while the map-mode manager and its
 * camera are both enabled. Setting info marks the box dirty. The next Repaint event measures every
 * line, shrinks the box to the widest one and rewrites the four stacked rects through screenPos.
 * The row heights come from font line heights read in Start, so screenPos set before Start runs
 * gets zero-height rows.
 */
using UnityEngine;

[System.Serializable]
public class BriefingInfo {
	public enum eInfoType {
		HERO, 
		MONSTER, 
		POI, 
		COMBAT,
		SPELL,
		STATS
	}
	
	public enum eFactionType {
		LOCAL,
		ENEMY,
		NEUTRAL
	}
	
	public eInfoType type;
	
	public eFactionType factionType;
	
	// Line 1
	public string heading;
	
	// Line 2
	public int health;
	public bool hasHealth = true;
	
	// Line 3
	public int movement;
	
	public enum eBuffType {
		NONE,
		GOOD,
		BAD,
	}
	public eBuffType movementBuffType;
	
	public bool hasDefense = true;
	public int minRange;
	public int range;
	
	public int supportRange;
	
	public eBuffType rangeBuffType;
	
	public bool hasSupport;
	public string warningString = string.Empty;
	public string customString = string.Empty;
	
	public GameObject objectRef;
	
	private string _line2 = string.Empty;
	private string _line3 = string.Empty;
	private string _line4 = string.Empty;
	
	/// <summary>
	/// Built once from the UI.HEALTH template with the current health, so later changes to health
	/// do not show up. With hasHealth false the line stays empty.
	/// </summary>
	public string GetLine2()
	{
		if (_line2 == string.Empty && hasHealth)
		{
			string[] input = new string[]{health.ToString()};
			_line2 = StringTable.GetString("UI.HEALTH", input);
		}
		return _line2;
	}

	public string GetLine3()
	{
		
		// A POI without defense shows customString directly, and this result is never cached.
		if (type == eInfoType.POI && !hasDefense)
		{
			return customString;
		}else{
			//if _line3 is empty
			if (_line3 == string.Empty)
			{
				string[] input = new string[2];
				//if this is a POI, display defense
				if (type == eInfoType.POI)
				{
					// Example: minRange 2 and range 4 give "2-4"; a minRange of 0 or 1 with range
					// 4 gives just "4".
					if (minRange > 1)
					{
						input[0] = string.Format("{0}-{1}", minRange.ToString(), range.ToString());
					}else{
						input[0] = range.ToString();
					}
					_line3 = StringTable.GetString("UI.DEF_RANGE", input);
				}else if(type != eInfoType.COMBAT){
					input[0] = movement.ToString();
					_line3 = StringTable.GetString("UI.MOVE_RANGE", input);
				}
			}			
			return _line3;
		}
	}
	
	public string GetLine4()
	{
		if (_line4 == string.Empty)
		{
			//if type is combat, display warning string
			if(type == eInfoType.COMBAT){
				// OnGUI draws this warning line in red.
				_line4 = warningString;
			//if type is not POI display attack range
			}else if (type != eInfoType.POI)
			{
				string[] input = new string[1];
				if (minRange > 1)
				{
					input[0] = string.Format("{0}-{1}", minRange.ToString(), range.ToString());
				}else{
					input[0] = range.ToString();
				}
				// The same range text is labelled as attack range or heal range, depending on
				// hasDefense.
				if(hasDefense)
				{
					_line4 = StringTable.GetString("UI.ATK_RANGE", input);
				}else{
					_line4 = StringTable.GetString("UI.HEAL_RANGE", input);
				
				}
				
			}else{
				//if this is a poi display support range
				//if POI has support
				if(hasSupport)	
				{
					string[] input = new string[1]{supportRange.ToString()};
					_line4 = StringTable.GetString("UI.SUPPORT_RANGE", input);
				}
			}
		}
		return _line4;
	}
}

public class InfoBriefingBox : MonoBehaviour {
	/// <summary>
	/// Both heights are read from FontManager in Start, and they size every row rect.
	/// </summary>
	protected float headingHeight;
	protected float lineHeight;

	protected InputManager _inputManager;
	protected BriefingInfo _info;
	protected bool _guiDirty = false;

	/// <summary>
	/// Stacked rows: the heading, then three text lines, each directly below the previous one.
	/// </summary>
	protected Rect _info1Rect;
	protected Rect _info2Rect;
	protected Rect _info3Rect;
	protected Rect _info4Rect;
	
	protected bool _slideLeft = true;
	
	public InputManager inputManager {
		get { return _inputManager; }
		set { _inputManager = value; }
	}
	
	public Rect screenPos {
		get {
			// The whole box spans from the heading rect down through the three line rows.
			Rect rect = _info1Rect;
			rect.height = headingHeight + 3.0f * lineHeight;
			return rect;
		}
		set {
			// Example: a value at y 100 with headingHeight 20 and lineHeight 12 gives rows at y
			// 100, 120, 132 and 144, all sharing the same x and width.
			_info1Rect = _info2Rect = _info3Rect = _info4Rect = value;
			_info1Rect.height = headingHeight;
			_info2Rect.y += headingHeight;
			_info2Rect.height = lineHeight;
			_info3Rect.y += headingHeight + lineHeight;
			_info3Rect.height = lineHeight;
			_info4Rect.y += headingHeight + 2 * lineHeight;
			_info4Rect.height = lineHeight;
		}
	}
	
	public BriefingInfo info {
		set {
			_info = value;
			// Forces the box to be measured again on the next GUI pass.
			_guiDirty = true;
		}
		
		get { return _info; }
	}
	
	public bool slideLeft {
		set { _slideLeft = value; }
		
		get { return _slideLeft; }
	}
	
	public bool guiDirty {
		get { return _guiDirty; }
	}
	
	// Use this for initialization
	void Start () {
		headingHeight = FontManager.headingStyle.lineHeight;
		lineHeight = FontManager.textStyleNormal.lineHeight;
	}
	
	public void InitDetailedInfoScreen()
	{
		// Spawns a detailed screen from the resource prefab and passes it this box's input manager
		// and current info. No reference to the new screen is kept here.
		GameObject detailedInfoPrefab = (GameObject)Platform.GetInstance().LoadResource("User Interface/Detailed Info Screen");
			
		GameObject osGO = Instantiate(detailedInfoPrefab) as GameObject;
		DetailedInfoScreen os = osGO.GetComponent(typeof(DetailedInfoScreen)) as DetailedInfoScreen;
		
		os.inputManager = _inputManager;
		
		os.info = _info;
	}
	
	void OnGUI () {
		var mm = MapModeManager.GetInstance();
		if(mm != null && mm.enabled && mm.mapModeCamera.camera.enabled)
		{
			if (_guiDirty ) {
				// The heading is measured with headingStyle and the other lines with
				// subheadingStyle, and the widest result becomes the box width.
				float maxWidth = GUILayoutUtility.GetRect(new GUIContent(_info.heading), FontManager.headingStyle).width;
				maxWidth = Mathf.Max(maxWidth, GUILayoutUtility.GetRect(new GUIContent(_info.GetLine2()), FontManager.subheadingStyle).width);
				maxWidth = Mathf.Max(maxWidth, GUILayoutUtility.GetRect(new GUIContent(_info.GetLine3()), FontManager.subheadingStyle).width);
				maxWidth = Mathf.Max(maxWidth, GUILayoutUtility.GetRect(new GUIContent(_info.GetLine4()), FontManager.subheadingStyle).width);
				
				// The dirty flag is cleared only on a Repaint event, so measuring repeats on each
				// GUI event until one arrives.
				if (UnityEngine.Event.current.type == EventType.Repaint) {
					Rect rect = screenPos;
					if (!_slideLeft) {
						// When not sliding left, the right edge stays fixed. Example: x 500, width
						// 200 and maxWidth 150 give x 550.
						rect.x += rect.width - maxWidth;
					}
					rect.width = maxWidth;
					
					screenPos = rect;
					
					_guiDirty = false;
				}
			}
			FontManager.GUIDropShadowLabel(_info1Rect, _info.heading, 
				FontManager.headingStyle, Color.black, Color.white);
			FontManager.GUIDropShadowLabel(_info2Rect, _info.GetLine2(), 
				FontManager.subheadingStyle, Color.black, Color.white);
			FontManager.GUIDropShadowLabel(_info3Rect, _info.GetLine3(), 
				FontManager.subheadingStyle, Color.black, Color.white);
			FontManager.GUIDropShadowLabel(_info4Rect, _info.GetLine4(), 
				FontManager.subheadingStyle, Color.black,
				_info.type == BriefingInfo.eInfoType.COMBAT ?
				Color.red : Color.white);
				
		}
	}
}
