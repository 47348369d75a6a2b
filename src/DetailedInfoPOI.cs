using UnityEngine;

/// <summary>
/// Detail page for a map point of interest, with a divider sprite that has to track the scrolled
/// text.
/// </summary>
public class DetailedInfoPOI : DetailedInfoBase
{
    private bool _firstGUIUpdate = true;

    public string _textIDUnitType;
    public string _textIDCapturable;
    public string _textIDHealthPoints;
    public string _textIDDefenseRange;
    public string _textIDDamage;
    public string _textIDAttackType;
    public string _textIDMagicalDefense;
    public string _textIDPhysicalDefense;
    public string _textIDNeutral;

    public Rect _textRectUnitType;
    public Rect _textRectCapturable;
    public Rect _textRectHealth;
    public Rect _textRectDefenseRange;
    public Rect _textRectDamage;
    public Rect _textRectAttackType;
    public Rect _textRectMagicalDef;
    public Rect _textRectPhysicalDef;

    private string _textUnitType;
    private string _textCapturable;
    private string _textHealthPoints;
    private string _textDefenseRange;
    private string _textDamage;
    private string _textAttackType;
    private string _textMagicalDefense;
    private string _textPhysicalDefense;

    private string _detailedInfoCache;
    private string _usageInfoCache;
    private Rect _detailedInfoRect;
    private Rect _usageInfoRect;
    private Rect _dividerSpriteRect;
    private Sprite _dividerSprite;
    private float lastScrollPos;

    protected POI _poiRef;

    void OnDisable()
    {
        if (_dividerSprite != null)
        {
            // The divider is a screen-owned sprite, so it must be removed explicitly or it stays
            // visible after the page goes away.
            _screenBase.RemoveSprite(_dividerSprite);
        }
    }

    // DetailedInfoBase overrides

    public override void SetSpecificObjectRef(GameObject objectRef)
    {
        // Leaves _poiRef null when the object has no POI component, and ShowPage would then throw.
        _poiRef = objectRef.GetComponent(typeof(POI)) as POI;
    }

    public override IDetailedInfoReference GetDetailedInfoReference()
    {
        return _poiRef;
    }

    public override void ShowPage()
    {
        // setup go
        string spriteName = _poiRef.portraitSpriteName;
        // Without a dedicated portrait, the map token sprite is used with its own offset and a
        // scale of 2.
        if (spriteName == string.Empty)
        {
            spriteName = _poiRef.normalTokenSpriteName;
            _screenBase.SetPortrait(spriteName, false, _poiRef.ShouldReflectToken(), _poiRef.portraitOffset, 2.0f);
        }
        else
        {
            _screenBase.SetPortrait(spriteName, true, _poiRef.ShouldReflectToken(), Vector2.zero, 1.0f);
        }

        SetupUnitData();

        Platform platform = Platform.GetInstance();
        // Scale from design width to actual width, used so the padding keeps the same proportion.
        float offsetForWidthhChange = Screen.width / platform.screenWidth;

        _scrollAreaRect = platform.RelativeScreenRect(_screenBase._rightPageContentScreenRect);
        // Uses three page heights as a provisional size. OnGUI replaces it once the text height is
        // measured.
        _virtualAreaRect = new Rect(0.0f, 0.0f, _scrollAreaRect.width - 1.0f, _scrollAreaRect.height * 3.0f); // actual height determined after we know the text layout height
        _scrollContentRect = new Rect(_virtualAreaRect);

        if (platform.padScrollViews)
        {
            _scrollContentRect.y += _screenBase._scrollAreaPadding * offsetForWidthhChange;
            _scrollContentRect.height -= 2.0f * _screenBase._scrollAreaPadding * offsetForWidthhChange;
        }

        // Starting at the padded content top means the first frame does not autoscroll.
        _scrollPos = new Vector2(0.0f, _scrollContentRect.y);

        lastScrollPos = _scrollPos.y;
    }

    private void SetupUnitData()
    {
        // Reused across all format calls. Index 1 only matters to the health format.
        string[] dataString = new string[2];

        _textUnitType = StringTable.GetString(_textIDUnitType);

        // capturable
        dataString[0] = StringTable.GetString(_poiRef.poiType == POI.POI_TYPE.FREE_POI ? "DIS.YES" : "DIS.NO");
        _textCapturable = StringTable.GetString(_textIDCapturable, dataString);

        // Unit stats
        Squad squadRef = _poiRef.captureObstacle.GetDefender(_poiRef.owningFaction, _poiRef);
        if (squadRef != null)
        {
            // health
            dataString[0] = squadRef.displayHealth.ToString();
            // Health is always shown out of a fixed 10.
            dataString[1] = (10).ToString();
            _textHealthPoints = StringTable.GetString(_textIDHealthPoints, dataString);

            // defense range
            dataString[0] = squadRef.squadProperties.maxAttackRange.ToString();
            _textDefenseRange = StringTable.GetString(_textIDDefenseRange, dataString);

            // damage type (and check melee/ranged from attack range)
            dataString[0] = StringTable.GetString(squadRef.squadProperties.damageType == Constants.CombatMode.DAMAGE_TYPE.MAGICAL
                ? "DAMAGETYPE.MAGICAL" : "DAMAGETYPE.PHYSICAL");
            _textDamage = StringTable.GetString(_textIDDamage, dataString);

            // attack type - use combatant prefab type
            CombatSquad combatSquadPrefab = squadRef.combatSquadPrefab.GetComponent(typeof(CombatSquad)) as CombatSquad;
            // Only the first placeholder is checked, and whether it is melee decides the label for
            // the whole squad.
            CombatantActor leader = combatSquadPrefab.combatantPlaceholders[0].combatantPrefab.GetComponent(typeof(CombatantActor)) as CombatantActor;
            if (leader is MeleeCombatantActor)
            {
                dataString[0] = StringTable.GetString("COMBATTYPE.MELEE");
            }
            else
            {
                dataString[0] = StringTable.GetString("COMBATTYPE.RANGED");
            }
            _textAttackType = StringTable.GetString(_textIDAttackType, dataString);

            // magical resistance
            dataString[0] = squadRef.magicalDefenseDisplay;
            _textMagicalDefense = StringTable.GetString(_textIDMagicalDefense, dataString);

            // physical resistance
            dataString[0] = squadRef.physicalDefenseDisplay;
            _textPhysicalDefense = StringTable.GetString(_textIDPhysicalDefense, dataString);
        }
        else
        {
            // With no defender, only the damage line is set. The other stat texts keep their
            // previous values, which are null on a fresh page.
            _textDamage = StringTable.GetString(_textIDNeutral);
        }

        _usageInfoCache = StringTable.GetString(_poiRef.nameStringID + ".REWARD");
        _detailedInfoCache = GetDetailedTextInfo();
    }

    void LateUpdate()
    {
        // move the page sprites with the scrolling - this prevents them from being hidden by other
        // views when we want them to scroll in behind other views
        float scrollingOffset = lastScrollPos - _scrollPos.y;
        if (scrollingOffset != 0 && _dividerSprite != null)
        {
            _dividerSpriteRect.y += scrollingOffset;
            _screenBase.UpdateSpritePosition(_dividerSprite, _dividerSpriteRect);
        }

        // Always recorded, so a frame with no divider does not cause a jump later.
        lastScrollPos = _scrollPos.y;
    }

    void OnGUI()
    {
        // hide the ScrollView scroll bars, the we do that down below (by default they show under ScrollViews)
        if (Platform.GetInstance().useTouchScroll)
        {
            GUI.skin.verticalScrollbar.fixedWidth = 0.0f;
            GUI.skin.verticalScrollbar.stretchWidth = false;
            GUI.skin.verticalScrollbar.normal.background = null;
            GUI.skin.verticalScrollbarThumb.normal.background = null;
        }

        Platform platform = Platform.GetInstance();
        GUI.skin = FontManager.platformSkin;

        // need to know the effect of setting the layout width before calculating layout width,
        // so we do it seperately here - may result in 1 frame of incorrect layout
        if (_firstGUIUpdate)
        {
            // get the layout parameters of the detailed info strings (name, unit data, divider, usage info, detailed text)
            GUILayoutOption[] layoutOptions = { GUILayout.Width(_scrollContentRect.width), GUILayout.ExpandWidth(false) };

            // using GUILayoutUtility.GetRect instead of GUIContent.CalcSize so we don't pick up
            // borders and other normal formatting - allows us to more precisely place our own content
            Rect detailedInfoArea = GUILayoutUtility.GetRect(new GUIContent(_detailedInfoCache), _screenBase.textStyle, layoutOptions);
            Rect usageInfoArea = GUILayoutUtility.GetRect(new GUIContent(_usageInfoCache), _screenBase.textStyle, layoutOptions);

            // GetRect only returns real sizes after the Layout event has been handled, so results
            // from other events are ignored.
            if (UnityEngine.Event.current.type == EventType.Layout)
            {
                // after DIS strings and divider graphic, adjust scroll view height to accomodate all displayed text & graphics 
                Rect dividerSpriteRect = _screenBase.dividerSpriteRect;
                float paddingOffset = platform.padScrollViews ? _screenBase._scrollAreaPadding : 0.0f;

                // Content is never shorter than the view, so short text does not trigger the
                // bottom autoscroll.
                _scrollContentRect.height = Mathf.Max(usageInfoArea.height + detailedInfoArea.height + dividerSpriteRect.height, _scrollAreaRect.height);
                _virtualAreaRect.height = _scrollContentRect.height + 2 * paddingOffset;
                _usageInfoRect = new Rect(0, paddingOffset, usageInfoArea.width, usageInfoArea.height);
                _detailedInfoRect = new Rect(0, _usageInfoRect.yMax + dividerSpriteRect.height, detailedInfoArea.width, detailedInfoArea.height);
                _dividerSpriteRect = Platform.GetInstance().RelativeScreenRect(new Rect(_screenBase._rightPageContentScreenRect.x + _screenBase._spellEntryDividerOffset.x,
                                                                                        _screenBase._rightPageContentScreenRect.y,
                                                                                        _screenBase.dividerSpriteRect.width,
                                                                                        _screenBase.dividerSpriteRect.height));

                // clip the divider if it is wider than the divider area
                if (_dividerSpriteRect.width > _screenBase._rightPageContentScreenRect.width)
                {
                    float adjustPosX = _dividerSpriteRect.width - _screenBase._rightPageContentScreenRect.width;
                    _dividerSpriteRect.width = _screenBase._rightPageContentScreenRect.width;
                    // The divider is already anchored left by the offset, so a quarter of the
                    // excess centres the clipped part.
                    _dividerSpriteRect.x += adjustPosX / 4f; // move it 1/4 right so that half the clipped area is left and half is right
                }

                // The divider is placed below the reward text, matching the gap that was left for
                // it before the detailed text.
                _dividerSpriteRect.y += _usageInfoRect.height;

                // image for divider between text lists - divider reused from DetailedInfoScreen
                _dividerSprite = _screenBase.AddSprite(_screenBase._dividerSpriteName, _dividerSpriteRect, DetailedInfoScreen.DRAW_ORDER.PAGE_IMAGE, false, true);
                _firstGUIUpdate = false;
            }
        }

        GUI.Label(platform.RelativeScreenRect(_screenBase._nameScreenRect), StringTable.GetString(_poiRef.nameStringID), _screenBase.headingStyle);

        // Inactive crystals have no defender stats to show.
        if (_poiRef.specificType != Constants.MapMode.POI_TYPE.INACTIVE_CRYSTAL)
        {
            // separate pass, to prevent other layout from pushing these items vertically
            GUI.Label(platform.RelativeScreenRect(_textRectUnitType), _textUnitType, _screenBase.textStyle);
            GUI.Label(platform.RelativeScreenRect(_textRectCapturable), _textCapturable, _screenBase.textStyle);
            GUI.Label(platform.RelativeScreenRect(_textRectHealth), _textHealthPoints, _screenBase.textStyle);
            GUI.Label(platform.RelativeScreenRect(_textRectDefenseRange), _textDefenseRange, _screenBase.textStyle);
            GUI.Label(platform.RelativeScreenRect(_textRectDamage), _textDamage, _screenBase.textStyle);
            GUI.Label(platform.RelativeScreenRect(_textRectAttackType), _textAttackType, _screenBase.textStyle);
            GUI.Label(platform.RelativeScreenRect(_textRectMagicalDef), _textMagicalDefense, _screenBase.textStyle);
            GUI.Label(platform.RelativeScreenRect(_textRectPhysicalDef), _textPhysicalDefense, _screenBase.textStyle);
        }

        Rect scrollViewRect = _scrollAreaRect;
        // The width is widened by the scrollbar space so the hidden bar does not take away text
        // width.
        scrollViewRect.width += GUI.skin.verticalScrollbar.margin.left + GUI.skin.verticalScrollbar.fixedWidth;

        Vector2 scrollPos = GUI.BeginScrollView(scrollViewRect, _scrollPos, _virtualAreaRect, false, false);

        // used to allow direct user-manipulation of scrollbar with non-Touch platform - deprecated in favor of HandleDrag style manipulation
        if (!Platform.GetInstance().useTouchScroll)
        {
            // With touch scroll, the drag handlers own _scrollPos and any value GUI returns is
            // ignored.
            _scrollPos = scrollPos;
        }

        GUI.Label(_usageInfoRect, _usageInfoCache, _screenBase.textStyle);
        GUI.Label(_detailedInfoRect, _detailedInfoCache, _screenBase.textStyle);

        // dividing line is a texture instead of text

        GUI.EndScrollView();
    }
}
