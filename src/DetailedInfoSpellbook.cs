/*
 * Builds a scrollable spellbook page that lists spells and idols and shows the selected entry's
 * name, source line, description and portrait. SetSpecificObjectRef stores the spell or idol the
 * page was opened for. ShowPage then calls SetupSpellData to build and sort the entries, lays out
 * per-entry rects, adds icon and divider sprites, and selects the matching entry or the first one.
 * Taps go through GetEntryForPos into SetSelectedEntry, which rebuilds the texts, moves the
 * highlight sprite and scrolls the entry into view. OnGUI draws the text inside an IMGUI scroll
 * view, LateUpdate shifts the sprites by each change in scroll position, and OnDisable removes the
 * sprites.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class DetailedInfoSpellbook : DetailedInfoBase
{
	// String Tables
	public string _textIDSpellSourceFormat;
	public string _textIDMonolith;
	/// <summary>
	/// Atlas sprite used for the selection highlight; ShowPage reads its atlas rect for the size
	/// and scales both sides by the height ratio.
	/// </summary>
	public string _entryHighlightSpriteName;
	/// <summary>
	/// Offset from the top-left of the right page content rect, given before RelativeScreenRect is
	/// applied.
	/// </summary>
	public Vector2 _entryHighlightOffset;
	
	// Text positions
	public Rect _textRectSpellSource;
	/// <summary>
	/// Passed through RelativeScreenRect on every OnGUI call, like the spell source rect.
	/// </summary>
	public Rect _textRectDescription;
	
	// Text
	private string _textSpellSource;
	private string _textDescription;
	
	// Spells
	public Spell[] _spells;
	/// <summary>
	/// Rebuilt by each ShowPage and sorted by the entries' own comparison; OnDisable, LateUpdate,
	/// OnGUI and GetEntryForPos all walk this list.
	/// </summary>
	private ArrayList _spellbookEntries;
	/// <summary>
	/// OnGUI reads entryName from this, so ShowPage must have selected an entry before the first
	/// GUI pass.
	/// </summary>
	private SpellbookEntry _selectedEntry;
 	/// <summary>
 	/// Created on the first selection and only repositioned after that; OnDisable removes it and
 	/// nulls it so the next selection creates a new one.
 	/// </summary>
 	private Sprite _selectedEntryHighlight;
	
	// BG Handling
	private float lastScrollPos;

	// Some representation of the Spell or IdolInfo this was opened up for.
	//	We normally don't know at Start Time, so save this for when we do
	//	something in content
	protected Spell _spellRef;
	/// <summary>
	/// Set only through the Faction branch of SetSpecificObjectRef; ShowPage consults it only when
	/// no spell reference is held.
	/// </summary>
	protected IdolInfo _idolRef;

	/// <summary>
	/// Removes every icon, divider and highlight sprite that ShowPage or SetSelectedEntry added;
	/// the entry objects stay in the list until the next ShowPage replaces it.
	/// </summary>
	private void OnDisable()
	{
		foreach (SpellbookEntry entry in this._spellbookEntries)
		{
			if (entry.iconSprite != null)
			{
				_screenBase.RemoveSprite(entry.iconSprite);
			}
			
			if (entry.dividerSprite != null)
			{
				_screenBase.RemoveSprite(entry.dividerSprite);
			}
		}
		
		if (_selectedEntryHighlight != null)
		{
			_screenBase.RemoveSprite(_selectedEntryHighlight);
			_selectedEntryHighlight = null;
		}
	}

	/// <summary>
	/// A Spell component takes priority, and a Faction's idol is resolved only when there is no
	/// Spell; a null objectRef clears the spell reference.
	/// </summary>
	public override void SetSpecificObjectRef(GameObject objectRef)
	{
		this._spellRef = (objectRef == null) ? null : objectRef.GetComponent(typeof(Spell)) as Spell;
		if (null == this._spellRef)
		{
			Faction faction = (objectRef == null) ? null : objectRef.GetComponent(typeof(Faction)) as Faction;
			if (faction != null)
			{
				this._idolRef = SpellDictionary.GetIdolInfoForType(faction.idol);
			}
		}
	}
	
	/// <summary>
	/// Only the spell reference is returned, so a page opened for an idol returns null here.
	/// </summary>
	public override IDetailedInfoReference GetDetailedInfoReference()
	{
		return this._spellRef;
	}
	
	/// <summary>
	/// SetupSpellData must run first because the content height and the row layout depend on the
	/// entry count.
	/// </summary>
	public override void ShowPage()
	{
		SetupSpellData();
		Platform platformRef = Platform.GetInstance();
		// Separate scale factors are applied to widths and heights, and the per-entry vertical
		// step below uses yScale. For example, an entry height of 60 with yScale 1.5 places the
		// entries 90 pixels apart.
		float xScale = (float)Screen.width / platformRef.screenWidth;
		float yScale = (float)Screen.height / platformRef.screenHeight;
		// Total list height in screen pixels, e.g. 12 entries of height 50 at yScale 1.25 give
		// 750.
		float scrollViewContentHeight = _screenBase._spellEntrySize.y * _spellbookEntries.Count * yScale;
		float padding = (platformRef.padScrollViews) ? _screenBase._scrollAreaPadding : 0;
		
		_scrollAreaRect = platformRef.RelativeScreenRect(_screenBase._rightPageContentScreenRect);
		// Provisional height of three scroll areas; it is replaced further down once the real
		// content height is known.
		_virtualAreaRect = new Rect(0, 0, _scrollAreaRect.width - 1, _scrollAreaRect.height * 3);
		_scrollContentRect = new Rect(_virtualAreaRect);
		_scrollContentRect.y += padding * xScale;
		_scrollContentRect.height -= (2 * padding) * xScale;
		// lastScrollPos starts equal to the scroll position, so LateUpdate sees no movement on the
		// first frame.
		_scrollPos = new Vector2(0, _scrollContentRect.y);
		lastScrollPos = _scrollPos.y;
		// Scroll Area Content can be at most the height of the scroll area, but can grow larger to accomodate overflow
		_scrollContentRect.height = Mathf.Max(scrollViewContentHeight, _scrollAreaRect.height);
		// Virtual height is the larger of the content height and the view height, plus unscaled
		// padding at the top and bottom, e.g. max(750, 400) + 2 × 8 = 766.
		_virtualAreaRect.height = Mathf.Max(scrollViewContentHeight, _scrollAreaRect.height);
		_virtualAreaRect.height += (2 * padding);
		
		// The text rect holds only the entry offset because it is drawn inside the scroll view.
		// The icon, divider and highlight rects add the page origin because they are sprites
		// placed in screen coordinates.
		Rect relEntryRect = platformRef.RelativeScreenRect(new Rect(_screenBase._spellEntryTextOffset.x, _screenBase._spellEntryTextOffset.y + padding, 
			_screenBase._spellEntrySize.x, _screenBase._spellEntrySize.y));
		Rect relEntryIconRect = platformRef.RelativeScreenRect(new Rect(_screenBase._rightPageContentScreenRect.x + _screenBase._spellEntryIconOffset.x, 
			_screenBase._rightPageContentScreenRect.y + _screenBase._spellEntryIconOffset.y, _screenBase._spellEntryIconSize.x, _screenBase._spellEntryIconSize.y));
		Rect relEntryDividerRect = platformRef.RelativeScreenRect(new Rect(_screenBase._rightPageContentScreenRect.x + _screenBase._spellEntryDividerOffset.x, 
			_screenBase._rightPageContentScreenRect.y + _screenBase._spellEntryDividerOffset.y, _screenBase.dividerSpriteRect.width, _screenBase.dividerSpriteRect.height));
		
		Rect entryHighlightRect = UIAtlasGenRects.Rectangle(_entryHighlightSpriteName);
		entryHighlightRect.width *= yScale;
		entryHighlightRect.height *= yScale;
		Rect relEntryHighlightRect = platformRef.RelativeScreenRect(new Rect(_screenBase._rightPageContentScreenRect.x + _entryHighlightOffset.x, 
			_screenBase._rightPageContentScreenRect.y + _entryHighlightOffset.y, 
			entryHighlightRect.width, entryHighlightRect.height));

		// A divider wider than the page is clamped to the page width and moved right by a quarter
		// of the excess, e.g. 500 on a 460 page becomes 460 wide and shifts 10 to the right.
		if (relEntryDividerRect.width > _screenBase._rightPageContentScreenRect.width)
		{
			float diff = relEntryDividerRect.width - _screenBase._rightPageContentScreenRect.width;
			relEntryDividerRect.width = _screenBase._rightPageContentScreenRect.width;
			relEntryDividerRect.x += diff / 4;
		}
		
		// Icon and text rects are scaled by the height ratio on both axes after RelativeScreenRect
		// has been applied.
		relEntryIconRect.width *= yScale;
		relEntryIconRect.height *= yScale;
		relEntryRect.height *= yScale;
		relEntryRect.width *= yScale;
		
		// Start out by making the first entry at the Top, then drawing this iteration it will
		//  display at the correct position (at the top of the screen)
		relEntryDividerRect.y -= _screenBase._spellEntrySize.y;
		
		// Setup the Entry regions
		foreach (SpellbookEntry entry in this._spellbookEntries)
		{
			// Rect is a struct, so each entry keeps a copy of the running rect, and the running
			// rect then steps down one scaled entry height. Entry i therefore sits at the base
			// position plus i steps.
			entry.entryTextRect = relEntryRect;
			relEntryRect.y += _screenBase._spellEntrySize.y * yScale;
			entry.entryHighlightScreenRect = relEntryHighlightRect;
			relEntryHighlightRect.y += _screenBase._spellEntrySize.y * yScale;
			
			// If this entry has an icon sprite, setup the rect to draw that
			entry.entrySpriteRect = relEntryIconRect;
			relEntryIconRect.y += _screenBase._spellEntrySize.y * yScale;
			// Entries without an icon name still get a rect but no sprite; OnDisable and
			// LateUpdate skip null sprites.
			if (entry.iconSpriteName != string.Empty)
			{
				entry.iconSprite = _screenBase.AddSprite(entry.iconSpriteName, entry.entrySpriteRect, DetailedInfoScreen.DRAW_ORDER.PAGE_IMAGE, true, true);
			}
			
			// Divider rects/sprite
			entry.entryDividerSpriteRect = relEntryDividerRect;
			relEntryDividerRect.y += _screenBase._spellEntrySize.y * yScale;
			if (relEntryDividerRect.width > _screenBase._rightPageContentScreenRect.width)
			{
				relEntryDividerRect.width = _screenBase._rightPageContentScreenRect.width;
			}
			// Every entry gets its own divider sprite, whether or not it has an icon.
			entry.dividerSprite = _screenBase.AddSprite(_screenBase._dividerSpriteName, entry.entryDividerSpriteRect, DetailedInfoScreen.DRAW_ORDER.PAGE_IMAGE, false, true);
			
		}
		
		// Defaults to the first sorted entry, so the list must contain at least one entry here.
		SpellbookEntry selectedEntry = this._spellbookEntries[0] as SpellbookEntry;
		// A spell reference is matched by ID and an idol reference by idolType; without a match
		// the first entry stays selected.
		if (this._spellRef != null)
		{
			foreach (SpellbookEntry entry in this._spellbookEntries)
			{
				Spell spell = entry.referenceObject as Spell;
				// Uses Unity's object-to-bool test, which is false both for null and for a
				// destroyed object.
				if ((spell) && (this._spellRef.ID == spell.ID))
				{
					selectedEntry = entry;
					break;
				}
			}
		}
		else if (this._idolRef != null)
		{
			foreach (SpellbookEntry entry in this._spellbookEntries)
			{
				IdolInfo idol = entry.referenceObject as IdolInfo;
				if (idol != null && idol.idolType == this._idolRef.idolType)
				{
					selectedEntry = entry;
					break;
				}
			}
		}
		
		SetSelectedEntry(selectedEntry);
	}
	
	public override void ProcessTapInput(Vector2 screenPos)
	{
		// The sound plays on every tap, including taps that hit no row.
		AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
		
		SpellbookEntry entry = GetEntryForPos(screenPos);
		if (entry != null)
		{
			SetSelectedEntry(entry);
		}
	}

	/// <summary>
	/// Builds a fresh list. A spell is listed only if one of its atlas IDs equals the current
	/// map-mode sprite atlas version, and every idol in SpellDictionary is always added.
	/// </summary>
	private void SetupSpellData()
	{
		this._spellbookEntries = new ArrayList();
		
		// Create spell entries for map and combat abilities
		foreach (Spell spell in this._spells)
		{
			bool addToList = false;
			foreach (int atlasID in spell.spriteAtlasesContainingThisSprite)
			{
				if (atlasID == MapModeManager.GetInstance().spriteAtlasVersion)
				{
					addToList = true;
					break;
				}
			}
			
			if (!addToList)
			{
				continue;
			}
			
			SpellbookEntry entry = new SpellbookEntry(this);
			// Special abilities are split into map or combat abilities by MapSpell type and keep
			// their owner squad; POICombatSupport spells come next; everything else is a monolith
			// spell.
			if (spell.isSpecialAbility == true)
			{
				if (spell as MapSpell != null)
				{
					entry.type = SpellbookEntry.EntryType.MAP_ABILITY;
				}
				else
				{
					entry.type = SpellbookEntry.EntryType.COMBAT_ABILITY;
				}
				entry.spellOwner = spell.ownerSquad;
			}
			else if (spell as POICombatSupport != null)
			{
				entry.type = SpellbookEntry.EntryType.COMBAT_SUPPORT;
				entry.spellOwner = null;
			}
			else
			{
				entry.type = SpellbookEntry.EntryType.MONOLITH_SPELL;
				entry.spellOwner = null;
			}
			
			entry.entryName = StringTable.GetString(spell.coreName);
			// The same enabled sprite name serves as both the list icon and the portrait.
			entry.iconSpriteName = spell.spriteNameEnabled;
			entry.portraitSpriteName = spell.spriteNameEnabled;
			entry.descriptionStringID = spell.descriptionStringID;
			
			entry.referenceObject = spell;
			this._spellbookEntries.Add(entry);
		}

		// Add Idol spells
		foreach (IdolInfo idol in SpellDictionary.idols)
		{
			SpellbookEntry entry = new SpellbookEntry(this);
			entry.type = SpellbookEntry.EntryType.IDOL;
			entry.spellOwner = null;
			
			entry.entryName = StringTable.GetString(idol.idolNameStringID);
			entry.iconSpriteName = idol.idolSpriteName;
			entry.portraitSpriteName = idol.idolSpriteName;
			entry.descriptionStringID = idol.idolDescriptionStringID;
			
			entry.referenceObject = idol;
			this._spellbookEntries.Add(entry);
		}
		
		this._spellbookEntries.Sort();
	}
	
	/// <summary>
	/// Source text, description, highlight, scroll position and portrait are all refreshed from the
	/// new entry, in that order.
	/// </summary>
	private void SetSelectedEntry(SpellbookEntry entry)
	{
		this._selectedEntry = entry;
		// Only the two ability types set an owner name here; that name becomes the first token of
		// the format below.
		switch (entry.type)
		{
		    case SpellbookEntry.EntryType.MAP_ABILITY:
				this._textSpellSource = (entry.spellOwner == null) ? "FIXME" : StringTable.GetString(entry.spellOwner.squadProperties.squadNameStringTableKey);
				break;
			case SpellbookEntry.EntryType.COMBAT_ABILITY:
				this._textSpellSource = (entry.spellOwner == null) ? "FIXME" : StringTable.GetString(entry.spellOwner.squadProperties.squadNameStringTableKey);
				break;
		}
		
		if (entry.type == SpellbookEntry.EntryType.MAP_ABILITY || entry.type == SpellbookEntry.EntryType.COMBAT_ABILITY)
		{
			// Tokens are the owner squad name followed by the entry's grouping string; every other
			// entry type shows the grouping string alone.
			string[] tokens = new String[] {this._textSpellSource, entry.GetGroupingString()};
			this._textSpellSource = StringTable.GetString(this._textIDSpellSourceFormat, tokens);
		}
		else
		{
			this._textSpellSource = entry.GetGroupingString();
		}
		
		this._textDescription = StringTable.GetString(entry.descriptionStringID);
		
		// The first selection adds the highlight sprite, and later selections only move it.
		if (_selectedEntryHighlight == null)
		{
			_selectedEntryHighlight = _screenBase.AddSprite(_entryHighlightSpriteName, _selectedEntry.entryHighlightScreenRect, DetailedInfoScreen.DRAW_ORDER.HIGHLIGHT, true, true);
		}
		else
		{
			_screenBase.UpdateSpritePosition(_selectedEntryHighlight, _selectedEntry.entryHighlightScreenRect);
		}
		
		// Scroll into view
		if (this._scrollPos.y > _selectedEntry.entryTextRect.y ||
			this._scrollPos.y + _scrollAreaRect.height < _selectedEntry.entryTextRect.yMax)
		{
			// Scrolls so the entry sits near the top of the view, capped at content bottom minus
			// view height. For example, entry y 900 with text offset 20 gives 875, but with yMax
			// 1000 and view 400 the cap of 600 wins.
			this._scrollPos.y = Mathf.Min(_selectedEntry.entryTextRect.y - _screenBase._spellEntryTextOffset.y - 5, _scrollContentRect.yMax - _scrollAreaRect.height);
		}
		
		_screenBase.SetPortrait(entry.portraitSpriteName, false, false, Vector2.zero, 1.5f);
	}
	
	/// <summary>
	/// Tests only the y range (y, yMax] of each text rect, with no x test; the first row that
	/// matches wins, and null means nothing was hit.
	/// </summary>
	private SpellbookEntry GetEntryForPos(Vector2 pos)
	{
		SpellbookEntry ret = null;
		
		foreach (SpellbookEntry entry in this._spellbookEntries)
		{
			if (pos.y > entry.entryTextRect.y && pos.y <= entry.entryTextRect.yMax)
			{
				ret = entry;
				break;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// diff is the old scroll position minus the new one, so scrolling down by 30 gives -30 and
	/// moves every sprite up 30. Each entry's highlight rect is shifted so that a later selection
	/// lands at the current position.
	/// </summary>
	private void LateUpdate()
	{
		float diff = lastScrollPos - _scrollPos.y;
		if (diff != 0)
		{
			foreach (SpellbookEntry entry in this._spellbookEntries)
			{
				if (entry.iconSprite != null)
				{
					entry.entrySpriteRect.y += diff;
					_screenBase.UpdateSpritePosition(entry.iconSprite, entry.entrySpriteRect);
				}
				
				if (entry.dividerSprite != null)
				{
					entry.entryDividerSpriteRect.y += diff;
					_screenBase.UpdateSpritePosition(entry.dividerSprite, entry.entryDividerSpriteRect);
				}
				
				entry.entryHighlightScreenRect.y += diff;
				if (_selectedEntryHighlight != null && _selectedEntry == entry)
				{
					_screenBase.UpdateSpritePosition(_selectedEntryHighlight, entry.entryHighlightScreenRect);
				}
			}
		}
		
		this.lastScrollPos = _scrollPos.y;
	}
	
	void OnGUI()
	{
		// In touch-scroll mode the vertical scrollbar is given zero width and no backgrounds.
		if (Platform.GetInstance().useTouchScroll)
		{
			GUI.skin.verticalScrollbar.fixedWidth = 0;
			GUI.skin.verticalScrollbar.stretchWidth = false;
			GUI.skin.verticalScrollbar.normal.background = null;
			GUI.skin.verticalScrollbarThumb.normal.background = null;
		}

		Platform platformRef = Platform.GetInstance();
		
		// The GUI will keep on resetting the skin, slam it to our setting
		GUI.skin = FontManager.platformSkin;
		
		GUI.Label(platformRef.RelativeScreenRect(_screenBase._nameScreenRect), _selectedEntry.entryName, _screenBase.headingStyle);
		
		GUI.Label(platformRef.RelativeScreenRect(this._textRectSpellSource), this._textSpellSource, _screenBase.textStyle);
		GUI.Label(platformRef.RelativeScreenRect(this._textRectDescription), this._textDescription, _screenBase.textStyle);
		Rect virtualAreaRect = _scrollAreaRect;
		// The outer rect is widened by the scrollbar margin and width so the bar sits beside the
		// content instead of over it.
		virtualAreaRect.width += GUI.skin.verticalScrollbar.margin.left + GUI.skin.verticalScrollbar.fixedWidth;
		
		Vector2 newScrollPos = GUI.BeginScrollView(virtualAreaRect, _scrollPos, _virtualAreaRect, false, false);

		// In touch-scroll mode the position returned by the scroll view is ignored, so _scrollPos
		// must be changed by other code.
		if (!(platformRef.useTouchScroll))
		{
			_scrollPos = newScrollPos;
		}
		// Each row draws two lines, the grouping string and then the name one text line height
		// below it, in scroll-content coordinates.
		foreach (SpellbookEntry spellbookEntry in this._spellbookEntries)
		{
			Rect lineRect = spellbookEntry.entryTextRect;
			GUI.Label(spellbookEntry.entryTextRect, spellbookEntry.GetGroupingString(), _screenBase.textStyle);
			lineRect.y += _screenBase.textStyle.lineHeight;
			GUI.Label(lineRect, spellbookEntry.entryName, _screenBase.textStyle);
		}
		GUI.EndScrollView();
	}
}
