/*
 * Runs the map-mode selection HUD. It has two portrait slots (left for a local-player entity,
 * right for any other faction), a briefing panel per slot, special-ability buttons with recharge
 * overlays, idol and debuff icons, a context button, and a banner that slides down while another
 * faction plays. Callers set up callbacks, then drive it through SetSelectedEntity and
 * SetContextButtonString. SetInfo fills a slot and its panel; Update waits until the panel has
 * laid itself out, then ResizeInfoBox fits the background and places the ability button. Every
 * frame, Update refreshes overlays, pulse, banner, idols, debuffs and used-turn marks, and OnGUI
 * draws the text. Taps and drags are tested against the HUD rects in a fixed order, and the first
 * match claims them.
 */
using UnityEngine;
 
public class HeroSelectContextUI : MonoBehaviour, IInputObject
{
    /// <summary>
    /// Loaded from a prefab resource in Start. Every screen-rect property below reads through it,
    /// so none of them may be read before Start has run.
    /// </summary>
    private HeroSelectContextUIRects _rects;
 
    public MapModeManager _mapModeManager = null;
    public InputManager _inputManager = null;
    public SpriteManagerProxy _spriteManager = null;      // sprite manager to attach to generated sprites
    /// <summary>
    /// AddSprite puts each generated sprite on the lowest layer index whose bit is set in this
    /// mask.
    /// </summary>
    public LayerMask _UILayer = (LayerMask)0;             // layer to attach generated sprites to

    public GameObject _popupInfoBoxPrefab;                // template to use for generating info panels

    public StretchBGSprite _leftInformationBG;            // background sprite for top left information box. Has FullStretch sprite attached.
    public StretchBGSprite _rightInformationBG;           // background sprite for bottom right information box. Has FullStretch sprite attached.

    // atlas sprite names for each element of the UI
    public string _infoIconSpriteName;
    public string _previousUnitSpriteName;
    public string _nextUnitSpriteName;
    public string _normalFrameSpriteName;
    public string _heroFrameSpriteName;
    public string _portraitBGSpriteName;
    public string _spellDisabledOverlaySpriteName;

    // The context-sensitive button
    public StretchBGSprite _contextButtonDarkBG;          // background for button when the button is disabled
    public StretchBGSprite _contextButtonNormalBG;        // background for button when it's active
    public StretchBGSprite _contextButtonHighlightedBG;   // background for button when the mouse hovers over it
    public enum ContextButtonState
    {
        NORMAL,
        HIGHLIGHTED,
        DARKENED,
        PULSING,
    }
    /// <summary>
    /// Once the first Hide or Unhide call has run, this mirrors _contextHiddenLevels &gt; 0.
    /// SetContextButtonString reads it to decide whether to show a background, and OnGUI and OnTap
    /// read it before drawing or firing the button.
    /// </summary>
    public bool _contextButtonHidden = false;             // initially hidden
    
    // opponent turn banner sprite and text
    public string _opponentBannerSpriteName;
    public string _opponentBannerTextID;
    /// <summary>
    /// Seconds for the banner to slide in or out. UpdateFactionTurnBanner divides the elapsed timer
    /// by it. At 0 the timer check (&gt;= 0) passes on the first frame, so the banner jumps
    /// straight to its end state without dividing.
    /// </summary>
    public float _opponentBannerTransitionTime = 1.0f;

    public string _debuffOverlaySpriteName;

    /// <summary>
    /// Backing storage for the UV properties further down. Each property passes its field by
    /// reference to UIAtlasGenRects.Rectangle along with the matching sprite name.
    /// </summary>
    private Rect _infoIconUVCoords;
    private Rect _nextUnitUVCoords;
    private Rect _previousUnitUVCoords;
    private Rect _normalFrameUVCoords;
    private Rect _heroFrameUVCoords;
    private Rect _portraitBGUVCoords;
    private Rect _spellDisabledOverlayUVCoords;
    private Rect _opponentBannerUVCoords;

    /// <summary>
    /// Each read converts the stored layout rect through Platform.RelativeScreenRect, so the value
    /// is recomputed on every access instead of being kept. The other screen-rect and
    /// screen-position properties below work the same way.
    /// </summary>
    public Rect _leftPortraitScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._leftPortraitScreenRect);
        }
    }
    public Rect _rightPortraitScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._rightPortraitScreenRect);
        }
    }
    /// <summary>
    /// Added to a portrait rect's x and y to place its frame sprite. For example, portrait (20, 30)
    /// with offset (-4, -4) gives a frame at (16, 26).
    /// </summary>
    public Vector2 _frameOffset
    {
        get
        {
            return Platform.GetInstance().RelativeScreenPos(_rects._frameOffset);
        }
    }

    /// <summary>
    /// Converted with RelativeScreenPos but used as a size: x becomes the ability button's width
    /// and y its height in ResizeInfoBox.
    /// </summary>
    public Vector2 _specialAbilityIconSize
    {
        get
        {
            return Platform.GetInstance().RelativeScreenPos(_rects._specialAbilityIconSize);
        }
    }

    public Rect _leftInformationScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._leftInformationScreenRect);
        }
    }
    public Rect _leftInformationBGScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._leftInformationBGScreenRect);
        }
    }
    public Rect _rightInformationScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._rightInformationScreenRect);
        }
    }
    public Rect _rightInformationBGScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._rightInformationBGScreenRect);
        }
    }
    public Rect _leftInfoIconScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._leftInfoIconScreenRect);
        }
    }
    public Rect _rightInfoIconScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._rightInfoIconScreenRect);
        }
    }

    public Rect _leftIdolScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._leftIdolScreenRect);
        }
    }

    public Rect _rightIdolScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._rightIdolScreenRect);
        }
    }

    public Rect _previousUnitButtonScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._previousUnitButtonScreenRect);
        }
    }
    public Rect _nextUnitButtonScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._nextUnitButtonScreenRect);
        }
    }

    public Rect _contextButtonScreenPosition
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._contextButtonScreenPosition);
        }
    }
    public Rect _contextButtonTextPosition
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._contextButtonTextPosition);
        }
    }

    public Rect _leftInfoIconTouchArea
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._leftInfoIconTouchArea);
        }
    }
    public Rect _rightInfoIconTouchArea
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._rightInfoIconScreenRect);
        }
    }
    public Rect _previousUnitTouchArea
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._previousUnitTouchArea);
        }
    }
    public Rect _nextUnitTouchArea
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._nextUnitTouchArea);
        }
    }

    public Rect _leftDebuffIconScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._leftDebuffIconScreenRect);
        }
    }
    public Rect _rightDebuffIconScreenRect
    {
        get
        {
            return Platform.GetInstance().RelativeScreenRect(_rects._rightDebuffIconScreenRect);
        }
    }

    /// <summary>
    /// Atlas UV rects for the named sprites, each looked up through UIAtlasGenRects with its
    /// backing field. They feed AddSprite and UpdateSpriteUVs as pixel-space rectangles.
    /// </summary>
    public Rect infoIconUVCoords { get { return UIAtlasGenRects.Rectangle(_infoIconSpriteName, ref _infoIconUVCoords); } }
    public Rect nextUnitUVCoords { get { return UIAtlasGenRects.Rectangle(_nextUnitSpriteName, ref _nextUnitUVCoords); } }
    public Rect previousUnitUVCoords { get { return UIAtlasGenRects.Rectangle(_previousUnitSpriteName, ref _previousUnitUVCoords); } }
    public Rect normalFrameUVCoords { get { return UIAtlasGenRects.Rectangle(_normalFrameSpriteName, ref _normalFrameUVCoords); } }
    public Rect heroFrameUVCoords { get { return UIAtlasGenRects.Rectangle(_heroFrameSpriteName, ref _heroFrameUVCoords); } }
    public Rect portraitBGUVCoords { get { return UIAtlasGenRects.Rectangle(_portraitBGSpriteName, ref _portraitBGUVCoords); } }
    public Rect spellDisabledOverlayUVCoords { get { return UIAtlasGenRects.Rectangle(_spellDisabledOverlaySpriteName, ref _spellDisabledOverlayUVCoords); } }
    public Rect opponentBannerUVCoords { get { return UIAtlasGenRects.Rectangle(_opponentBannerSpriteName, ref _opponentBannerUVCoords); } }
    
    /// <summary>
    /// State for one portrait slot; one instance exists per side. A sprite field is null while that
    /// element is not on screen, and the per-frame updaters create or destroy sprites by testing
    /// these nulls against the slot's entity and faction.
    /// </summary>
    [System.Serializable]
    private class SelectHeroButton
    {
        // info
        public MapEntity entity;
        public Faction faction;

        // top level sprite for this selection button
        public Sprite sprite;
        public Sprite frameSprite;
        public Sprite BGSprite;
        public Sprite usedTurnSprite;

        // information icon overlay
        public Sprite informationIconSprite;
        public Rect infoIconScreenCoords;

        // idol icon overlay
        public Sprite idolSprite;
        /// <summary>
        /// Remembers which idol the icon shows, so UpdateIdolSprite swaps UVs only when the
        /// faction's idol actually changes.
        /// </summary>
        public IDOL_TYPES currentIdol = IDOL_TYPES.NONE;
        public Rect idolIconScreenCoords;

        //debuff icon overlay
        public Sprite debuffSprite;
        public Sprite debuffFrameSprite;
        public Rect debuffIconScreenCoords;
        /// <summary>
        /// The debuff whose icon is shown. UpdateDebuffSprite compares its ID with the squad's
        /// current debuff to decide whether to swap UVs.
        /// </summary>
        public MapSpell currentDebuff;
    };

    // currently selected entity
    private SelectHeroButton _leftSelectedEntity;

    // dynamic elements of UI
    private Rect _specialAbilityScreenRectLeft;
    /// <summary>
    /// Left-side ability button. The rect is placed by ResizeInfoBox and reused by OnGUI for the
    /// recharge count and by OnTap and OnDragBegan for hit tests.
    /// </summary>
    private Sprite _specialAbilitySpriteLeft;
    private Sprite _specialAbilityDisabledOverlayLeft;
    /// <summary>
    /// ID of the left ability spell. Update passes it to the caster's GetRechargeState, and OnTap
    /// passes it to CastSpell; the right side keeps no ID because it never casts.
    /// </summary>
    private eSpell _specialAbilityIDLeft;
    /// <summary>
    /// Turns left before the left ability can be used. OnGUI draws it when it is above zero, and
    /// OnTap only casts when it is zero or less.
    /// </summary>
    private int _specialAbilityRechargeTurnsLeft;
    private Spell _specialAbilityLeft;

    // secondary selected entity, if any
    private SelectHeroButton _rightSelectedEntity;

    private Rect _specialAbilityScreenRectRight;
    private Sprite _specialAbilitySpriteRight;
    private Sprite _specialAbilityDisabledOverlayRight;
    private int _specialAbilityRechargeTurnsRight;
    private Spell _specialAbilityRight;

    // Info panels
    private InfoBriefingBox _briefingInfoLeft = null;
    private InfoBriefingBox _briefingInfoRight = null;
    /// <summary>
    /// Set when a panel receives new info and cleared once Update has called ResizeInfoBox after
    /// the panel stops reporting guiDirty. The background and ability button are therefore laid out
    /// against the panel's final size.
    /// </summary>
    private bool _waitForInfoResizeLeft = false;
    private bool _waitForInfoResizeRight = false;

    // callback listeners
    private IHeroSelector _selectorCallback;
    private ISpellCaster _spellCaster;

    // context-sensitive startMove button
    ContextButtonState _contextButtonState;
    /// <summary>
    /// Text, handler and state are kept even while the button is hidden, so UnhideContextButton can
    /// replay them through SetContextButtonString.
    /// </summary>
    string _contextButtonText;
    IMenuHandler _contextButtonHandler;

    // opponent banner
    enum BannerState { INACTIVE, SLIDE_IN, ACTIVE, SLIDE_OUT }
    /// <summary>
    /// Cycles INACTIVE, SLIDE_IN, ACTIVE, SLIDE_OUT and back to INACTIVE. UpdateFactionTurnBanner
    /// drives the cycle and OnGUI draws the text only in ACTIVE.
    /// </summary>
    private BannerState _opponentBannerState = BannerState.INACTIVE;
    private float _opponentBannerTimer = 0.0f;
    private Sprite _opponentBannerSprite;

    // number of outstanding requests to keep the context button hidden
    private int _contextHiddenLevels = 0;
 
    /// <summary>
    /// Returned by the priority property of the input-object interface; it starts at 10.
    /// </summary>
    protected int _priority = 10;
   
    /// <summary>
    /// Passed as the layer to AddSprite, which sets a sprite's z to 500 - layer * 25 and also hands
    /// the layer to SetDrawLayer. BANNER (7) lands at z 325 and OVERLAY_BUTTONS (14) at z 150; the
    /// debuff frame passes 15 directly, giving z 125.
    /// </summary>
    public enum DRAW_ORDER
    {
        BANNER = 7,
        INFO_BACKGROUND = 8,
        PORTRAIT_BACKGROUND = 9,
        SELECTED_PORTRAIT = 10,
        PORTRAIT_FRAME = 11,   
        USED_TURN_OVERLAY = 13,
        OVERLAY_BUTTONS = 14,
    }
 
    void Start()
    {
        // GetComponent is called on the loaded prefab asset itself, without instantiating it, so
        // _rects holds only layout data.
        GameObject prefab = (GameObject)Platform.GetInstance().LoadResource("User Interface/HeroSelectContextUIRects");
        _rects = prefab.GetComponent(typeof(HeroSelectContextUIRects)) as HeroSelectContextUIRects;

        // register input and event handlers
        OnEnable();

        if (!enabled)
        {
            // this can happen if OnEnable sees the manager is disabled. We cache when that happens because
            // Awake() runs before MapModeManager, which is what sets up the input manager hooks.
            OnDisable();
        }

        // The right slot gets only its icon hit rects here. Its background and frame are created
        // by SetPortrait the first time something is shown there, and ClearPortrait destroys them
        // again.
        _rightSelectedEntity = new SelectHeroButton();
        _rightSelectedEntity.infoIconScreenCoords = _rightInfoIconScreenRect;
        _rightSelectedEntity.idolIconScreenCoords = _rightIdolScreenRect;
        _rightSelectedEntity.debuffIconScreenCoords = _rightDebuffIconScreenRect;

        // init selected squad portraits
        _leftSelectedEntity = new SelectHeroButton();

        // info icon hover areas
        _leftSelectedEntity.infoIconScreenCoords = _leftInfoIconScreenRect;
        _leftSelectedEntity.idolIconScreenCoords = _leftIdolScreenRect;
        _leftSelectedEntity.debuffIconScreenCoords = _leftDebuffIconScreenRect;

        // background frame
        _leftSelectedEntity.BGSprite = AddSprite(_leftPortraitScreenRect,
                                                 portraitBGUVCoords,
                                                 (int)DRAW_ORDER.PORTRAIT_BACKGROUND,
                                                 "PortraitBG",
                                                 false);
        // AddSprite returns whatever the sprite manager returns, so the tint is applied only when
        // a sprite was actually made.
        if (_leftSelectedEntity.BGSprite != null)
        {
            // A null faction gives gray, the look of an empty slot. The left slot's background and
            // frame stay on screen from here on, even with nothing selected.
            _leftSelectedEntity.BGSprite.SetColor(FactionTintColor(null));
        }

        // portrait frame
        Rect frameScreenRect = _leftPortraitScreenRect;
        // Same offset that SetPortrait applies when it builds a frame, so a frame made here and
        // one made later line up.
        frameScreenRect.x += _frameOffset.x;
        frameScreenRect.y += _frameOffset.y;
        _leftSelectedEntity.frameSprite = AddSprite(frameScreenRect,
                                                    heroFrameUVCoords,
                                                    (int)DRAW_ORDER.PORTRAIT_FRAME,
                                                    "PortraitFrame",
                                                    false);

        // previous unit button
        AddSprite(_previousUnitButtonScreenRect,
                  previousUnitUVCoords,
                  (int)DRAW_ORDER.OVERLAY_BUTTONS,
                  "Previous Unit",
                  false);

        // next unit button
        AddSprite(_nextUnitButtonScreenRect,
                   nextUnitUVCoords,
                   (int)DRAW_ORDER.OVERLAY_BUTTONS,
                   "Next Unit",
                   false);

        // The pause and unpause events hide and reveal the context button through the hidden-level
        // counter. The health event refreshes whichever portrait shows the damaged unit.
        EventManager eventMgr = EventManager.GetInstance();
        if (eventMgr != null)
        {
            eventMgr.AddDelegate(EVENT_TYPES.UNIT_HEALTH_CHANGED, OnUnitHealthChanged);
            eventMgr.AddDelegate(EVENT_TYPES.GAME_PAUSED, OnGamePaused);
            eventMgr.AddDelegate(EVENT_TYPES.GAME_UNPAUSED, OnGameUnpaused);
        }
    }

    void Awake()
    {
    }

    /// <summary>
    /// Input registration happens only when the map mode manager and its input proxy both exist.
    /// The found input manager is cached, because OnDisable unregisters through it and every info
    /// panel or detail screen created later is given it.
    /// </summary>
    void OnEnable()
    {
        // input handler
        if (_mapModeManager != null &&
            _mapModeManager.mapInputProxy != null)
        {
            // Taken from the proxy on each enable, so a different input manager found on a later
            // enable replaces the cached one.
            _inputManager = _mapModeManager.mapInputProxy._inputManager;

            if (_inputManager != null)
            {
                _inputManager.RegisterInputObject(this);
            }
        }

        EventManager eventMgr = EventManager.GetInstance();
        if (eventMgr != null)
        {
            eventMgr.AddDelegate(EVENT_TYPES.UNIT_HEALTH_CHANGED, OnUnitHealthChanged);
        }
    }
    /// <summary>
    /// Undoes OnEnable: it unregisters from the cached input manager, if one was found, and removes
    /// the health delegate.
    /// </summary>
    void OnDisable()
    {
        if (_inputManager != null)
        {
            _inputManager.UnregisterInputObject(this);
        }

        EventManager eventMgr = EventManager.GetInstance();
        if (eventMgr != null)
        {
            eventMgr.RemoveDelegate(EVENT_TYPES.UNIT_HEALTH_CHANGED, OnUnitHealthChanged);
        }
    }

    /// <summary>
    /// Reads the "entity" entry from the event data and re-runs SetInfo for whichever slot shows
    /// that entity, checking the left slot first. SetInfo also re-arms the resize flag, so the
    /// panel background is laid out again after the panel redraws. The handler returns false in
    /// every case.
    /// </summary>
    private bool OnUnitHealthChanged(Event evt)
    {
        MapEntity entity = evt.data["entity"] as MapEntity;
        // Also covers events that arrive before Start has created the two slots.
        if (entity == null || _leftSelectedEntity == null || _rightSelectedEntity == null)
        {
            return false;
        }

        // refresh the info panel of the affected portrait
        if (entity == _leftSelectedEntity.entity)
        {
            SetInfo(entity, true);
        }
        else if (entity == _rightSelectedEntity.entity)
        {
            SetInfo(entity, false);
        }
        return false;
    }

    /// <summary>
    /// Passing true adds a hidden level, so the button stays hidden until the matching unpause
    /// calls UnhideContextButton.
    /// </summary>
    private bool OnGamePaused(Event evt)
    {
        HideContextButton(true);
        return false;
    }

    private bool OnGameUnpaused(Event evt)
    {
        UnhideContextButton();
        return false;
    }
    
    /// <summary>
    /// The selector is invoked by taps on the previous and next areas, so it must be set before
    /// those can be tapped. The caster gates the left recharge count, the recharge overlay for
    /// squads, and casting from the ability button.
    /// </summary>
    public void SetCallbacks(IHeroSelector selector, ISpellCaster caster)
    {
        _selectorCallback = selector;
        _spellCaster = caster;
    }

    /// <summary>
    /// Shows one background sprite for the state, at depth 8, and hides the other two. PULSING
    /// instead layers the highlighted background at 9 over the normal one at 8, starting fully
    /// transparent, and Update then animates its alpha. While hidden, no background is shown, but
    /// the text, handler and state are still stored for a later replay.
    /// </summary>
    public void SetContextButtonString(IMenuHandler buttonAction, string text, ContextButtonState buttonState)
    {
        _contextButtonState = buttonState;

        // hide the other button states
        switch (buttonState)
        {
            case ContextButtonState.NORMAL:
                _contextButtonDarkBG.HideBGSprite();
                _contextButtonHighlightedBG.HideBGSprite();

                if (!_contextButtonHidden)
                {
                    _contextButtonNormalBG.ShowBGSprite(_spriteManager, gameObject, _UILayer, 8, _contextButtonScreenPosition);
                }
                break;

            case ContextButtonState.HIGHLIGHTED:
                _contextButtonDarkBG.HideBGSprite();
                _contextButtonNormalBG.HideBGSprite();

                if (!_contextButtonHidden)
                {
                    _contextButtonHighlightedBG.ShowBGSprite(_spriteManager, gameObject, _UILayer, 8, _contextButtonScreenPosition);
                }
                break;

            case ContextButtonState.DARKENED:
                _contextButtonNormalBG.HideBGSprite();
                _contextButtonHighlightedBG.HideBGSprite();

                if (!_contextButtonHidden)
                {
                    _contextButtonDarkBG.ShowBGSprite(_spriteManager, gameObject, _UILayer, 8, _contextButtonScreenPosition);
                }
                break;

            // Unlike the other states, PULSING hides nothing when the button is hidden;
            // HideContextButton has already hidden all three backgrounds by then.
            case ContextButtonState.PULSING:
                if (!_contextButtonHidden)
                {
                    _contextButtonDarkBG.HideBGSprite();
                    _contextButtonHighlightedBG.ShowBGSprite(_spriteManager, gameObject, _UILayer, 9, _contextButtonScreenPosition);
                    _contextButtonNormalBG.ShowBGSprite(_spriteManager, gameObject, _UILayer, 8, _contextButtonScreenPosition);

                    // Starting at zero makes the pulse begin from the plain normal background;
                    // Update sets the real alpha from the next frame on.
                    _contextButtonHighlightedBG.SetAlpha(0.0f);
                }
                break;
        }

        _contextButtonText = text;
        _contextButtonHandler = buttonAction;
        _contextButtonState = buttonState;
    }
    /// <summary>
    /// Hides the sprites without adding a hidden level. Clearing the handler makes OnGUI stop
    /// drawing the text, makes OnTap ignore the area, and keeps UnhideContextButton from showing
    /// the button again.
    /// </summary>
    public void ClearContextButtonString()
    {
        HideContextButton(false);
        _contextButtonText = string.Empty;
        _contextButtonHandler = null;
    }
    /// <summary>
    /// With stayHidden false, only the sprites are hidden and the flag is recomputed from the
    /// counter. For example, after a pause (level 1) a Clear leaves the level at 1, and the later
    /// unpause brings it to 0.
    /// </summary>
    public void HideContextButton(bool stayHidden)
    {
        if (stayHidden)
        {
            _contextHiddenLevels++;
        }
        _contextButtonHidden = _contextHiddenLevels > 0;
        if (_contextButtonNormalBG != null)
        {
            _contextButtonNormalBG.HideBGSprite();
        }
        if (_contextButtonHighlightedBG != null)
        {
            _contextButtonHighlightedBG.HideBGSprite();
        }
        if (_contextButtonDarkBG != null)
        {
            _contextButtonDarkBG.HideBGSprite();
        }
    }

    /// <summary>
    /// Each call cancels one HideContextButton(true). With two pauses outstanding, one unhide
    /// leaves the level at 1 and the button hidden. A call at level 0 drops to -1, is clamped back
    /// to 0, and re-shows the button if a handler is set.
    /// </summary>
    public void UnhideContextButton()
    {
        _contextHiddenLevels--;
        if (_contextHiddenLevels <= 0)
        {
            _contextHiddenLevels = 0;
            _contextButtonHidden = false;
            if (_contextButtonHandler != null)
            {
                SetContextButtonString(_contextButtonHandler, _contextButtonText, _contextButtonState);
            }
        }
    }

    #region "External Callbacks"

    /// <summary>
    /// The side is chosen by faction alone: entities of the local player's faction go left, all
    /// others go right. A null entity or selected == false clears a panel instead of filling one.
    /// </summary>
    public void SetSelectedEntity(MapEntity entity, Faction faction, bool selected)
    {
        bool isLocalEntity = faction == _mapModeManager.localPlayerFaction;
        
        // With a null entity, ClearInfo has no objectRef to match, so it clears the left panel if
        // one exists, otherwise the right.
        if (entity == null || !selected)
        {
            ClearInfo(entity, isLocalEntity);
            return;
        }

        SetInfo(entity, isLocalEntity);
    }

    #endregion

    #region "Initialization"

    /// <summary>
    /// Does nothing when the entity has no briefing info. Otherwise it updates the side's portrait
    /// and gives the side's panel the new info. The panel is created once per side, parented next
    /// to this object, and reused for later selections until ClearInfo destroys it.
    /// </summary>
    private void SetInfo(MapEntity entity, bool isLocalEntity)
    {
        BriefingInfo info = entity.GetBriefingInfo();

        if (info != null)
        {
            if (isLocalEntity)
            {
                SetPortrait(_leftSelectedEntity, _leftPortraitScreenRect, entity);

                // create the info panel, if one doesn't exist
                if (_briefingInfoLeft == null)
                {
                    // The panel is made from the popup prefab and gets the cached input manager so
                    // it can register its own input.
                    GameObject box = (GameObject)Instantiate(_popupInfoBoxPrefab);
                    box.transform.parent = transform.parent;
                    _briefingInfoLeft = box.GetComponent(typeof(InfoBriefingBox)) as InfoBriefingBox;
                    _briefingInfoLeft.inputManager = _inputManager;
                }

                // Arming the flag makes the next Update that sees guiDirty false re-run
                // ResizeInfoBox, which moves the background and ability button to the panel's new
                // size.
                _waitForInfoResizeLeft = true;
                _briefingInfoLeft.slideLeft = true;
                _briefingInfoLeft.screenPos = _leftInformationScreenRect;
                _briefingInfoLeft.info = info;
            }
            else
            {
                SetPortrait(_rightSelectedEntity, _rightPortraitScreenRect, entity);

                // create the info panel, if one doesn't exist
                if (_briefingInfoRight == null)
                {
                    GameObject box = (GameObject)Instantiate(_popupInfoBoxPrefab);
                    box.transform.parent = transform.parent;
                    _briefingInfoRight = box.GetComponent(typeof(InfoBriefingBox)) as InfoBriefingBox;
                    _briefingInfoRight.inputManager = _inputManager;
                }

                _waitForInfoResizeRight = true;
                _briefingInfoRight.slideLeft = false;
                _briefingInfoRight.screenPos = _rightInformationScreenRect;
                _briefingInfoRight.info = info;
            }
        }
    }

    /// <summary>
    /// Finds the panel whose info refers to the same objectRef as the entity's briefing info and
    /// tears it down; a null entity or null info matches any existing panel. At most one side is
    /// cleared per call, and the left side is checked first.
    /// </summary>
    private void ClearInfo(MapEntity entity, bool isLocalEntity)
    {
        // get briefing info from entity and find matching info panel.
        BriefingInfo info = null;
        if (entity != null)
        {
            info = entity.GetBriefingInfo();
        }

        // Compares object references, so a panel for a different entity of the same kind does not
        // match.
        if (_briefingInfoLeft != null && (info == null || _briefingInfoLeft.info.objectRef == info.objectRef))
        {
            // destroy info panel

            Destroy(_briefingInfoLeft.gameObject);
            // Clearing the left side keeps the portrait background and frame (ClearPortrait with
            // false) and only tints the background gray. The right side destroys both.
            _leftInformationBG.HideBGSprite();
            _waitForInfoResizeLeft = false;
            _briefingInfoLeft = null;

            RemoveSpecialAbilityButton(ref _specialAbilitySpriteLeft, ref _specialAbilityDisabledOverlayLeft, ref _specialAbilityRechargeTurnsLeft);

            // clear selected portrait
            ClearPortrait(_leftSelectedEntity, false);
        }
        else if (_briefingInfoRight != null && (info == null || _briefingInfoRight.info.objectRef == info.objectRef))
        {
            // The right side uses the same teardown, but its portrait background and frame are
            // destroyed instead of greyed.
            Destroy(_briefingInfoRight.gameObject);
            _rightInformationBG.HideBGSprite();
            _waitForInfoResizeRight = false;
            _briefingInfoRight = null;

            RemoveSpecialAbilityButton(ref _specialAbilitySpriteRight, ref _specialAbilityDisabledOverlayRight, ref _specialAbilityRechargeTurnsRight);

            ClearPortrait(_rightSelectedEntity, true);
        }
    }

    // Removes one side's ability button and its disabled overlay, and forgets its recharge count.
    private void RemoveSpecialAbilityButton(ref Sprite button, ref Sprite disabledOverlay, ref int rechargeTurns)
    {
        // Each sprite is removed the same way as elsewhere in this class: destroy the client
        // GameObject, remove the sprite from the manager, then null the reference. The ref
        // parameters make the nulling reach the caller's fields.
        if (button != null)
        {
            Destroy(button.client.gameObject);
            _spriteManager.RemoveSprite(button);
            button = null;
        }
        if (disabledOverlay != null)
        {
            Destroy(disabledOverlay.client.gameObject);
            _spriteManager.RemoveSprite(disabledOverlay);
            disabledOverlay = null;
        }
        // Resetting to zero stops OnGUI from drawing a stale recharge count over the now-removed
        // button.
        rechargeTurns = 0;
    }

    /// <summary>
    /// Fills a slot for an entity. It picks the portrait UVs (the hero selection image for hero
    /// squads, normalSpriteUV otherwise), mirrors them if the token is reflected, sets the slot's
    /// faction from a Squad or POI, then creates or updates the background, frame, portrait and
    /// info icon. An entity that is neither a Squad nor a POI leaves the slot's previous faction in
    /// place.
    /// </summary>
    private void SetPortrait(SelectHeroButton portraitInfo, Rect screenRect, MapEntity entity)
    {
        bool bHero = false;
        Rect uvCoords = entity.normalSpriteUV;
        Squad squad = entity as Squad;
        if (squad != null)
        {
            portraitInfo.faction = squad.faction;

            if (squad.squadProperties.hero)
            {
                bHero = true;
                // the selectionImage is always facing to the right
                uvCoords = squad.squadSelectionImage;
            }

            // reflect the image uvs if needed
            if (squad.ShouldReflectToken())
            {
                // Mirroring moves x to the right edge and negates the width. For example, x = 100
                // and width = 64 become x = 164 and width = -64. Sizes computed from it later use
                // Mathf.Abs.
                uvCoords.x = (uvCoords.xMax);
                uvCoords.width = -uvCoords.width;
            }
        }
        POI poi = entity as POI;
        if (poi != null)
        {
            portraitInfo.faction = poi.owningFaction;
        }
        portraitInfo.entity = entity;

        // Only the right slot normally reaches this, because the left slot's background is built
        // in Start and is never destroyed.
        if (portraitInfo.BGSprite == null)
        {
            portraitInfo.BGSprite = AddSprite(screenRect,
                                               portraitBGUVCoords,
                                               (int)DRAW_ORDER.PORTRAIT_BACKGROUND,
                                               "Portrait background",
                                               false);
        }
        portraitInfo.BGSprite.SetColor(FactionTintColor(portraitInfo.faction));

        // An existing frame gets only its UVs swapped between the hero and normal frame; its
        // position stays where it was created.
        Rect frameUVs = bHero ? heroFrameUVCoords : normalFrameUVCoords;
        if (portraitInfo.frameSprite == null)
        {
            Rect frameScreenRect = screenRect;
            frameScreenRect.x += _frameOffset.x;
            frameScreenRect.y += _frameOffset.y;

            portraitInfo.frameSprite = AddSprite(frameScreenRect,
                                                  frameUVs,
                                                  (int)DRAW_ORDER.PORTRAIT_FRAME,
                                                  "Portrait frame",
                                                  false);
        }
        else
        {
            UpdateSpriteUVs(portraitInfo.frameSprite, frameUVs);
        }

        // portraits get centered within the portrait frame, not anchored to the top
        Rect portraitScreenRect = new Rect(screenRect);
        // The horizontal offset is mirrored along with the image. For example, screenRect.x = 200
        // and portraitOffset.x = 6 gives 194 for a reflected token and 206 otherwise.
        portraitScreenRect.x = entity.ShouldReflectToken() ? (screenRect.x - entity.portraitOffset.x) : (screenRect.x + entity.portraitOffset.x);
        portraitScreenRect.y = screenRect.y + entity.portraitOffset.y;
        if (portraitInfo.sprite == null)
        {
            // Converts layout units to screen pixels. For example, Screen.width 2048 against a
            // platform screenWidth of 1024 gives 2.
            float pixelScale = Screen.width / Platform.GetInstance().screenWidth;
            Rect scaledScreenRect = portraitScreenRect;
            // The portrait is sized from its UV size, the placement scale and the pixel scale. For
            // example, UV width 64, scale 1.5 and pixel scale 2 give 192 pixels.
            float scaledWidth = Mathf.Abs(uvCoords.width) * entity.placement.pogPortraitScale.x * pixelScale;
            float scaledHeight = uvCoords.height * entity.placement.pogPortraitScale.y * pixelScale;
            // Centres the scaled image in the slot rect, then adds the placement's pixel offset.
            // For example, slot width 200 and image width 192 give x += 4 + pogPortraitOffset.x.
            scaledScreenRect.x += (scaledScreenRect.width - Mathf.Abs(scaledWidth)) / 2 + entity.placement.pogPortraitOffset.x;
            scaledScreenRect.y += (scaledScreenRect.height - scaledHeight) / 2 + entity.placement.pogPortraitOffset.y;
            scaledScreenRect.width = scaledWidth;
            scaledScreenRect.height = scaledHeight;

            // Passing true for scale stops AddSprite from clipping the rect back to the raw UV
            // size, so the scaling above is kept.
            portraitInfo.sprite = AddSprite(scaledScreenRect,
                                            uvCoords,
                                            (int)DRAW_ORDER.SELECTED_PORTRAIT,
                                             "Unit portrait",
                                             true);
        }
        else
        {
            // The scaling and centring above apply only when the sprite is created. Here the
            // existing sprite gets new UVs and is moved using the unscaled portraitScreenRect.
            UpdateSpriteUVs(portraitInfo.sprite, uvCoords);
            UpdateSpritePosition(portraitInfo.sprite, portraitScreenRect);
        }

        // The info icon is created once per slot and removed by ClearPortrait. Its hit area in
        // OnTap is a separate touch-area property.
        if (portraitInfo.informationIconSprite == null)
        {
            portraitInfo.informationIconSprite = AddSprite(portraitInfo.infoIconScreenCoords,
                                                            infoIconUVCoords,
                                                            (int)DRAW_ORDER.OVERLAY_BUTTONS,
                                                            "Unit info",
                                                            false);
        }
    }

    /// <summary>
    /// With destroyFrame false, BGSprite is dereferenced directly, so that path needs a background
    /// sprite to exist, as the left slot's does from Start. Idol, debuff and used-turn sprites are
    /// not touched here; their per-frame updaters remove them once the entity is null.
    /// </summary>
    private void ClearPortrait(SelectHeroButton portraitInfo, bool destroyFrame)
    {
        if (destroyFrame)
        {
            if (portraitInfo.BGSprite != null)
            {
                Destroy(portraitInfo.BGSprite.client.gameObject);
                _spriteManager.RemoveSprite(portraitInfo.BGSprite);
                portraitInfo.BGSprite = null;
            }
            if (portraitInfo.frameSprite != null)
            {
                Destroy(portraitInfo.frameSprite.client.gameObject);
                _spriteManager.RemoveSprite(portraitInfo.frameSprite);
                portraitInfo.frameSprite = null;
            }
        }
        else
        {
            portraitInfo.BGSprite.SetColor(FactionTintColor(null));
        }

        if (portraitInfo.sprite != null)
        {
            Destroy(portraitInfo.sprite.client.gameObject);
            _spriteManager.RemoveSprite(portraitInfo.sprite);
            portraitInfo.sprite = null;
        }

        if (portraitInfo.informationIconSprite != null)
        {
            Destroy(portraitInfo.informationIconSprite.client.gameObject);
            _spriteManager.RemoveSprite(portraitInfo.informationIconSprite);
            portraitInfo.informationIconSprite = null;
        }

        // A null entity is what UpdateIdolSprite, UpdateDebuffSprite and CheckUsedTurn test to
        // remove their sprites on the next Update.
        portraitInfo.entity = null;
    }

    /// <summary>
    /// Blue for the local player's faction, red for any other faction, gray for none. If the local
    /// faction is null, every non-null faction is red.
    /// </summary>
    private Color FactionTintColor(Faction faction)
    {
        Faction localFaction = _mapModeManager.localPlayerFaction;
        if (localFaction != null && faction == localFaction)
        {
            return Color.blue;
        }
        else if (faction != null)
        {
            return Color.red;
        }
        else
        {
            return Color.gray;
        }
    }

    private void ResizeInfoBox(InfoBriefingBox contentBox)
    {
        // A box that is neither current panel, such as one already cleared, falls through and
        // nothing is laid out.
        if (contentBox == _briefingInfoLeft)
        {
            // figure out where content box sits relative to the background and offset the sprite accordingly.
            // assumes only translation alonge the screen. Don't do that! It's supposed to be static.
            Rect backgroundScreenRect = _leftInformationBGScreenRect;
            // The background rect is shifted by how far the panel moved and grown by how much it
            // grew. For example, a configured panel height of 120 that laid itself out at 180
            // makes the background 60 taller.
            backgroundScreenRect.x += (contentBox.screenPos.x - _leftInformationScreenRect.x);
            backgroundScreenRect.width += (contentBox.screenPos.width - _leftInformationScreenRect.width);
            backgroundScreenRect.height += (contentBox.screenPos.height - _leftInformationScreenRect.height);

            // Shown at depth 8 with the adjusted rect, each time the panel finishes a resize.
            _leftInformationBG.ShowBGSprite(_spriteManager, gameObject, _UILayer, 8, backgroundScreenRect);

            bool genSpecialAbilityButton = false;
            // Only one of these casts can succeed, so at most one of the two searches below sets
            // up the left ability button.
            Squad squad = _leftSelectedEntity.entity as Squad;
            POI poi = _leftSelectedEntity.entity as POI;
            if (squad != null)
            {
                // Only the first MapSpell in availableSpells gets a button. A squad with no
                // MapSpell gets no left ability button.
                foreach (Spell spell in squad.availableSpells)
                {
                    // display special ability icon for heroes
                    if (spell is MapSpell)
                    {
                        // locate special ability button just to the right of the panel, centered there vertically
                        _specialAbilityScreenRectLeft = new Rect();
                        // The button is centred on the background's right edge. For example, xMax
                        // 340 with icon width 64 gives x = 308; a background at y 40 with height
                        // 200 and icon height 64 gives y = 40 + 68 = 108.
                        _specialAbilityScreenRectLeft.width = _specialAbilityIconSize.x;
                        _specialAbilityScreenRectLeft.height = _specialAbilityIconSize.y;
                        _specialAbilityScreenRectLeft.x = backgroundScreenRect.xMax - _specialAbilityScreenRectLeft.width / 2;
                        _specialAbilityScreenRectLeft.y = backgroundScreenRect.y + (backgroundScreenRect.height - _specialAbilityScreenRectLeft.height) / 2;

                        // An existing button is reused: only its UVs and position change, so
                        // switching between two heroes never stacks sprites.
                        if (_specialAbilitySpriteLeft == null)
                        {
                            _specialAbilitySpriteLeft = AddSprite(_specialAbilityScreenRectLeft,
                                                                  spell.spriteCoords,
                                                                  (int)DRAW_ORDER.SELECTED_PORTRAIT,
                                                                  "SpecialAbilitySprite",
                                                                  true);
                        }
                        else
                        {
                            UpdateSpriteUVs(_specialAbilitySpriteLeft, spell.spriteCoords);
                            UpdateSpritePosition(_specialAbilitySpriteLeft, _specialAbilityScreenRectLeft);
                        }

                        // clear locked state
                        if (_specialAbilityDisabledOverlayLeft != null)
                        {
                            Destroy(_specialAbilityDisabledOverlayLeft.client.gameObject);
                            _spriteManager.RemoveSprite(_specialAbilityDisabledOverlayLeft);
                            _specialAbilityDisabledOverlayLeft = null;
                        }
                        // Cleared here and recomputed by Update on the next frame, which also
                        // recreates the disabled overlay if the new spell is still recharging.
                        _specialAbilityRechargeTurnsLeft = 0;

                        // store spell for later checks
                        _specialAbilityIDLeft = spell.ID;
                        _specialAbilityLeft = spell;
                        genSpecialAbilityButton = true;

                        break;
                    }
                }
            }
            // For a POI, the button shows the first capture effect that carries a spell. Effects
            // without a spell are skipped.
            if (poi != null)
            {
                // look for any friendlies spell effects
                Spell specialAbility = null;
                foreach (POI.CaptureEffect captureEffect in poi.captureEffects)
                {
                    if (captureEffect.spell != null)
                    {
                        specialAbility = captureEffect.spell;
                        break;
                    }
                }
                if (specialAbility != null)
                {
                    // locate special ability button just to the right of the panel, centered there vertically
                    _specialAbilityScreenRectLeft = new Rect();
                    _specialAbilityScreenRectLeft.width = _specialAbilityIconSize.x;
                    _specialAbilityScreenRectLeft.height = _specialAbilityIconSize.y;
                    _specialAbilityScreenRectLeft.x = backgroundScreenRect.xMax - _specialAbilityScreenRectLeft.width / 2;
                    _specialAbilityScreenRectLeft.y = backgroundScreenRect.y + (backgroundScreenRect.height - _specialAbilityScreenRectLeft.height) / 2;

                    if (_specialAbilitySpriteLeft == null)
                    {
                        _specialAbilitySpriteLeft = AddSprite(_specialAbilityScreenRectLeft,
                                                              specialAbility.spriteCoords,
                                                              (int)DRAW_ORDER.SELECTED_PORTRAIT,
                                                              "SpecialAbilitySprite",
                                                              true);
                    }
                    else
                    {
                        UpdateSpriteUVs(_specialAbilitySpriteLeft, specialAbility.spriteCoords);
                        UpdateSpritePosition(_specialAbilitySpriteLeft, _specialAbilityScreenRectLeft);
                    }

                    // clear locked state
                    if (_specialAbilityDisabledOverlayLeft != null)
                    {
                        Destroy(_specialAbilityDisabledOverlayLeft.client.gameObject);
                        _spriteManager.RemoveSprite(_specialAbilityDisabledOverlayLeft);
                        _specialAbilityDisabledOverlayLeft = null;
                    }
                    _specialAbilityRechargeTurnsLeft = 0;

                    // store spell for later checks
                    _specialAbilityIDLeft = specialAbility.ID;
                    _specialAbilityLeft = specialAbility;
                    genSpecialAbilityButton = true;
                }
            }

            // The button is removed when the newly shown entity offers no ability, so an old
            // hero's icon does not stay next to a POI or a plain squad.
            if (!genSpecialAbilityButton && _specialAbilitySpriteLeft != null)
            {
                RemoveSpecialAbilityButton(ref _specialAbilitySpriteLeft, ref _specialAbilityDisabledOverlayLeft, ref _specialAbilityRechargeTurnsLeft);
            }
        }
        else if (contentBox == _briefingInfoRight)
        {
            // figure out where content box sits relative to the background and offset the sprite accordingly.
            // assumes only translation alonge the screen. Don't do that! It's supposed to be static.
            Rect backgroundScreenRect = _rightInformationBGScreenRect;
            // Same background adjustment as on the left, measured against the right panel's
            // configured rect.
            backgroundScreenRect.x += (contentBox.screenPos.x - _rightInformationScreenRect.x);
            backgroundScreenRect.width += (contentBox.screenPos.width - _rightInformationScreenRect.width);
            backgroundScreenRect.height += (contentBox.screenPos.height - _rightInformationScreenRect.height);

            _rightInformationBG.ShowBGSprite(_spriteManager, gameObject, _UILayer, 8, backgroundScreenRect);

            bool genSpecialAbilityButton = false;
            // On the right side only POIs produce an ability button; squads shown there never get
            // one.
            POI poi = _rightSelectedEntity.entity as POI;
            if (poi != null)
            {
                // look for any friendlies spell effects
                Spell specialAbility = null;
                foreach (POI.CaptureEffect captureEffect in poi.captureEffects)
                {
                    if (captureEffect.spell != null)
                    {
                        specialAbility = captureEffect.spell;
                        break;
                    }
                }
                if (specialAbility != null)
                {
                    // locate special ability button just to the left of the panel, centered there vertically
                    _specialAbilityScreenRectRight = new Rect();
                    _specialAbilityScreenRectRight.width = _specialAbilityIconSize.x;
                    _specialAbilityScreenRectRight.height = _specialAbilityIconSize.y;
                    // Mirrors the left placement: the button is centred on the background's left
                    // edge instead of its right.
                    _specialAbilityScreenRectRight.x = backgroundScreenRect.xMin - _specialAbilityScreenRectRight.width / 2;
                    _specialAbilityScreenRectRight.y = backgroundScreenRect.y + (backgroundScreenRect.height - _specialAbilityScreenRectRight.height) / 2;

                    if (_specialAbilitySpriteRight == null)
                    {
                        _specialAbilitySpriteRight = AddSprite(_specialAbilityScreenRectRight,
                                                               specialAbility.spriteCoords,
                                                               (int)DRAW_ORDER.SELECTED_PORTRAIT,
                                                               "SpecialAbilitySprite",
                                                               true);
                    }
                    else
                    {
                        UpdateSpriteUVs(_specialAbilitySpriteRight, specialAbility.spriteCoords);
                        UpdateSpritePosition(_specialAbilitySpriteRight, _specialAbilityScreenRectRight);
                    }

                    // clear locked state
                    if (_specialAbilityDisabledOverlayRight != null)
                    {
                        Destroy(_specialAbilityDisabledOverlayRight.client.gameObject);
                        _spriteManager.RemoveSprite(_specialAbilityDisabledOverlayRight);
                        _specialAbilityDisabledOverlayRight = null;
                    }
                    _specialAbilityRechargeTurnsRight = 0;

                    // store spell for later checks
                    _specialAbilityRight = specialAbility;
                    // No ID is stored for the right side, because a right-side button only ever
                    // opens the spellbook.
                    genSpecialAbilityButton = true;
                }
            }

            // The right side removes its ability button when the entity has no capture spell. The
            // left side does the same when no ability is found.
            if (!genSpecialAbilityButton && _specialAbilitySpriteRight != null)
            {
                RemoveSpecialAbilityButton(ref _specialAbilitySpriteRight, ref _specialAbilityDisabledOverlayRight, ref _specialAbilityRechargeTurnsRight);
            }
        }
    }

    /// <summary>
    /// Keeps the used-turn overlay in step with a slot's squad. It is added only for a
    /// local-faction squad that has used its turn, and removed when the turn comes back, when the
    /// squad is not local, or when the slot no longer holds a squad. A used, local squad that
    /// already has the overlay matches neither branch, so it is left as is.
    /// </summary>
    private void CheckUsedTurn(SelectHeroButton unitInfo, Rect screenRect)
    {
        Squad squad = unitInfo.entity as Squad;
        Faction localFaction = _mapModeManager.localPlayerFaction;
        if (squad != null)
        {
            if (squad.usedTurn &&
                unitInfo.usedTurnSprite == null &&
                squad.faction == localFaction)
            {
                unitInfo.usedTurnSprite = AddSprite(screenRect,
                                                    Constants.MapMode.USEDTURN_SPRITE_RECT,
                                                    (int)DRAW_ORDER.USED_TURN_OVERLAY,
                                                    "UsedTurn",
                                                    false);
            }
            else if (!squad.usedTurn ||
                     squad.faction != localFaction)
            {
                // Guarded because the else branch also runs for squads that never had an overlay.
                if (unitInfo.usedTurnSprite != null)
                {
                    Destroy(unitInfo.usedTurnSprite.client.gameObject);
                    _spriteManager.RemoveSprite(unitInfo.usedTurnSprite);
                    unitInfo.usedTurnSprite = null;
                }
            }
        }
        else if (unitInfo.usedTurnSprite != null)
        {
            Destroy(unitInfo.usedTurnSprite.client.gameObject);
            _spriteManager.RemoveSprite(unitInfo.usedTurnSprite);
            unitInfo.usedTurnSprite = null;
        }
    }

    /// <summary>
    /// Runs every frame from Update and advances the banner state machine. The banner is centred
    /// horizontally and starts fully above the screen (y = -height). It slides to _bannerEndY while
    /// another faction is active or a banner override text is set, and slides back up once neither
    /// holds.
    /// </summary>
    private void UpdateFactionTurnBanner()
    {
        _opponentBannerTimer += Time.deltaTime;

        // The banner's size comes from its atlas UV rect converted to screen units, and the height
        // is then scaled by Screen.height / 1024. For example, a 64-unit height on a 768-pixel
        // screen becomes 48.
        Rect startingScreenRect = Platform.GetInstance().RelativeScreenRect(opponentBannerUVCoords);
        startingScreenRect.height = startingScreenRect.height * Screen.height / 1024;

        Rect startingPosition = new Rect((Screen.width - startingScreenRect.width) / 2, -startingScreenRect.height, startingScreenRect.width, startingScreenRect.height);
        Rect endingPosition = startingPosition;
        endingPosition.y = _rects._bannerEndY;

        // A slide-in starts only from INACTIVE or SLIDE_OUT. Starting from SLIDE_OUT resets the
        // timer, and the next step lerps from the starting position, so the banner jumps to the
        // top of the screen and slides down again.
        if (((_mapModeManager.activeFaction != _mapModeManager.localPlayerFaction)
              || _mapModeManager.bannerOverride != string.Empty)
            && _opponentBannerState != BannerState.ACTIVE
              && _opponentBannerState != BannerState.SLIDE_IN)
        {
            // During SLIDE_OUT the sprite still exists, so it is reused; a new one is made only
            // after a finished slide-out has destroyed the old one.
            if (_opponentBannerSprite == null)
            {
                _opponentBannerSprite = AddSprite(startingPosition,
                                                   opponentBannerUVCoords,
                                                   (int)DRAW_ORDER.BANNER,
                                                   "opponentTurnBanner",
                                                   false);
            }
            _opponentBannerTimer = 0.0f;
            _opponentBannerState = BannerState.SLIDE_IN;
        }
        else if ((_mapModeManager.activeFaction == _mapModeManager.localPlayerFaction)
              && _mapModeManager.bannerOverride == string.Empty
              && _opponentBannerState != BannerState.INACTIVE
              && _opponentBannerState != BannerState.SLIDE_OUT)
        {
            // Triggered from SLIDE_IN or ACTIVE. Slide-out lerps from the end position regardless
            // of where an interrupted slide-in had reached.
            _opponentBannerTimer = 0.0f;
            _opponentBannerState = BannerState.SLIDE_OUT;
        }

        // ACTIVE and INACTIVE need no per-frame movement; the sprite stays where the last slide
        // left it.
        switch (_opponentBannerState)
        {
            case BannerState.SLIDE_IN:
                if (_opponentBannerTimer >= _opponentBannerTransitionTime)
                {
                    _opponentBannerState = BannerState.ACTIVE;
                    UpdateSpritePosition(_opponentBannerSprite, endingPosition);
                }
                else
                {
                    Rect pos = startingPosition;
                    // Linear interpolation by elapsed fraction. For example, a 1 s transition at
                    // timer 0.25 moving from y -100 to 20 gives y = -70.
                    pos.y = Mathf.Lerp(startingPosition.y, endingPosition.y, _opponentBannerTimer / _opponentBannerTransitionTime);
                    UpdateSpritePosition(_opponentBannerSprite, pos);
                }
                break;

            case BannerState.SLIDE_OUT:
                if (_opponentBannerTimer >= _opponentBannerTransitionTime)
                {
                    // The sprite is destroyed only here, at the end of a slide-out, and the next
                    // slide-in creates a fresh one.
                    _opponentBannerState = BannerState.INACTIVE;

                    // remove sprite UI
                    Destroy(_opponentBannerSprite.client.gameObject);
                    _spriteManager.RemoveSprite(_opponentBannerSprite);
                    _opponentBannerSprite = null;
                }
                else
                {
                    Rect pos = endingPosition;
                    pos.y = Mathf.Lerp(endingPosition.y, startingPosition.y, _opponentBannerTimer / _opponentBannerTransitionTime);
                    UpdateSpritePosition(_opponentBannerSprite, pos);
                }
                break;
        }
    }

    /// <summary>
    /// Both slots are refreshed every frame, whether or not anything is selected in them.
    /// </summary>
    private void UpdateIdolSprites()
    {
        UpdateIdolSprite(_leftSelectedEntity);
        UpdateIdolSprite(_rightSelectedEntity);
    }
    /// <summary>
    /// Has three outcomes. With no icon, one is created if the slot has an entity and a faction
    /// whose idol is not NONE. With an icon but no entity, no faction or idol NONE, it is
    /// destroyed. Otherwise the UVs are swapped when the faction's idol differs from currentIdol.
    /// The faction is the one SetPortrait last stored for the slot.
    /// </summary>
    private void UpdateIdolSprite(SelectHeroButton portraitInfo)
    {
        if (portraitInfo.idolSprite == null)
        {
            if (portraitInfo.entity != null && portraitInfo.faction != null && portraitInfo.faction.idol != IDOL_TYPES.NONE)
            {
                portraitInfo.currentIdol = portraitInfo.faction.idol;
                IdolInfo idolInfo = SpellDictionary.GetIdolInfoForType(portraitInfo.currentIdol);
                // The UV rect is looked up by the idol's sprite name each time, and scale true
                // keeps the icon at the slot's idol rect size.
                portraitInfo.idolSprite = AddSprite(portraitInfo.idolIconScreenCoords,
                                                                UIAtlasGenRects.Rectangle(idolInfo.idolSpriteName),
                                                                (int)DRAW_ORDER.OVERLAY_BUTTONS,
                                                                "idol",
                                                                true);
            }
        }
        else if (portraitInfo.entity == null || portraitInfo.faction == null || portraitInfo.faction.idol == IDOL_TYPES.NONE)
        {
            if (portraitInfo.idolSprite != null)
            {
                Destroy(portraitInfo.idolSprite.client.gameObject);
                _spriteManager.RemoveSprite(portraitInfo.idolSprite);
                portraitInfo.idolSprite = null;

                portraitInfo.currentIdol = IDOL_TYPES.NONE;
            }
        }
        else if (portraitInfo.faction.idol != portraitInfo.currentIdol)
        {
            // update idol image
            portraitInfo.currentIdol = portraitInfo.faction.idol;
            // Only the UVs change; the icon's position and size stay as created.
            IdolInfo idolInfo = SpellDictionary.GetIdolInfoForType(portraitInfo.currentIdol);
            UpdateSpriteUVs(portraitInfo.idolSprite, UIAtlasGenRects.Rectangle(idolInfo.idolSpriteName));
        }
    }

    /// <summary>
    /// Shows the squad's current debuff as an icon with a frame over it. The pair is created when a
    /// debuff appears, destroyed when the slot's entity is gone, is not a squad, or has no debuff,
    /// and the UVs are swapped when the debuff's ID changes. The frame keeps its sprite throughout.
    /// </summary>
    private void UpdateDebuffSprite(SelectHeroButton portraitInfo)
    {
        Squad squad = portraitInfo.entity as Squad;
        MapSpell debuff = null;
        if(squad != null)
        {
            debuff = squad.GetDebuff();
        }

        if (portraitInfo.debuffSprite == null)
        {
            if (squad != null && squad.GetDebuff() != null)
            {
                portraitInfo.currentDebuff = debuff;
                portraitInfo.debuffSprite = AddSprite(portraitInfo.debuffIconScreenCoords,
                                                      debuff.spriteCoords,
                                                      (int)DRAW_ORDER.OVERLAY_BUTTONS,
                                                      "debuff",
                                                      true);
                // The frame uses layer 15 directly, one above OVERLAY_BUTTONS, giving z 125
                // against the icon's 150. Its UVs come from the atlas entry named DEBUFF_FRAME.
                portraitInfo.debuffFrameSprite = AddSprite(portraitInfo.debuffIconScreenCoords,
                                                           UIAtlasGenRects.Rectangle("DEBUFF_FRAME"),
                                                           (int)15,
                                                           "debuffFrame",
                                                           true);
            }
        }
        else if (portraitInfo.entity == null || squad == null || debuff == null)
        {
            // The icon and frame are always created and destroyed together, so a non-null icon
            // implies a frame to remove.
            if (portraitInfo.debuffSprite != null)
            {
                Destroy(portraitInfo.debuffSprite.client.gameObject);
                Destroy(portraitInfo.debuffFrameSprite.client.gameObject);
                _spriteManager.RemoveSprite(portraitInfo.debuffSprite);
                _spriteManager.RemoveSprite(portraitInfo.debuffFrameSprite);
                portraitInfo.debuffSprite = null;
                portraitInfo.debuffFrameSprite = null;
                portraitInfo.currentDebuff = null;
            }
        }
        else if (portraitInfo.currentDebuff.ID != debuff.ID)
        {
            // update debuff
            portraitInfo.currentDebuff = debuff;
            // Only the icon changes; the frame sprite stays.
            UpdateSpriteUVs(portraitInfo.debuffSprite, portraitInfo.currentDebuff.spriteCoords);
        }
    }
    /// <summary>
    /// Called every frame from Update for both slots, after the idol refresh.
    /// </summary>
    private void UpdateDebuffSprites()
    {
        UpdateDebuffSprite(_leftSelectedEntity);
        UpdateDebuffSprite(_rightSelectedEntity);
    }

   
    /// <summary>
    /// Opens the detailed info screen in spell mode with no object reference, meaning no particular
    /// spell is picked. The screen is returned so the caller can work with it further.
    /// </summary>
    public DetailedInfoScreen ShowSpellbook() // showing the spellbook without a spell
    {
        // Start the detailed info screen minus the spell.
        BriefingInfo info = new BriefingInfo();
        info.type = BriefingInfo.eInfoType.SPELL;
        info.objectRef = null;
        GameObject screenPrefab = (GameObject)Platform.GetInstance().LoadResource("User Interface/Detailed Info Screen");
        GameObject screenObj = (GameObject)Instantiate(screenPrefab);
        DetailedInfoScreen screen = screenObj.GetComponent(typeof(DetailedInfoScreen)) as DetailedInfoScreen;
        screen.inputManager = _inputManager;
        screen.info = info;

        return screen;
    }
    
    private void ShowIdolInSpellbook(IDOL_TYPES idol, Faction faction)
    {
        // Start the detailed info screen by passing in the faction's game object.
        BriefingInfo info = new BriefingInfo();
        info.type = BriefingInfo.eInfoType.SPELL;
        // The faction's GameObject is the reference the detailed screen is given for an idol.
        info.objectRef = faction.gameObject;
        GameObject screenPrefab = (GameObject)Platform.GetInstance().LoadResource("User Interface/Detailed Info Screen");
        GameObject screenObj = (GameObject)Instantiate(screenPrefab);
        DetailedInfoScreen screen = screenObj.GetComponent(typeof(DetailedInfoScreen)) as DetailedInfoScreen;
        screen.inputManager = _inputManager;
        screen.info = info;
    }

    private void ShowDebuffInSpellbook(MapSpell debuff, Faction faction)
    {
        // Start the detailed info screen by passing in a game object with the spell.
        BriefingInfo info = new BriefingInfo();
        info.type = BriefingInfo.eInfoType.SPELL;
        // The debuff spell's own GameObject is passed, as ShowSpellbook(Spell) does for abilities.
        info.objectRef = debuff.gameObject;
        GameObject screenPrefab = (GameObject)Platform.GetInstance().LoadResource("User Interface/Detailed Info Screen");
        GameObject screenObj = (GameObject)Instantiate(screenPrefab);
        DetailedInfoScreen screen = screenObj.GetComponent(typeof(DetailedInfoScreen)) as DetailedInfoScreen;
        screen.inputManager = _inputManager;
        screen.info = info;
    }

    #endregion

    #region "Visual Updates"

    /// <summary>
    /// Draws only while the map mode manager and its camera are enabled. The context text and
    /// recharge counts also need a running game, a context handler and a visible button. The banner
    /// text depends only on the banner being ACTIVE.
    /// </summary>
    void OnGUI()
    {
        GUI.skin = FontManager.platformSkin;

        if (_mapModeManager.enabled && _mapModeManager.mapModeCamera.camera.enabled)
        {
            if(GameManager.isGameRunning && _contextButtonHandler != null && !_contextButtonHidden)
            {
                // draw context button text
                Rect shadowPos = _contextButtonTextPosition;
                // The drop shadow is offset one pixel, scaled by spriteScale and rounded up: left
                // and down. For example, spriteScale 1.5 gives a 2-pixel offset.
                shadowPos.x -= Mathf.CeilToInt(1 * Platform.GetInstance().spriteScale);
                shadowPos.y += Mathf.CeilToInt(1 * Platform.GetInstance().spriteScale);
                // Alignment and text colour are saved here and put back after the two labels, so
                // other OnGUI users of the shared skin see their own settings.
                TextAnchor origAlign = GUI.skin.label.alignment;
                Color origButtonTextColor = GUI.skin.label.normal.textColor;
                GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                GUI.skin.label.normal.textColor = Color.black;
                GUI.skin.label.font = FontManager.textStyleNormal.font;
                GUI.Label(shadowPos, _contextButtonText);
                GUI.skin.label.normal.textColor = Color.white;
                GUI.skin.label.font = FontManager.textStyleNormalWhite.font;
                GUI.Label(_contextButtonTextPosition, _contextButtonText);
                GUI.skin.label.normal.textColor = origButtonTextColor;
                GUI.skin.label.alignment = origAlign;
 
                // Counts are drawn over the ability buttons inside the context-button condition,
                // so hiding the context button, as during a pause, also hides them.
                if (_spellCaster != null && _specialAbilityRechargeTurnsLeft > 0)
                {
                    FontManager.GUIDropShadowLabel(_specialAbilityScreenRectLeft,
                                                   _specialAbilityRechargeTurnsLeft.ToString(),
                                                   FontManager.headingStyle,
                                                   Color.black,
                                                   Color.white);
                }
                if (_spellCaster != null && _specialAbilityRechargeTurnsRight > 0)
                {
                    FontManager.GUIDropShadowLabel(_specialAbilityScreenRectRight,
                                                   _specialAbilityRechargeTurnsRight.ToString(),
                                                   FontManager.headingStyle,
                                                   Color.black,
                                                   Color.white);
                }
            }

            if (_opponentBannerState == BannerState.ACTIVE)
            {
                // The banner text uses the banner's UV size pinned to the top of the screen and
                // centred horizontally, not the sliding sprite's rect.
                Rect pos = opponentBannerUVCoords;
                pos.x = (Screen.width - pos.width)/2;
                pos.y = 0;
                
                // The string-table entry is formatted with the active faction's localised display
                // name. A non-empty override replaces it entirely.
                string bannerText = StringTable.GetString(_opponentBannerTextID, new string[] { StringTable.GetString(_mapModeManager.activeFaction.displayName) });

                if (MapModeManager.GetInstance().bannerOverride != string.Empty)
                {
                    bannerText = MapModeManager.GetInstance().bannerOverride;
                }
                GUI.Label(pos, bannerText, FontManager.headingStyle);
            }
        }
    }

    void Update()
    {
        // resize the info panels previously created
        if (_briefingInfoLeft != null && _waitForInfoResizeLeft && !_briefingInfoLeft.guiDirty)
        {
            // ResizeInfoBox runs at most once per SetInfo call, the first frame the panel reports
            // it is no longer dirty.
            ResizeInfoBox(_briefingInfoLeft);
            _waitForInfoResizeLeft = false;
        }
        if (_briefingInfoRight != null && _waitForInfoResizeRight && !_briefingInfoRight.guiDirty)
        {
            ResizeInfoBox(_briefingInfoRight);
            _waitForInfoResizeRight = false;
        }

        // check left state
        POI poi = _leftSelectedEntity.entity as POI;
        // The squad path applies when the left slot is not a POI. It asks the caster whether the
        // stored spell ID is still recharging; the out parameter also refreshes the turn count
        // that OnGUI draws.
        if (_spellCaster != null && poi == null && _specialAbilitySpriteLeft != null)
        {
            // from within squad selection context info box
            bool stillRecharging = _spellCaster.GetRechargeState(_specialAbilityIDLeft, out _specialAbilityRechargeTurnsLeft);

            // show spell disabled or enabled overlay
            if (stillRecharging &&
                 _specialAbilityDisabledOverlayLeft == null)
            {
                // spell should be disabled
                Squad squad = _leftSelectedEntity.entity as Squad;
                // Walks the squad's spells again and calls AddSprite for each MapSpell it finds.
                foreach (Spell spell in squad.availableSpells)
                {
                    // display special ability icon for heroes
                    if (spell is MapSpell)
                    {
                        _specialAbilityDisabledOverlayLeft = AddSprite(_specialAbilityScreenRectLeft,
                                                                       spellDisabledOverlayUVCoords,
                                                                       (int)DRAW_ORDER.OVERLAY_BUTTONS,
                                                                       "SpecialAbilityOverlay",
                                                                       true);
                    }
                }
            }
            else if (!stillRecharging &&
                      _specialAbilityDisabledOverlayLeft != null)
            {
                // spell should be enabled
                Destroy(_specialAbilityDisabledOverlayLeft.client.gameObject);
                _spriteManager.RemoveSprite(_specialAbilityDisabledOverlayLeft);
                _specialAbilityDisabledOverlayLeft = null;
                _specialAbilityRechargeTurnsLeft = 0;
            }
        }
        else if (_specialAbilitySpriteLeft != null && poi != null)
        {
            // For a POI the count comes from the captor's cooldown on the stored capture spell,
            // cast to CombatSpell. Resetting first means a POI with no captor shows no count and
            // keeps any existing overlay.
            _specialAbilityRechargeTurnsLeft = 0;

            // from within poi selection context info box
            if (poi != null && poi.captor != null)
            {
                _specialAbilityRechargeTurnsLeft = poi.captor.GetTurnsUntilCooledDown((CombatSpell)_specialAbilityLeft);
                bool stillRecharging = _specialAbilityRechargeTurnsLeft > 0;

                // show spell disabled or enabled overlay
                if (stillRecharging &&
                     _specialAbilityDisabledOverlayLeft == null)
                {
                    // spell should be disabled
                    _specialAbilityDisabledOverlayLeft = AddSprite(_specialAbilityScreenRectLeft,
                                                                    spellDisabledOverlayUVCoords,
                                                                    (int)DRAW_ORDER.OVERLAY_BUTTONS,
                                                                    "SpecialAbilityOverlay",
                                                                    true);
                }
                else if (!stillRecharging &&
                          _specialAbilityDisabledOverlayLeft != null)
                {
                    // spell should be enabled
                    Destroy(_specialAbilityDisabledOverlayLeft.client.gameObject);
                    _spriteManager.RemoveSprite(_specialAbilityDisabledOverlayLeft);
                    _specialAbilityDisabledOverlayLeft = null;
                    _specialAbilityRechargeTurnsLeft = 0;
                }
            }
        }

        // check right state
        poi = _rightSelectedEntity.entity as POI;
        // The right side has no squad path; only a POI's capture spell is tracked, and no spell
        // caster is needed.
        if (_specialAbilitySpriteRight != null && poi != null)
        {
            _specialAbilityRechargeTurnsRight = 0;

            // from within poi selection context info box
            if (poi != null && poi.captor != null)
            {
                _specialAbilityRechargeTurnsRight = poi.captor.GetTurnsUntilCooledDown((CombatSpell)_specialAbilityRight);
                bool stillRecharging = _specialAbilityRechargeTurnsRight > 0;

                // show spell disabled or enabled overlay
                if (stillRecharging &&
                     _specialAbilityDisabledOverlayRight == null)
                {
                    // spell should be disabled
                    _specialAbilityDisabledOverlayRight = AddSprite(_specialAbilityScreenRectRight,
                                                                    spellDisabledOverlayUVCoords,
                                                                    (int)DRAW_ORDER.OVERLAY_BUTTONS,
                                                                    "SpecialAbilityOverlay",
                                                                    true);
                }
                else if (!stillRecharging &&
                          _specialAbilityDisabledOverlayRight != null)
                {
                    // spell should be enabled
                    Destroy(_specialAbilityDisabledOverlayRight.client.gameObject);
                    _spriteManager.RemoveSprite(_specialAbilityDisabledOverlayRight);
                    _specialAbilityDisabledOverlayRight = null;
                    _specialAbilityRechargeTurnsRight = 0;
                }
            }
        }

        // context click button
        if (!_contextButtonHidden)
        {
            switch (_contextButtonState)
            {
                case ContextButtonState.PULSING:
                    // Pulses once per second between fully transparent and opaque. For example, at
                    // t = 0.25 s the alpha is 1, and at t = 0.75 s it is 0.
                    float alpha = 0.5f + 0.5f * Mathf.Sin(Time.time * Mathf.PI * 2);
                    _contextButtonHighlightedBG.SetAlpha(alpha);
                    break;
            }
        }

        // These four refreshes run every frame, after the ability overlays, whether or not panels
        // are open.
        UpdateFactionTurnBanner();
        UpdateIdolSprites();
        UpdateDebuffSprites();
        CheckUsedTurn(_leftSelectedEntity, _leftPortraitScreenRect);
        CheckUsedTurn(_rightSelectedEntity, _rightPortraitScreenRect);
    }

    /// <summary>
    /// Creates a child GameObject at the sprite's world position, puts it on the UI layer and
    /// registers a sprite for it with the shared manager. Screen rects are top-left based in
    /// pixels, while world positions are measured from the screen centre with y up. With scale
    /// false, the rect is first shrunk to the UV size times the pixel scale and kept centred.
    /// </summary>
    private Sprite AddSprite(Rect screenRect, Rect uvCoords, int layer, string objName, bool scale)
    {
        // spin up a sprite if we can
        if (!scale)
        {
            // clip the screenRect dimensions down to the UV dimensions, but preserve alignment
            float pixelScale = Screen.width / Platform.GetInstance().screenWidth;
            // For example, a 100x100 rect with 40x30 UVs at pixel scale 2 becomes 80x60, with x +=
            // 10 and y += 20. Abs keeps mirrored (negative-width) UVs from shrinking the rect.
            screenRect.x += (screenRect.width - Mathf.Abs(uvCoords.width * pixelScale)) / 2;
            screenRect.y += (screenRect.height - uvCoords.height * pixelScale) / 2;
            screenRect.width = Mathf.Abs(uvCoords.width * pixelScale);
            screenRect.height = uvCoords.height * pixelScale;
        }

        GameObject spriteObj = new GameObject(objName);
        spriteObj.transform.parent = gameObject.transform;
        // World x and y are the rect centre relative to the screen centre. On a 1024x768 screen, a
        // rect at (0, 0) sized 80x60 gives (-472, 354). Depth is 500 - layer * 25.
        spriteObj.transform.position = new Vector3(screenRect.x + (screenRect.width - Screen.width) / 2,
                                                  (Screen.height - screenRect.height) / 2 - screenRect.y,
                                                  500.0f - layer * 25.0f);
        // Takes the lowest set bit of the mask. With an empty mask, no bit matches and the object
        // keeps its default layer.
        for (int i = 0; i < 32; ++i)
        {
            if ((_UILayer.value & 1 << i) == 1 << i)
            {
                spriteObj.layer = i;
                break;
            }
        }

        // UVs are passed as whole pixel coordinates, anchored at x and yMax. A mirrored rect
        // passes its negative width through unchanged.
        Sprite sprite = _spriteManager.AddSprite(spriteObj, screenRect.width, screenRect.height, (int)uvCoords.x, (int)uvCoords.yMax, (int)uvCoords.width, (int)uvCoords.height, false);
        if (sprite != null)
        {
            sprite.SetDrawLayer(layer);
        }

        return sprite;
    }

    /// <summary>
    /// Uses the same (x, yMax) anchor and integer truncation as AddSprite, so swapped UVs line up
    /// with those set at creation.
    /// </summary>
    private void UpdateSpriteUVs(Sprite sprite, Rect uvCoords)
    {
        sprite.lowerLeftUV = _spriteManager.PixelCoordToUVCoord((int)uvCoords.x, (int)uvCoords.yMax);
        sprite.uvDimensions = _spriteManager.PixelSpaceToUVSpace((int)uvCoords.width, (int)uvCoords.height);
    }

    private void UpdateSpritePosition(Sprite sprite, Rect screenRect)
    {
        // Same centre conversion as AddSprite, but the depth is set to 10 rather than derived from
        // a draw layer.
        sprite.client.transform.position = new Vector3(screenRect.x + (screenRect.width - Screen.width) / 2,
                                                        (Screen.height - screenRect.height) / 2 - screenRect.y,
                                                        10.0f);
        // Called after moving the client so the sprite manager picks up the new transform.
        sprite.Transform();
    }

    #endregion

    private void ShowSpellbook(Spell spell)
    {
        // Start the detailed info screen by passing in a game object with the spell.
        BriefingInfo info = new BriefingInfo();
        info.type = BriefingInfo.eInfoType.SPELL;
        // The spell's own GameObject is what the detailed screen is given as the object to
        // describe.
        info.objectRef = spell.gameObject;
        GameObject screenPrefab = (GameObject)Platform.GetInstance().LoadResource("User Interface/Detailed Info Screen");
        GameObject screenObj = (GameObject)Instantiate(screenPrefab);
        DetailedInfoScreen screen = screenObj.GetComponent(typeof(DetailedInfoScreen)) as DetailedInfoScreen;
        screen.inputManager = _inputManager;
        screen.info = info;
    }

    /// <summary>
    /// Handles single taps only; other tap counts return false. After flipping y to a top-left
    /// origin, the areas are tried in order: context button; previous and next units, info icons
    /// and portraits; ability buttons; info backgrounds; idols; debuffs. The first match wins.
    /// Portrait and background hits are claimed without any action, so taps there do not reach
    /// anything else.
    /// </summary>
    public bool OnTap(int numTaps, Vector2 pos)
    {
        bool handled = false;

        if (numTaps == 1)
        {
            // Input y counts up from the bottom. For example, on a 768-pixel screen, y 700 becomes
            // 68.
            pos.y = Screen.height - pos.y;
            // The test accepts any point at or right of the button's left edge and at or above its
            // bottom edge, then fires only when a handler exists and the button is visible.
            if (pos.x >= _contextButtonScreenPosition.x)
            {
                if (pos.y <= _contextButtonScreenPosition.yMax)
                {
                    if (_contextButtonHandler != null && !_contextButtonHidden)
                    {
                        _contextButtonHandler.OnMenuAction(0);
                        handled = true;
                    }
                }
            }
            if (!handled)
            {
                if (_previousUnitTouchArea.Contains(pos))
                {
                    _selectorCallback.SelectPreviousHero();
                    AudioMgr.GetInstance().PlayClip("NEXT_HERO");
                    handled = true;
                }
                else if (_nextUnitTouchArea.Contains(pos))
                {
                    _selectorCallback.SelectNextHero();
                    AudioMgr.GetInstance().PlayClip("NEXT_HERO");
                    handled = true;
                }
                else if (_briefingInfoLeft != null && _leftInfoIconTouchArea.Contains(pos))
                {
                    _briefingInfoLeft.InitDetailedInfoScreen();
                    handled = true;
                }
                else if (_briefingInfoRight != null && _rightInfoIconTouchArea.Contains(pos))
                {
                    _briefingInfoRight.InitDetailedInfoScreen();
                    handled = true;
                }
                else
                {
                    // The right portrait only counts while it shows a portrait sprite; the left
                    // portrait area always counts.
                    if (_leftPortraitScreenRect.Contains(pos) ||
                        (_rightSelectedEntity.sprite != null && _rightPortraitScreenRect.Contains(pos)))
                    {
                        handled = true;
                    }
                }
            }
            if (!handled)
            {
                if (_specialAbilitySpriteLeft != null &&
                     _specialAbilityScreenRectLeft.Contains(pos))
                {
                    // Casting needs a caster, no turns left to recharge, and a MapSpell. Anything
                    // else, such as a still-recharging hero ability or a POI capture spell that is
                    // not a MapSpell, opens the spellbook for it instead.
                    if (_spellCaster != null && _specialAbilityRechargeTurnsLeft <= 0 &&
                        _specialAbilityLeft is MapSpell)
                    {
                        _spellCaster.CastSpell(_specialAbilityIDLeft);
                    }
                    else
                    {
                        ShowSpellbook(_specialAbilityLeft);
                    }
                    handled = true;
                }
                else if (_specialAbilitySpriteRight != null &&
                          _specialAbilityScreenRectRight.Contains(pos))
                {
                    // The right button never casts; it always shows the capture spell's details.
                    ShowSpellbook(_specialAbilityRight);
                    handled = true;
                }
            }

            if (!handled)
            {
                if (_briefingInfoLeft != null && _leftInformationBGScreenRect.Contains(pos))
                {
                    handled = true;
                }
                else if (_briefingInfoRight != null && _rightInformationBGScreenRect.Contains(pos))
                {
                    handled = true;
                }
            }

            // Idol and debuff icons are hit-tested only while their sprites exist, so empty icon
            // rects let the tap fall through.
            if (!handled)
            {
                if (_leftSelectedEntity.idolSprite != null && _leftSelectedEntity.idolIconScreenCoords.Contains(pos))
                {
                    ShowIdolInSpellbook(_leftSelectedEntity.currentIdol, _leftSelectedEntity.faction);
                    handled = true;
                }
                else if (_rightSelectedEntity.idolSprite != null && _rightSelectedEntity.idolIconScreenCoords.Contains(pos))
                {
                    ShowIdolInSpellbook(_rightSelectedEntity.currentIdol, _rightSelectedEntity.faction);
                    handled = true;
                }
            }

            if (!handled)
            {
                if (_leftSelectedEntity.debuffSprite != null && _leftSelectedEntity.debuffIconScreenCoords.Contains(pos))
                {
                    ShowDebuffInSpellbook(_leftSelectedEntity.currentDebuff, _leftSelectedEntity.faction);
                    handled = true;
                }
                else if (_rightSelectedEntity.debuffSprite != null && _rightSelectedEntity.debuffIconScreenCoords.Contains(pos))
                {
                    ShowDebuffInSpellbook(_rightSelectedEntity.currentDebuff, _rightSelectedEntity.faction);
                    handled = true;
                }
            }
        }

        // A false result tells the caller the tap missed every HUD element.
        return handled;
    }

    /// <summary>
    /// Claims drags that begin on HUD elements, judged by the first touch listed in touchIndices.
    /// It uses the same y flip and areas as OnTap but never acts on them. The context-button area
    /// is claimed whenever a handler is set, without checking _contextButtonHidden.
    /// </summary>
    public bool OnDragBegan(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
    {
        bool handled = false;

        // Only the first listed touch is tested; any other touches in the gesture are ignored.
        Vector2 pos = touchPositions[touchIndices[0]];
        pos.y = Screen.height - pos.y;
        if (pos.x >= _contextButtonScreenPosition.x)
        {
            if (pos.y <= _contextButtonScreenPosition.yMax)
            {
                if (_contextButtonHandler != null)
                {
                    handled = true;
                }
            }
        }

        // Same portrait rule as OnTap: the right portrait counts only while it has a sprite.
        if (!handled)
        {
            if (_leftPortraitScreenRect.Contains(pos) ||
                (_rightSelectedEntity.sprite != null && _rightPortraitScreenRect.Contains(pos)))
            {
                handled = true;
            }
        }

        if (!handled)
        {
            if (_specialAbilitySpriteLeft != null && _specialAbilityScreenRectLeft.Contains(pos))
            {
                handled = true;
            }
        }

        if (!handled)
        {
            if ((_briefingInfoLeft != null && _leftInformationBGScreenRect.Contains(pos)) ||
                 (_briefingInfoRight != null && _rightInformationBGScreenRect.Contains(pos)))
            {
                handled = true;
            }
        }

        if (!handled)
        {
            if ((_leftSelectedEntity.idolSprite != null && _leftSelectedEntity.idolIconScreenCoords.Contains(pos)) ||
                 (_rightSelectedEntity.idolSprite != null && _rightSelectedEntity.idolIconScreenCoords.Contains(pos)))
            {
                handled = true;
            }
        }

        if (!handled)
        {
            if ((_leftSelectedEntity.debuffSprite != null && _leftSelectedEntity.debuffIconScreenCoords.Contains(pos)) ||
                 (_rightSelectedEntity.debuffSprite != null && _rightSelectedEntity.debuffIconScreenCoords.Contains(pos)))
            {
                handled = true;
            }
        }

        // True only when the drag began over one of the areas above.
        return handled;
    }

    /// <summary>
    /// The later drag stages are never claimed; drags that OnDragBegan accepted simply end at this
    /// object.
    /// </summary>
    public bool UpdateDrag(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
    {
        return false;
    }

    public bool OnDragEnded(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
    {
        return false;
    }

    public bool OnDragCanceled()
    {
        return false;
    }

    /// <summary>
    /// Exposes _priority (default 10) as the input-object priority, and lets callers change it.
    /// </summary>
    public int priority
    {
        get
        {
            return _priority;
        }
        set
        {
            _priority = value;
        }
    }
}
