/*
 * Shows a scrolling stats page for a faction. ShowPage lays out one label and one ribbon sprite
 * for each line of the faction's StatsText. OnGUI draws the labels inside a scroll view, and
 * LateUpdate moves the ribbon sprites by each change in scroll offset so they follow their text.
 * ShowPage reads _factionRef, so SetSpecificObjectRef must have set it first.
 */
using UnityEngine;

public class DetailedInfoStats : DetailedInfoBase
{
	public float ribbonX = 480.0f;
	public float lineSpacing = 69.0f;
	public float topPadding = 48.0f;
	
	private Rect _backgroundTextRect = new Rect();
	
	protected Faction _factionRef;
	
	/// <summary>
	/// Pairs one stats line with its ribbon sprite; ribbonPos is kept so LateUpdate can shift the
	/// sprite by scroll deltas.
	/// </summary>
	private class Stat
	{
		public Rect strPos;
		public string str;
		public Rect ribbonPos;
		public Sprite ribbon;
	}
	private Stat[] _stats;
	public Rect textRectLevelName;
	public float ribbonYOffset;
	
	private bool _firstGUIUpdate = true;
	
	void OnGUI()
	{
		if(_firstGUIUpdate)
		{
			GUILayout.Width(_scrollContentRect.width);
			GUILayout.ExpandWidth(false);
		}
		
		GUI.Label(textRectLevelName, StringTable.GetString(LevelManager.GetInstance().currentLevel.stringTableKey), FontManager.subheadingStyle);
		
		// Suppress the scroll bars
		GUI.skin.verticalScrollbar.fixedWidth = 0;
		GUI.skin.verticalScrollbar.stretchWidth = false;
		GUI.skin.verticalScrollbar.normal.background = null;
		GUI.skin.verticalScrollbarThumb.normal.background = null;
		
		//Virtual area to scroll into
		GUI.BeginScrollView(_scrollAreaRect, _scrollPos, _virtualAreaRect, false, false);
		
		// Label rects are in the virtual area's coordinates, so the scroll view offsets them;
		// ribbons are sprites and are not drawn here.
		foreach(Stat stat in _stats)
		{
			FontManager.GUIDropShadowLabel(stat.strPos, stat.str, FontManager.subheadingStyleWhite, Color.black, Color.white);
		}
		
		GUI.EndScrollView();
	}
	
	float lastScrollPos;
	
	public override void SetSpecificObjectRef(GameObject objectRef)
	{
		if (objectRef != null)
		{
			_factionRef = objectRef.GetComponent(typeof(Faction)) as Faction;
		}
	}
	
	void LateUpdate()
	{
		// If the scroll offset moves from 48 to 30, this gives +18, so each ribbon moves 18 pixels
		// down to match the text.
		float deltaScrollPos = lastScrollPos - _scrollPos.y;
		
		if(deltaScrollPos != 0.0f)
		{
			foreach(Stat stat in _stats)
			{
				if(stat.ribbon != null)
				{
					stat.ribbonPos.y += deltaScrollPos;
					_screenBase.UpdateSpritePosition(stat.ribbon, stat.ribbonPos);
				}
			}
		}
		
		lastScrollPos = _scrollPos.y;
	}
	
	public override void ShowPage ()
	{	
		_screenBase._nameElement.text = StringTable.GetString("STATS.TITLE");
		
		_screenBase.SetPortrait("CASTLE_HIGHBORN", true, false, Vector2.zero, 1.0f);
		
		// Setup the scrolling
		_scrollAreaRect = _screenBase._rightPageContentScreenRect;
		
		// The virtual area is three times the visible height, which gives room to scroll through
		// two more page heights.
		_virtualAreaRect = new Rect(0, 0, _scrollAreaRect.width - 1, _scrollAreaRect.height * 3.0f);
		
		_scrollContentRect = new Rect(_virtualAreaRect);
		_scrollContentRect.y += _screenBase._scrollAreaPadding;
		_scrollContentRect.height -= 2.0f * _screenBase._scrollAreaPadding; 
		
		_backgroundTextRect = new Rect(_scrollContentRect.x, _scrollContentRect.y, _scrollContentRect.width, _scrollContentRect.height);		
		
		// lastScrollPos is synced to the starting offset so that LateUpdate does not move the
		// ribbons on the first frame.
		_scrollPos = new Vector2(0,_scrollContentRect.y);
		lastScrollPos = _scrollPos.y;
		
		Rect strPos = _backgroundTextRect;
		strPos.height = 24.0f;
		string[] texts = _factionRef.StatsText;
		_stats = new Stat[texts.Length];
		int i = 0;
		
		Rect ribbonInfo = UIAtlasGenRects.Rectangle("IDS_STATS_RIBBON");
		
		strPos.y += topPadding;
		
		foreach(string text in texts)
		{
			_stats[i] = new Stat();
			_stats[i].str = text;
			_stats[i].strPos = strPos;
			
			Rect ribbonPos = strPos;
			
			ribbonPos.height = ribbonInfo.height;
			ribbonPos.width = ribbonInfo.width;
			ribbonPos.x = ribbonX;
			// The ribbons sit ribbonYOffset above their line and belong to the screen base, not
			// the scroll view, so LateUpdate has to track them by hand.
			ribbonPos.y -= ribbonYOffset;
			
			_stats[i].ribbon = _screenBase.AddSprite(ribbonInfo, ribbonPos, DetailedInfoScreen.DRAW_ORDER.PAGE_IMAGE, true, false);
			_stats[i].ribbonPos = ribbonPos;
			
			// With topPadding 48 and lineSpacing 69, the third line sits 48 + 138 = 186 below the
			// content top.
			strPos.y += lineSpacing;
			++i;
		}
	}
}
