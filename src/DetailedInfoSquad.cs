/*
 * Builds a squad detail page with a portrait, a block of formatted stat lines, and a scrollable
 * area holding the hero's special abilities followed by a long text block. ShowPage sets the
 * portrait, calls SetupUnitData to format the stat strings and build the sorted ability entries,
 * then lays out entry rects, adds icon and divider sprites and sets the scroll rects. The first
 * OnGUI repaint measures the cached text to size the scroll content and the background rect.
 * LateUpdate moves the sprites by each change in scroll position, a tap on an ability row opens
 * that spell's details, and OnDisable removes the sprites.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class DetailedInfoSquad : DetailedInfoBase
{
	/// <summary>
	/// The text measurement in OnGUI happens once, and this flag stays true until it has been done
	/// during a Repaint event.
	/// </summary>
	private bool _firstGUIUpdate = true;
	
	// Squad reference
	protected Squad _squadRef;
	
	// String Tables
	public string _textIDUnitType;
	public string _textIDHealthPoints;
	public string _textIDMovement;
	public string _textIDAttackRange;
	/// <summary>
	/// Used in place of the attack range format when the squad's maximum damage is zero or less.
	/// </summary>
	public string _textIDHealRange;
	/// <summary>
	/// Format that receives the damage type name as its first token.
	/// </summary>
	public string _textIDDamage;
	public string _textIDAttackType;
	public string _textIDMagicalDefense;
	public string _textIDPhysicalDefense;
	
	// Text positions
	public Rect _textRectUnitType;
	/// <summary>
	/// These rects pass through RelativeScreenRect on every OnGUI call and are drawn only for
	/// squads that are not active crystals.
	/// </summary>
	public Rect _textRectHealth;
	public Rect _textRectMoveRange;
	public Rect _textRectAttackRange;
	public Rect _textRectAttackType;
	public Rect _textRectDamage;
	public Rect _textRectMagicalDef;
	public Rect _textRectPhysicalDef;
	
	// Text
	private string _textUnitType;
	private string _textHealthPoints;
	private string _textMovement;
	private string _textAttackRange;
	private string _textDamage;
	private string _textAttackType;
	private string _textMagicalDefense;
	private string _textPhysicalDefense;
	/// <summary>
	/// Filled once by SetupUnitData; OnGUI measures it on the first repaint and draws it below the
	/// ability rows.
	/// </summary>
	private string _detailedInfoCache ;
	
	// Special Abilities
	protected ArrayList _specialAbilitiesList;
	
	// BG Handling
	private Rect _backgroundTextRect;
	/// <summary>
	/// Scroll position seen in the previous LateUpdate; the difference from the current one moves
	/// the sprites.
	/// </summary>
	private float lastScrollPos;
	
	/// <summary>
	/// Removes each icon and divider sprite that ShowPage added for the ability rows.
	/// </summary>
	private void OnDisable()
	{
		foreach (SpellbookEntry entry in this._specialAbilitiesList)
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
	}
	
	/// <summary>
	/// A null objectRef leaves any earlier squad reference in place.
	/// </summary>
	public override void SetSpecificObjectRef(GameObject objectRef)
	{
		if (objectRef != null)
		{
			this._squadRef = objectRef.GetComponent(typeof(Squad)) as Squad;
		}
	}
	
	public override IDetailedInfoReference GetDetailedInfoReference()
	{
		return this._squadRef;
	}
	
	/// <summary>
	/// Needs a squad reference from SetSpecificObjectRef, because every step below reads it.
	/// </summary>
	public override void ShowPage()
	{
		// Setup the portrait first
		string imageName = _squadRef.squadProperties.squadDISImageSpriteName;
		bool imageWasSet = false;
		// An empty image name skips the atlas lookup and goes straight to the token sprite.
		if (imageName != string.Empty)
		{
			Rect spriteRect = UIPortraitsRects.Rectangle(imageName);
			// Use the portrait image on iPad, or elsewhere only if the portrait atlas has it
			if (Platform.GetInstance().platform == Platform.PLATFORM.IPAD ||
				spriteRect.x != 0 || spriteRect.y != 0 || spriteRect.width != 0 || spriteRect.height != 0)
			{
				_screenBase.SetPortrait(imageName, true, _squadRef.ShouldReflectToken(), _squadRef.portraitOffset, 1f);
				imageWasSet = true;
			}
		}
		
		if (!imageWasSet)
		{
			imageName = _squadRef.normalTokenSpriteName;
			// Fallback portrait built from the token sprite, with no offset and a larger scale
			// than the dedicated image.
			_screenBase.SetPortrait(imageName, false, _squadRef.ShouldReflectToken(), new Vector2(0, 0), 2f);
		}

		SetupUnitData();
		Platform platformRef = Platform.GetInstance();
		// Only the width ratio is used here, and it serves for vertical spacing too; OnGUI
		// recomputes the row heights with the same ratio.
		float scale = (float)Screen.width / platformRef.screenWidth;
		float padding = (platformRef.padScrollViews) ? _screenBase._scrollAreaPadding : 0;
		
		Rect relEntryRect = platformRef.RelativeScreenRect(new Rect(_screenBase._spellEntryTextOffset.x, _screenBase._spellEntryTextOffset.y + padding, 
			_screenBase._spellEntrySize.x, _screenBase._spellEntrySize.y));
		Rect relEntryIconRect = platformRef.RelativeScreenRect(new Rect(_screenBase._rightPageContentScreenRect.x + _screenBase._spellEntryIconOffset.x, 
			_screenBase._rightPageContentScreenRect.y + _screenBase._spellEntryIconOffset.y, 
			_screenBase._spellEntryIconSize.x, _screenBase._spellEntryIconSize.y));
		Rect relEntryDividerRect = platformRef.RelativeScreenRect(new Rect(_screenBase._rightPageContentScreenRect.x + _screenBase._spellEntryDividerOffset.x, 
			_screenBase._rightPageContentScreenRect.y + _screenBase._spellEntryDividerOffset.y, 
			_screenBase.dividerSpriteRect.width, _screenBase.dividerSpriteRect.height));
		
		// A divider wider than the page is clamped to the page width and moved right by a quarter
		// of the excess, e.g. 520 on a 480 page becomes 480 wide and shifts 10 to the right.
		if (relEntryDividerRect.width > _screenBase._rightPageContentScreenRect.width)
		{
			float diff = relEntryDividerRect.width - _screenBase._rightPageContentScreenRect.width;
			relEntryDividerRect.width = _screenBase._rightPageContentScreenRect.width;
			relEntryDividerRect.x += diff / 4;
		}
		
		// Setup the Entry regions
		foreach (SpellbookEntry entry in this._specialAbilitiesList)
		{
			// Each entry stores a copy of the running rects, which then step down one scaled entry
			// height, so row i sits i steps below the first.
			entry.entryTextRect = relEntryRect;
			relEntryRect.y += _screenBase._spellEntrySize.y * scale;
			
			// If this entry has an icon sprite, setup the rect to draw that
			entry.entrySpriteRect = relEntryIconRect;
			relEntryIconRect.y += _screenBase._spellEntrySize.y * scale;
			// Entries without an icon name get no icon sprite; OnDisable and LateUpdate skip null
			// sprites.
			if (entry.iconSpriteName != string.Empty)
			{
				entry.iconSprite = _screenBase.AddSprite(entry.iconSpriteName, entry.entrySpriteRect, DetailedInfoScreen.DRAW_ORDER.PAGE_IMAGE, true, true);
			}
			
			// Divider rects/sprite
			entry.entryDividerSpriteRect = relEntryDividerRect;
			relEntryDividerRect.y += _screenBase._spellEntrySize.y * scale;
			if (relEntryDividerRect.width > _screenBase._rightPageContentScreenRect.width)
			{
				relEntryDividerRect.width = _screenBase._rightPageContentScreenRect.width;
			}
			entry.dividerSprite = _screenBase.AddSprite(_screenBase._dividerSpriteName, entry.entryDividerSpriteRect, DetailedInfoScreen.DRAW_ORDER.PAGE_IMAGE, false, true);
		}
		
		this._scrollAreaRect = Platform.GetInstance().RelativeScreenRect(_screenBase._rightPageContentScreenRect);
		// Provisional height of three views; OnGUI replaces it once the text has been measured.
		this._virtualAreaRect = new Rect(0, 0, _scrollAreaRect.width - 1, _scrollAreaRect.height * 3);
		
		this._scrollContentRect = new Rect(this._virtualAreaRect);
		this._scrollContentRect.y += padding * scale;
		// Padding is removed from both ends of the content rect, scaled by the width ratio.
		this._scrollContentRect.height -= (2 * padding) * scale;

		// Create a rect for the background.  should look better
		this._backgroundTextRect = new Rect(this._scrollContentRect.x, this._scrollContentRect.y + _screenBase._spellEntrySize.y * scale * this._specialAbilitiesList.Count,
			this._scrollContentRect.width, this._scrollContentRect.height - _screenBase._spellEntrySize.y * scale * this._specialAbilitiesList.Count);
		// Starting the scroll at the padded top and syncing lastScrollPos keeps LateUpdate from
		// moving sprites on the first frame.
		this._scrollPos = new Vector2(0, _scrollContentRect.y);
		lastScrollPos = _scrollPos.y;
	}
	
	public override void ProcessTapInput(Vector2 screenPos)
	{
		foreach (SpellbookEntry entry in this._specialAbilitiesList)
		{
			// The first ability row whose y range (y, yMax] contains the tap is opened as a SPELL
			// briefing for that spell's GameObject; taps elsewhere do nothing.
			if (screenPos.y > entry.entryTextRect.y && screenPos.y <= entry.entryTextRect.yMax)
			{
				BriefingInfo briefingInfo = new BriefingInfo();
				briefingInfo.type = BriefingInfo.eInfoType.SPELL;
				// Every entry in this list is built from a Spell, so the cast matches what
				// SetupUnitData stores.
				briefingInfo.objectRef = (entry.referenceObject as Spell).gameObject;
				this._screenBase.SetupDetailedInfo(briefingInfo);
				break;
			}
		}
	}
	
	/// <summary>
	/// One two-slot token array is reused for every format string. Only the slots written before
	/// each call change, so a later format can receive a second token left over from an earlier
	/// one.
	/// </summary>
	private void SetupUnitData()
	{
		// Setup the strings that we will be drawing to screen
		// Get the Unit Type
		string[] tokens = new string[2];
		// Heroes are typed by faction (HIGHBORN or any other), and other units by class
		// (BIOLOGICAL or any other).
		if (this._squadRef.squadProperties.hero)
		{
			if (this._squadRef.faction.faction == Constants.FACTIONS.HIGHBORN)
			{
				tokens[0] = StringTable.GetString("UNITTYPE.HERO.HIGHBORN");
			}
			else
			{
				tokens[0] = StringTable.GetString("UNITTYPE.HERO.DECAY");
			}
		}
		else
		{
			if (this._squadRef.squadProperties.squadClass == Constants.UNIT_CLASSES.BIOLOGICAL)
			{
				tokens[0] = StringTable.GetString("UNITTYPE.BIOLOGICAL");
			}
			else
			{
				tokens[0] = StringTable.GetString("UNITTYPE.MECHANICAL");
			}
		}

		this._textUnitType = StringTable.GetString(this._textIDUnitType, tokens);
		
		// Get the Unit Health
		tokens[0] = this._squadRef.displayHealth.ToString();
		tokens[1] = "10";
		
		this._textHealthPoints = StringTable.GetString(this._textIDHealthPoints, tokens);
		
		// Get the Move Range
		int moveBoost = _squadRef.effectiveMoveRange - _squadRef.squadProperties.movementPoints;
		// The boost is effective range minus base movement. For example, base 4 with effective 6
		// passes "4" and "+2" to DIS.BUFF_DISPLAY, and a negative boost keeps its own minus sign;
		// the combined text goes back into the first token.
		if (moveBoost != 0)
		{
			tokens[0] = _squadRef.squadProperties.movementPoints.ToString();
			tokens[1] = moveBoost.ToString();
			
			if (moveBoost > 0)
			{
				tokens[1] = "+" + tokens[1];
			}
			
			tokens[0] = StringTable.GetString("DIS.BUFF_DISPLAY", tokens);
		}
		else
		{
			tokens[0] = _squadRef.squadProperties.movementPoints.ToString();
		}
		this._textMovement = StringTable.GetString(this._textIDMovement, tokens);
		
		// Get the Attack Range
		if (this._squadRef.squadProperties.minAttackRange > 1)
		{
			// A minimum range above 1 shows as a span such as "2-4"; otherwise only the maximum is
			// shown.
			tokens[0] = this._squadRef.squadProperties.minAttackRange.ToString() + "-" + 
				this._squadRef.squadProperties.maxAttackRange.ToString();
		}
		else
		{
			tokens[0] = this._squadRef.squadProperties.maxAttackRange.ToString();
		}

		if (this._squadRef.squadProperties.maxDamage <= 0)
		{
			this._textAttackRange = StringTable.GetString(this._textIDHealRange, tokens);
		}
		else
		{
			this._textAttackRange = StringTable.GetString(this._textIDAttackRange, tokens);
		}
		
		// Get the Attack Damage
		tokens[0] = StringTable.GetString((this._squadRef.squadProperties.damageType == Constants.CombatMode.DAMAGE_TYPE.MAGICAL) ? 
			"DAMAGETYPE.MAGICAL" : "DAMAGETYPE.PHYSICAL");
			
		this._textDamage = StringTable.GetString(this._textIDDamage, tokens);
		
		// Get the Attack Type
		CombatSquad combatSquad = this._squadRef.combatSquadPrefab.GetComponent(typeof(CombatSquad)) as CombatSquad;
		// The attack type comes from the first combatant placeholder of the squad's combat prefab,
		// so the prefab must carry a CombatSquad with at least one placeholder. A
		// MeleeCombatantActor means melee, and any other actor means ranged.
		CombatantActor combatant = combatSquad.combatantPlaceholders[0].combatantPrefab.GetComponent(typeof(CombatantActor)) as CombatantActor;
		
		if (combatant as MeleeCombatantActor != null)
		{
			tokens[0] = StringTable.GetString("COMBATTYPE.MELEE");
		}
		else
		{
			tokens[0] = StringTable.GetString("COMBATTYPE.RANGED");
		}
		
		this._textAttackType = StringTable.GetString(this._textIDAttackType, tokens);
		
		// Get the Defenses
		tokens[0] = this._squadRef.magicalDefenseDisplay;
		// The defense values are already display strings, so they are passed through without
		// conversion.
		this._textMagicalDefense = StringTable.GetString(this._textIDMagicalDefense, tokens);

		tokens[0] = this._squadRef.physicalDefenseDisplay;
		this._textPhysicalDefense = StringTable.GetString(this._textIDPhysicalDefense, tokens);
		
		// Cached here so that OnGUI neither rebuilds nor remeasures the text every frame.
		this._detailedInfoCache = GetDetailedTextInfo();
		
		// Setup the Special Abilities list
		this._specialAbilitiesList = new ArrayList();
		// Only heroes list abilities, and only their spells flagged as special abilities; these
		// entries get no owner or description.
		if (this._squadRef.squadProperties.hero)
		{
			foreach (Spell spell in this._squadRef.squadSpells)
			{
				if (spell.isSpecialAbility)
				{
					SpellbookEntry entry = new SpellbookEntry(this);
					if (spell as MapSpell != null)
					{
						entry.type = SpellbookEntry.EntryType.MAP_ABILITY;
					}
					else
					{
						entry.type = SpellbookEntry.EntryType.COMBAT_ABILITY;
					}

					entry.entryName = StringTable.GetString(spell.coreName);
					entry.iconSpriteName = spell.spriteNameEnabled;
					entry.referenceObject = spell;
					this._specialAbilitiesList.Add(entry);
				}
			}
		}
		
		this._specialAbilitiesList.Sort();
	}
	/// <summary>
	/// Moves the icon and divider sprites by the scroll change, in the same way as the spellbook
	/// page but without a highlight.
	/// </summary>
	private void LateUpdate()
	{
		float diff = lastScrollPos - _scrollPos.y;
		if (diff != 0)
		{
			foreach (SpellbookEntry entry in this._specialAbilitiesList)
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
		
		if (_firstGUIUpdate)
		{
			// Measures the wrapped height of the cached text at the content width; the result is
			// used only once the event is a Repaint.
			Rect _textCalcRect = GUILayoutUtility.GetRect(new GUIContent(_detailedInfoCache), _screenBase.textStyle, GUILayout.Width(_scrollContentRect.width), GUILayout.ExpandWidth(false));
			if (UnityEngine.Event.current.type == EventType.Repaint)
			{
				// This uses the same scaled entry height that ShowPage used to place the rows.
				float spellEntryHeights = _screenBase._spellEntrySize.y * ((float)Screen.width / platformRef.screenWidth) * this._specialAbilitiesList.Count;
				// Content height is the text height plus the ability rows, but at least the view
				// height. For example, text 500 plus 3 rows of 90 gives 770 against a 400 view, so
				// 770.
				this._scrollContentRect.height = Mathf.Max(_textCalcRect.height + spellEntryHeights, _scrollAreaRect.height);

				// The background gets whatever height is left below the rows, 770 − 270 = 500 in
				// that example.
				this._backgroundTextRect.height = this._scrollContentRect.height - spellEntryHeights;
				// The virtual height uses the same maximum, plus unscaled padding at both ends
				// when the platform pads scroll views.
				this._virtualAreaRect.height = Mathf.Max(_textCalcRect.height + spellEntryHeights, _scrollAreaRect.height);
				if (platformRef.padScrollViews)
				{
					this._virtualAreaRect.height += 2 * _screenBase._scrollAreaPadding;
				}
				this._firstGUIUpdate = false;
			}
		}
		// The squad name is drawn for every squad type, including active crystals.
		GUI.Label(platformRef.RelativeScreenRect(_screenBase._nameScreenRect), StringTable.GetString(this._squadRef.squadProperties.squadNameStringTableKey), _screenBase.headingStyle);
		
		// Hide the normal stats if it's an Active Crystal
		if (this._squadRef.squadProperties.squadType != Constants.UNIT_TYPES.ACTIVE_CRYSTAL)
		{
			GUI.Label(platformRef.RelativeScreenRect(this._textRectUnitType), this._textUnitType, _screenBase.textStyle);
			GUI.Label(platformRef.RelativeScreenRect(this._textRectHealth), this._textHealthPoints, _screenBase.textStyle);
			GUI.Label(platformRef.RelativeScreenRect(this._textRectMoveRange), this._textMovement, _screenBase.textStyle);
			GUI.Label(platformRef.RelativeScreenRect(this._textRectAttackRange), this._textAttackRange, _screenBase.textStyle);
			GUI.Label(platformRef.RelativeScreenRect(this._textRectDamage), this._textDamage, _screenBase.textStyle);
			GUI.Label(platformRef.RelativeScreenRect(this._textRectAttackType), this._textAttackType, _screenBase.textStyle);
			GUI.Label(platformRef.RelativeScreenRect(this._textRectMagicalDef), this._textMagicalDefense, _screenBase.textStyle);
			GUI.Label(platformRef.RelativeScreenRect(this._textRectPhysicalDef), this._textPhysicalDefense, _screenBase.textStyle);
		}
		
		Rect virtualAreaRect = _scrollAreaRect;
		// The outer rect is widened by the scrollbar margin and width so the bar sits beside the
		// content.
		virtualAreaRect.width += GUI.skin.verticalScrollbar.margin.left + GUI.skin.verticalScrollbar.fixedWidth;
		
		Vector2 newScrollPos = GUI.BeginScrollView(virtualAreaRect, this._scrollPos, this._virtualAreaRect, false, false);

		// In touch-scroll mode the position returned by the scroll view is ignored, so _scrollPos
		// must be changed by other code.
		if (!(platformRef.useTouchScroll))
		{
			_scrollPos = newScrollPos;
		}
		// Each ability row draws its grouping string, then the name one text line height below it.
		foreach (SpellbookEntry spellbookEntry in this._specialAbilitiesList)
		{
			Rect lineRect = spellbookEntry.entryTextRect;
			GUI.Label(spellbookEntry.entryTextRect, spellbookEntry.GetGroupingString(), _screenBase.textStyle);
			lineRect.y += _screenBase.textStyle.lineHeight;
			GUI.Label(lineRect, spellbookEntry.entryName, _screenBase.textStyle);
		}

		// Drawn in scroll-content coordinates, directly below the ability rows, at the rect sized
		// on the first repaint.
		GUI.Label(this._backgroundTextRect, this._detailedInfoCache, _screenBase.textStyle);
		GUI.EndScrollView();
	}
}
