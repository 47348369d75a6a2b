/*
 * Draws the two sides of the combat screen. For each squad passed to SetCombatant it builds a
 * tinted portrait background, a frame and a unit portrait through the shared sprite manager, and
 * fills a popup briefing box: the player goes on the left and the opponent on the right. Combat
 * events show one sprite per side, which Update fades from opaque to clear over _spellFadeTime and
 * then destroys. Each briefing box is made once from the prefab and reused, and Update sizes its
 * background only after the box reports that its layout is done. Each sprite is tied to a child
 * GameObject, and ClearPortrait, OnDisable and the fade path destroy both together.
 */
using UnityEngine;

public class CombatHUD : MonoBehaviour {

    // Current Squad information
    [System.Serializable]
    private class CombatantDisplay {
        public CombatSquad squad;
        public Sprite sprite;
        public Sprite frameSprite;
        public Sprite BGSprite;
        /// <summary>
        /// True for the local player's side, where SetPortrait mirrors the portrait UVs
        /// horizontally.
        /// </summary>
        public bool   shouldReflectPortrait;
    }

    // References to services/objects
    // --------------------------------
    public SpriteManagerProxy   _spriteManager;
	/// <summary>
	/// AddSprite puts each new sprite's GameObject on the lowest layer set in this mask.
	/// </summary>
	public LayerMask 			_UILayer = 0;

    public GameObject           _popupInfoBoxPrefab;

    // Screen Position Parameters
    // -------------------------------------
    // Detailing Portrait Screen Rect
    public Rect     _leftPortraitScreenRect;
    public Rect     _rightPortraitScreenRect;

    /// <summary>
    /// Shift of the frame sprite from the portrait rect, turned into screen pixels through
    /// Platform.RelativeScreenPos before use.
    /// </summary>
    public Vector2  _frameOffset;

    // Detailing the sprite coordinates within the texture.
    private Rect    _normalFrameUVCoords;
    private Rect    _heroFrameUVCoords;
    private Rect    _portraitBGUVCoords;

    public Rect normalFrameUVCoords {
        get {
            // Looks up the atlas rect for _normalFrameSpriteName, passing the backing field by
            // reference along with the name; the two properties below work the same way for their
            // own names.
            return UIAtlasGenRects.Rectangle(_normalFrameSpriteName, ref _normalFrameUVCoords);
        }
    }

    public Rect heroFrameUVCoords {
        get {
            return UIAtlasGenRects.Rectangle(_heroFrameSpriteName, ref _heroFrameUVCoords);
        }
    }

    public Rect portraitBGUVCoords {
        get {
            return UIAtlasGenRects.Rectangle(_portraitBGSpriteName, ref _portraitBGUVCoords);
        }
    }

    // Detangling the Information Screen Rect
    public Rect     _leftInformationScreenRect;
    public Rect     _leftInformationBGScreenRect;
    public StretchBGSprite _leftInformationBG;

    public Rect     _rightInformationScreenRect;
    public Rect     _rightInformationBGScreenRect;
    public StretchBGSprite _rightInformationBG;

    // Info BG Sprite
    public string   _normalFrameSpriteName;
    public string   _heroFrameSpriteName;
    public string   _portraitBGSpriteName;

    // Spell Sprites
    public Rect     _leftSpellScreenRect;
    public Rect     _rightSpellScreenRect;
    /// <summary>
    /// Seconds over which a combat event sprite goes from alpha 1 to 0 before Update removes it.
    /// </summary>
    public float    _spellFadeTime;
    
    // Currently selected squad info      
    private CombatantDisplay    _leftSelectedEntity;
    private CombatantDisplay    _rightSelectedEntity;

    private InfoBriefingBox _briefingInfoLeft;
    private InfoBriefingBox _briefingInfoRight;

    /// <summary>
    /// Set when a briefing box gets new info. Update waits until that box has finished its layout
    /// (guiDirty false), sizes the background to it, then clears the flag.
    /// </summary>
    private bool _waitForInfoResizeLeft = false;
    private bool _waitForInfoResizeRight = false;

    // Combat event sprites
    private Sprite   _leftSpellSprite;
    /// <summary>
    /// Seconds since the left event sprite was shown or shown again; ShowCombatEvent sets it back
    /// to zero.
    /// </summary>
    private float    _leftSpellFadeTimeElapsed;
    private Sprite   _rightSpellSprite;
    private float    _rightSpellFadeTimeElapsed;

    /// <summary>
    /// Starts at the hero select screen's info background value, so the later members take the next
    /// whole numbers in turn. This orders the portrait layers against the shared info background
    /// layer that ResizeInfoBox passes.
    /// </summary>
    private enum DRAW_ORDER {
        INFO_BACKGROUND = (int)HeroSelectContextUI.DRAW_ORDER.INFO_BACKGROUND,
        PORTRAIT_BACKGROUND,
        SELECTED_PORTRAIT,
        PORTRAIT_FRAME,
    }

    // Called to initilize data
    private void Awake() {
        // Initialize our structures
        _leftSelectedEntity  = new CombatantDisplay();
        _rightSelectedEntity = new CombatantDisplay();
    }
  
    // Called to clear any sprites we've allocated.
    private void OnDisable() {
        // There must always be a spritemanager connected to the hud.
        if(_spriteManager != null) {
            ClearPortrait(_leftSelectedEntity);
            ClearPortrait(_rightSelectedEntity);

            if(_leftSpellSprite != null) {
                Destroy(_leftSpellSprite.client.gameObject);
                _spriteManager.RemoveSprite(_leftSpellSprite);
                _leftSpellSprite = null;
            }
            if(_rightSpellSprite != null) {
                Destroy(_rightSpellSprite.client.gameObject);
                _spriteManager.RemoveSprite(_rightSpellSprite);
                _rightSpellSprite = null;
            }
        }
    }
    
    /// <summary>
    /// isPlayer picks the left side (true) or the right side; mapSquad, when not null, gives the
    /// portrait scale and offset.
    /// </summary>
    public void SetCombatant(CombatSquad squad, bool isPlayer, Squad mapSquad) {
        // Set relevant Sprites and illahdilah
        SetInfo(squad, isPlayer, mapSquad);
    }

    /// <summary>
    /// Shows a named atlas sprite over one side's spell rect. If that side's sprite is still fading
    /// it is reused with new UVs, and zeroing the elapsed time restarts the fade at full opacity.
    /// </summary>
    public void ShowCombatEvent(string spriteName, bool isPlayer) {
        if(isPlayer) {          
            AddCombatEventSprite(ref _leftSpellSprite, UIAtlasGenRects.Rectangle(spriteName), Platform.GetInstance().RelativeScreenRect(_leftSpellScreenRect));
            _leftSpellFadeTimeElapsed = 0.0f;        // Start fading to white.
        } else {
            AddCombatEventSprite(ref _rightSpellSprite, UIAtlasGenRects.Rectangle(spriteName), Platform.GetInstance().RelativeScreenRect(_rightSpellScreenRect));
            _rightSpellFadeTimeElapsed = 0.0f;       // Start fading to white.
        }
    }

    // Setup Squad Information to Display
    private void SetInfo(CombatSquad squad, bool isPlayer, Squad mapSquad) {
        BriefingInfo tempInfo = new BriefingInfo();
        tempInfo.type = BriefingInfo.eInfoType.COMBAT;
        tempInfo.heading = StringTable.GetString(squad.properties.squadNameStringTableKey);
        tempInfo.health = squad.displayHealth;

        // Warn the player when out of range.
        if(CombatManager.GetInstance().distance > squad.properties.maxAttackRange) {
            tempInfo.warningString = StringTable.GetString("WARNING.COMBAT.RANGE");
        } else if(CombatManager.GetInstance().distance < squad.properties.minAttackRange) {
            tempInfo.warningString = StringTable.GetString("WARNING.COMBAT.MIN_RANGE");
        }

        if(tempInfo != null) {
            if(isPlayer) {   // Is a player
                // The old sprites are freed first, so each side holds one set of portrait sprites
                // at a time.
                ClearPortrait(_leftSelectedEntity);
                SetPortrait(_leftSelectedEntity, Platform.GetInstance().RelativeScreenRect(_leftPortraitScreenRect), squad, true, mapSquad);

                // Setup the left information box
                if(_briefingInfoLeft == null) {
                    // Create the content box
                    GameObject infoBox = Instantiate(_popupInfoBoxPrefab) as GameObject;
                    infoBox.transform.parent = transform.parent;
                    _briefingInfoLeft = infoBox.GetComponent(typeof(InfoBriefingBox)) as InfoBriefingBox;
                } 
                // Tells Update to fit the background once the box has laid out the new info.
                _waitForInfoResizeLeft = true;
                _briefingInfoLeft.slideLeft = true;
                _briefingInfoLeft.screenPos = Platform.GetInstance().RelativeScreenRect(_leftInformationScreenRect);
                _briefingInfoLeft.info = tempInfo;
            } else {    // Is a computer opponent
                ClearPortrait(_rightSelectedEntity);
                SetPortrait(_rightSelectedEntity, Platform.GetInstance().RelativeScreenRect(_rightPortraitScreenRect), squad, false, mapSquad);

                // Setup the right information box
                if(_briefingInfoRight == null) {
                    // Create the content box
                    GameObject infoBox = Instantiate(_popupInfoBoxPrefab) as GameObject;
                    infoBox.transform.parent = transform.parent;
                    _briefingInfoRight = infoBox.GetComponent(typeof(InfoBriefingBox)) as InfoBriefingBox;
                }
                _waitForInfoResizeRight = true;
                _briefingInfoRight.slideLeft = false;
                _briefingInfoRight.screenPos = Platform.GetInstance().RelativeScreenRect(_rightInformationScreenRect);
                _briefingInfoRight.info = tempInfo;
            }
        }
    }

    /// <summary>
    /// Adds three sprites for one side. The faction-tinted background and the frame are sized to
    /// their atlas pieces inside screenRect. The unit portrait is placed by the squad's
    /// portraitOffset and, given a map squad, scaled by its placement.
    /// </summary>
    private void SetPortrait(CombatantDisplay portraitInfo, Rect screenRect, CombatSquad squad, bool isLocal, Squad mapSquad) {
        bool isHero = false;

        Rect squadPortraitCoords;
        // An empty sprite name gives a zero rect, so the portrait sprite then has no size or UVs.
        if(squad.properties.squadPortraitSpriteName != string.Empty) {
            squadPortraitCoords = UIAtlasGenRects.Rectangle(squad.properties.squadPortraitSpriteName);
        } else {
            squadPortraitCoords = new Rect();
        }

        if(squad.properties.hero) {
            isHero = true;
        }

        portraitInfo.squad = squad;
        portraitInfo.shouldReflectPortrait = isLocal;

        portraitInfo.BGSprite = AddSprite(screenRect,
            portraitBGUVCoords, CombatHUD.DRAW_ORDER.PORTRAIT_BACKGROUND, "Portrait background");
        portraitInfo.BGSprite.SetColor(FactionTintColor(squad.faction, isLocal));

        Rect frameUVCoords = isHero ? heroFrameUVCoords : normalFrameUVCoords;
        Rect framePosition = screenRect;
        // The frame uses the same rect as the background, moved by the converted _frameOffset.
        Vector2 offset = Platform.GetInstance().RelativeScreenPos(_frameOffset);
        framePosition.x += offset.x;
        framePosition.y += offset.y;

        portraitInfo.frameSprite = AddSprite(framePosition,
            frameUVCoords, CombatHUD.DRAW_ORDER.PORTRAIT_FRAME, "Portrait frame");

        // Mirrors the portrait by starting the UVs at the right edge with a negative width: x 10,
        // width 20 becomes x 30, width -20. For this reason the later size math uses Mathf.Abs.
        if(portraitInfo.shouldReflectPortrait) {     // Reverse the direction of the sprite of the current
            squadPortraitCoords.x    = squadPortraitCoords.xMax;
            squadPortraitCoords.width = -squadPortraitCoords.width;

        }

        Rect portraitPosition = new Rect(screenRect);
        // On the mirrored side the squad's x offset is subtracted, moving the portrait the
        // opposite way.
        portraitPosition.x = portraitInfo.shouldReflectPortrait
            ? screenRect.x - squad.properties.portraitOffset.x
            : screenRect.x + squad.properties.portraitOffset.x;
        portraitPosition.y = screenRect.y + squad.properties.portraitOffset.y;

        // Scale and center the portrait by the map squad's placement
        if(mapSquad != null) {
            // Size is the atlas size times the placement scale times the ratio of the actual
            // screen width to the Platform width. The portrait is then centred in the rect and
            // moved by the placement offset: a rect 100 wide and a scaled width of 60 move x right
            // by 20 before the offset.
            float ratioW = Screen.width / Platform.GetInstance().screenWidth;
            float portraitWidth = Mathf.Abs(squadPortraitCoords.width) * mapSquad.placement.pogPortraitScale.x * ratioW;
            float portraitHeight = squadPortraitCoords.height * mapSquad.placement.pogPortraitScale.y * ratioW;
            portraitPosition.x += (portraitPosition.width - Mathf.Abs(portraitWidth)) / 2.0f + mapSquad.placement.pogPortraitOffset.x;
            portraitPosition.y += (portraitPosition.height - portraitHeight) / 2.0f + mapSquad.placement.pogPortraitOffset.y;
            portraitPosition.width = portraitWidth;
            portraitPosition.height = portraitHeight;
        }

        // Passing true keeps the rect computed here instead of letting AddSprite fit it to the UV
        // size.
        portraitInfo.sprite = AddSprite(portraitPosition, squadPortraitCoords,
            CombatHUD.DRAW_ORDER.SELECTED_PORTRAIT, "Unit portrait", true);
    }

    // Frees the resources of a squad's portrait
    private void ClearPortrait(CombatantDisplay portraitInfo) {
        if (portraitInfo.BGSprite != null) {
            Destroy(portraitInfo.BGSprite.client.gameObject);
            _spriteManager.RemoveSprite(portraitInfo.BGSprite);
            portraitInfo.BGSprite = null;
        }
        if(portraitInfo.frameSprite != null) {
            Destroy(portraitInfo.frameSprite.client.gameObject);
            _spriteManager.RemoveSprite(portraitInfo.frameSprite);
            portraitInfo.frameSprite = null;
        }
        if (portraitInfo.sprite != null) {
            Destroy(portraitInfo.sprite.client.gameObject);
            _spriteManager.RemoveSprite(portraitInfo.sprite);
            portraitInfo.sprite = null;
        }
        portraitInfo.squad = null;
    }

    // The tint color for a unit that should be shown for different teams.
    private Color FactionTintColor(Constants.FACTIONS faction, bool isLocal) {
        // The local side is blue, any other faction red, and FACTIONS.NONE gray.
        if (isLocal) {
            return Color.blue;
        } else if (faction != Constants.FACTIONS.NONE) {
            return Color.red;
        } else {
            return Color.gray;
        }
    }

    /// <summary>
    /// Moves and grows a side's background by however much the laid-out box differs from its
    /// template rect. A template width of 200 and a box width of 260 widen the background by 60.
    /// The y position stays at the template value, and a box matching neither side is ignored.
    /// </summary>
    private void ResizeInfoBox(InfoBriefingBox contentBox) {
        if(contentBox == _briefingInfoLeft) {               // Left bg || y = gui.y
            Rect templateScreenRect = Platform.GetInstance().RelativeScreenRect(_leftInformationScreenRect);
            Rect templateBGScreenRect = Platform.GetInstance().RelativeScreenRect(_leftInformationBGScreenRect);

            templateBGScreenRect.x += (contentBox.screenPos.x - templateScreenRect.x);
            templateBGScreenRect.width  += (contentBox.screenPos.width  - templateScreenRect.width);
            templateBGScreenRect.height += (contentBox.screenPos.height - templateScreenRect.height);
            
            _leftInformationBG.ShowBGSprite(_spriteManager, gameObject, _UILayer, (int)HeroSelectContextUI.DRAW_ORDER.INFO_BACKGROUND, templateBGScreenRect);
        } else if(contentBox == _briefingInfoRight) {       // Right bg
            Rect templateScreenRect = Platform.GetInstance().RelativeScreenRect(_rightInformationScreenRect);
            Rect templateBGScreenRect = Platform.GetInstance().RelativeScreenRect(_rightInformationBGScreenRect);

            templateBGScreenRect.x += (contentBox.screenPos.x - templateScreenRect.x);
            templateBGScreenRect.width  += (contentBox.screenPos.width  - templateScreenRect.width);
            templateBGScreenRect.height += (contentBox.screenPos.height - templateScreenRect.height);

            _rightInformationBG.ShowBGSprite(_spriteManager, gameObject, _UILayer, (int)HeroSelectContextUI.DRAW_ORDER.INFO_BACKGROUND, templateBGScreenRect);
        }
    }

    /// <summary>
    /// Creates the event sprite on first use. Otherwise it rewrites the UVs from the new atlas
    /// rect, using x and yMax as AddSprite does, and resets the sprite to opaque white. Its screen
    /// rect is not changed when it is reused.
    /// </summary>
    private void AddCombatEventSprite(ref Sprite sprite, Rect spriteCoords, Rect screenRect) {
        if(sprite == null) {
            sprite = AddSprite(screenRect, spriteCoords,
                CombatHUD.DRAW_ORDER.SELECTED_PORTRAIT, "CombatEvent");
        } else {
            sprite.lowerLeftUV = _spriteManager.PixelCoordToUVCoord(
                    (int)spriteCoords.x,
                    (int)spriteCoords.yMax);
            sprite.uvDimensions =
                _spriteManager.PixelSpaceToUVSpace(
                    (int)spriteCoords.width,
                    (int)spriteCoords.height);
            sprite.SetColor(Color.white);
        }
    }

    private void Update() {
        // Resize the right and left infoBox's dialog box background
        if (_briefingInfoLeft != null && _waitForInfoResizeLeft && !_briefingInfoLeft.guiDirty) {
            ResizeInfoBox(_briefingInfoLeft);
            _waitForInfoResizeLeft = false;
        }

        if (_briefingInfoRight != null && _waitForInfoResizeRight && !_briefingInfoRight.guiDirty) {
            ResizeInfoBox(_briefingInfoRight);
            _waitForInfoResizeRight = false;
        }                 

        // Update and display our spell FX - Hide / show
        if(_leftSpellSprite != null) {
            // Fade opacity over time
            _leftSpellFadeTimeElapsed += Time.deltaTime;
            // Alpha falls linearly with elapsed time: with _spellFadeTime 2 and 0.5 s elapsed,
            // alpha is 0.75. Once the elapsed time reaches the fade time, the sprite and its
            // GameObject are removed.
            if(_leftSpellFadeTimeElapsed >= _spellFadeTime) {
                // If we've faded fully, destroy the sprite and reset for next time
                _leftSpellFadeTimeElapsed = 0.0f;
                Destroy(_leftSpellSprite.client.gameObject);
                _spriteManager.RemoveSprite(_leftSpellSprite);
                _leftSpellSprite = null;
                
            } else {
                Color spriteColor = Color.white;
                spriteColor.a = Mathf.Lerp(1.0f, 0.0f, _leftSpellFadeTimeElapsed / _spellFadeTime);
                _leftSpellSprite.SetColor(spriteColor);
            }
        }

        // Same fade as the left side, using the right side's own timer.
        if(_rightSpellSprite != null) {
            // Fade opacity over time
            _rightSpellFadeTimeElapsed += Time.deltaTime;
            if(_rightSpellFadeTimeElapsed >= _spellFadeTime) {
                // If we've faded fully, destroy the sprite and reset for next time
                _rightSpellFadeTimeElapsed = 0.0f;
                Destroy(_rightSpellSprite.client.gameObject);
                _spriteManager.RemoveSprite(_rightSpellSprite);
                _rightSpellSprite = null;
                
            } else {
                Color spriteColor = Color.white;
                spriteColor.a = Mathf.Lerp(1.0f, 0.0f, _rightSpellFadeTimeElapsed / _spellFadeTime);
                _rightSpellSprite.SetColor(spriteColor);
            }
        }
    }

    private Sprite AddSprite(Rect screenRect, Rect uvCoords, DRAW_ORDER layer, string objName) {
        // Fits the rect to the atlas piece's size; the portrait path calls the overload directly
        // with true to keep its own size.
        return AddSprite(screenRect, uvCoords, layer, objName, false);
    }

    private Sprite AddSprite(Rect screenRect, Rect uvCoords, DRAW_ORDER layer, string objName, bool scale) {
        // The rect becomes one of the atlas piece's size times the screen width ratio, centred in
        // the original rect. A width of 100 and a UV width of 64 at ratio 1 give x plus 18 and
        // width 64.
        if (!scale) {
            float ratioW = Screen.width / Platform.GetInstance().screenWidth;
            screenRect.x += (screenRect.width - Mathf.Abs(uvCoords.width * ratioW)) / 2.0f;
            screenRect.y += (screenRect.height - uvCoords.height * ratioW) / 2.0f;
            screenRect.width = Mathf.Abs(uvCoords.width * ratioW);
            screenRect.height = uvCoords.height * ratioW;
        }
        GameObject spriteGO = new GameObject(objName);
        spriteGO.transform.parent = gameObject.transform;
		// Turns the top-left-based rect into the position of its centre, measured from the screen
		// centre with y pointing up. (w - Screen.width)/2 added to x gives the centre's x offset,
		// and (Screen.height - h)/2 - y gives its y offset; z is fixed at 10.
		spriteGO.transform.position = new Vector3((screenRect.x + (screenRect.width - Screen.width) / 2.0f), ((Screen.height - screenRect.height) / 2.0f - screenRect.y), 10);

		// Takes the lowest bit set in _UILayer; with an empty mask the object keeps its default
		// layer.
		for( int i = 0; i < 32; i++ )
		{
			if( (_UILayer.value & (1 << i)) == (1<<i))
			{
				spriteGO.layer = i;
				break;
			}
		}
        // The UV values are cut to whole pixels, and the atlas position is passed as x and yMax.
        Sprite sprite = _spriteManager.AddSprite(spriteGO,
            screenRect.width, screenRect.height,
            (int)uvCoords.x, (int)uvCoords.yMax,
            (int)uvCoords.width, (int)uvCoords.height,
            false);
        sprite.SetDrawLayer((int)layer);
        return sprite;
    }

    /// <summary>
    /// Turns off both briefing box components; the pause menu calls this before going to the level
    /// select screen.
    /// </summary>
    public void DisableInfoBoxes()
    {
        _briefingInfoLeft.enabled = false;
        _briefingInfoRight.enabled = false;
    }
}
