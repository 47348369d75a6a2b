/*
 * Shows a modal spell picker. Activate lays out one sprite button per spell in one or two rows
 * inside a background sized to the widest row, covers spells still cooling down with an overlay,
 * and pauses the game. OnGUI draws the labels over those sprites, and OnTap, registered with the
 * map input manager, hit-tests the pass button and the enabled spells, calls the selection
 * callback with the spell or with null for a pass, then tears everything down in Deactivate. If no
 * spell is ready and the game option does not ask to show them, Activate reports null at once and
 * deactivates.
 */
using UnityEngine;
using System.Collections;
[AddComponentMenu("Combat Mode/UI/Spell Cast UI")]
public class SpellCastUI : MonoBehaviour, IInputObject
{
  public delegate void SpellSelectedCallback(CombatSpell chosenSpell);
  /// <summary>
  /// Layer values passed to SetDrawLayer, ordered background, spell sprite, recharge overlay,
  /// button.
  /// </summary>
  public enum DRAW_ORDER
  {
    INFO_BACKGROUND = 10,
    SPELL_SPRITE = 11,
    RECHARGE_OVERLAY = 12,
    BUTTON = 13
  };
  public SpriteManagerProxy _spriteManager;
  public InputManager _inputManager;
  public LayerMask _UILayer;
  public StretchBGSprite _passButtonSprite;
  public string _passButtonTextID;
  public string _disabledSpellOverlaySpriteName;
  public StretchBGSprite _background;
  public Rect _screenRectTwoRows;
  public Rect _screenRectOneRow;
  public Rect _relativeWarningRect;
  public Rect _passRectTwoRows;
  public Rect _passRectOneRow;
  public Rect _warningRectOneRow;
  public Rect _warningRectTwoRows;
  public Rect _overlayRectInset;

  public float _spriteScale = 1f;
  public float _paddingX;
  public float _paddingY;

  public float _textLineHeight = 24f;

  /// <summary>
  /// Widest row the layout plans for; button spacing and background width are reduced by the
  /// columns a row leaves unused below this.
  /// </summary>
  const int SPELLS_PER_ROW = 5;
  // [first row, second row]
  private int[][] rowsAndColumns = new int[][]{new int[]{1,0}, new int[]{2,0}, new int[]{3,0}, new int[]{2,2}, new int[]{2,3}, new int[]{3,3}, new int[]{3,4}, new int[]{4,4}, new int[]{4,5}, new int[]{5,5}, new int[]{5,6}, new int[]{6,6}};


  /// <summary>
  /// Rect is a struct, so copying the inspector rect here and then shifting and narrowing it in
  /// Activate leaves the inspector values unchanged between activations.
  /// </summary>
  private Rect _bgRect;
  private Rect _passRect;
  private bool _showWarning;
  private string _warningString;
    
  /// <summary>
  /// True between Activate and Deactivate; gates the OnGUI drawing and makes the input handlers
  /// claim input.
  /// </summary>
  private bool _active;
  private int _priority = 10;
  private ArrayList _spellButtons;

  //callback
  private SpellSelectedCallback _onSpellSelected;

  /// <summary>
  /// Per-spell layout and state: the type and name rects sit below the sprite, and _enabled is
  /// false while the spell is cooling down.
  /// </summary>
  [System.Serializable]
  private class SpellButton
  {
    public CombatSpell _spell;

    public Sprite _sprite;
    public Sprite _disabledSpriteOverlay;

    public Rect _spriteScreenRect;
    public Rect _textScreenRect;
    public Rect _typeScreenRect;
    public Rect _cooldownScreenRect;

    public string type;

    public bool _enabled = true;

    public SpellButton(CombatSpell spell)
    {
      _spell = spell;
    }
  }

  #region MonoBehaviour status functions

  /// <summary>
  /// Registers for input only when a map mode manager exists; otherwise the component disables
  /// itself, which runs OnDisable with _inputManager possibly unset, hence the null check there.
  /// </summary>
  private void OnEnable()
  {
    if(MapModeManager.GetInstance() != null)
    {
      _inputManager = MapModeManager.GetInstance().mapInputProxy._inputManager;
      _inputManager.RegisterInputObject(this);
    }
    else // disable the castUI if the map input proxy doesn't exist
    {
      enabled = false;
    }
  }

  private void OnDisable()
  {
    if(_inputManager != null) _inputManager.UnregisterInputObject(this);
  }

  private Faction _faction;

  private void Awake()
  {
    //Don't setup stuff we don't want to do over and over again
  }
  #endregion

  #region public functionality
  /// <summary>
  /// Expects between one and twelve spells, since spells[0] sizes every sprite and count - 1
  /// indexes rowsAndColumns; null entries are skipped but still count toward the row layout.
  /// </summary>
  public void Activate(ArrayList spells, Faction faction, SpellSelectedCallback onSpellSelected)
  {
    //take the screen width and height and subtract the current width to get an offset
    float xOffset = Screen.width - Platform.GetInstance().screenWidth;
    float yOffset = Screen.height - Platform.GetInstance().screenHeight;
    float halfX = xOffset / 2f;
    float halfY = yOffset / 2f;
    _active = true;
    _faction = faction;
    _onSpellSelected = onSpellSelected;

    _spellButtons = new ArrayList();

    int count = spells.Count;
    int numCooled = 0;
    //determine which screen rect we want to use.  If we have four or more, we'll use the two row system.
    if(count >= 4)
    {
      _bgRect = _screenRectTwoRows;
      _passRect = _passRectTwoRows;
      _warningScreenRect = _warningRectTwoRows;
    }
    else
    {
      _bgRect = _screenRectOneRow;
      _passRect = _passRectOneRow;
      _warningScreenRect = _warningRectOneRow;
    }
    //add offsets
    _warningScreenRect.x += halfX;
    _warningScreenRect.y += halfY;

    _passRect.x += halfX;
    _passRect.y += halfY;

    //create spells
    CombatSpell spell = spells[0] as CombatSpell;
    float spriteSX = spell.spriteCoords.width * _spriteScale;
    float spriteSY = spell.spriteCoords.height * _spriteScale;

    // Entry count - 1 gives the spells per row; e.g. 5 spells give {2,3}, two on the first row and
    // three on the second.
    int[] numColsRows = rowsAndColumns[count - 1];
    // row1 and col1 count down the spells still to place in the first and second rows, while row2
    // and col2 keep the full row counts.
    int row1 = numColsRows[0];
    int row2 = numColsRows[0];
    int col1 = numColsRows[1];
    int col2 = numColsRows[1];

    for(int i = 0; i < count; i++)
    {
      CombatSpell currentSpell = spells[i] as CombatSpell;
      if(currentSpell == null) continue;
      //determine row and col we're looking at
      int rowIdx = 0;
      int currentCol = row2;
      int currentPos = row1;
      // Once the first row is used up, the spells go on the second row; with {2,3}, spells 0 and 1
      // take row 0 at positions 2 and 1, and spells 2 to 4 take row 1 at positions 3, 2 and 1.
      if(row1 <= 0)
      {
        rowIdx = 1;
        currentCol = col2;
        currentPos = col1;
      }
      //calculate the xPos of this sprite button
      float spriteW = spriteSX;
      float spriteH = spriteSY;
      // spriteX is the width the row leaves unused, and half of it offsets the row to center it;
      // e.g. two 64-wide sprites with padding 10 give (3×64)+(2×10)=212, and each later position
      // moves right by one sprite plus padding.
      float spriteX = ((SPELLS_PER_ROW-currentCol) * spriteSX) + (Mathf.Clamp(SPELLS_PER_ROW - 1 - numColsRows[rowIdx], 0, SPELLS_PER_ROW) * _paddingX);
      //get the center of our sprite within the button's x boundaries, starting from the left
      float xPos = (halfX + _bgRect.x + (_paddingX/2f)) + (spriteX/2f) +  spriteW * (currentCol - currentPos) + _paddingX*(1+currentCol - currentPos);


      // Second-row buttons drop by one sprite height plus _paddingY.
      float yPos = halfY + _bgRect.y + (_paddingY / 8f) + (rowIdx * (spriteH + _paddingY));
      
      SpellButton button = new SpellButton(currentSpell);
      button._spriteScreenRect = new Rect(xPos, yPos, spriteW, spriteH);

      // Each button gets its own child GameObject and sprite, both removed again in Deactivate.
      button._sprite = AddSprite(button._spriteScreenRect, currentSpell.spriteCoords, currentSpell.name + " button", DRAW_ORDER.SPELL_SPRITE, true);
      // Special abilities are labelled as combat spells, all others as monolith spells.
      button.type = StringTable.GetString(currentSpell.isSpecialAbility ? "SPELLCAST.COMBAT_SPELL" : "SPELLCAST.MONOLITH_SPELL");
      //set up rects for modifying the text
      button._cooldownScreenRect = new Rect(button._spriteScreenRect.x + (spriteW / 4f), button._spriteScreenRect.y + (spriteH/3f),
                                            button._spriteScreenRect.width - (spriteW/3f), button._spriteScreenRect.height - (spriteH/3f));
      // The type label spans the sprite plus half the padding on each side directly below it, and
      // the name label sits one text line lower.
      button._typeScreenRect = new Rect(button._spriteScreenRect.x - (_paddingX / 2f), button._spriteScreenRect.y + spriteH,
                                        button._spriteScreenRect.width + _paddingX, _textLineHeight);
      button._textScreenRect = button._typeScreenRect;
      button._textScreenRect.y = button._typeScreenRect.yMax;



      //handle enabling / disabling spells:

      int timeSinceCooled = _faction.GetTurnsUntilCooledDown(currentSpell);
      // Zero turns left means ready; any other value disables the button and adds a recharge
      // overlay inset by _overlayRectInset on every side.
      if(timeSinceCooled == 0)
      {
        numCooled++;
        button._enabled = true;
      }
      else
      {
        button._enabled = false;
        Rect overlayRect = new Rect(button._spriteScreenRect.x + _overlayRectInset.x, button._spriteScreenRect.y+_overlayRectInset.y,
                                    button._spriteScreenRect.width - (2 * _overlayRectInset.x), button._spriteScreenRect.height - (2 * _overlayRectInset.y));
        button._disabledSpriteOverlay = AddSprite(overlayRect, UIAtlasGenRects.Rectangle(_disabledSpellOverlaySpriteName), currentSpell.name + " overlay", DRAW_ORDER.RECHARGE_OVERLAY, true);
      }

      _spellButtons.Add(button);

      // Count down the current row so the next spell takes the next position, switching to the
      // second row once the first reaches zero.
      if(row1 <= 0) col1--;
      else row1--;
    }
    _showWarning = false;
    // With nothing castable the warning label is turned on.
    if(numCooled == 0)
    {
      _showWarning = true;
      _passButtonString = StringTable.GetString("SPELLCAST.OK");
      _warningString = StringTable.GetString("SPELLCAST.WARNING");
    }
    //set bgRect dimensions based on the max number in a single row
    int maxInRow = Mathf.Max(numColsRows[0], numColsRows[1]);
    // Width the widest row leaves unused; the background narrows by it and moves right by half of
    // it to stay centered. E.g. widest row 3, sprite 64, padding 10: (2×64)+(2×10)=148, so the
    // width drops by 148 and x moves by 74 plus halfX.
    float sizeMod = ((SPELLS_PER_ROW - maxInRow) * spriteSX) + (Mathf.Clamp(SPELLS_PER_ROW - maxInRow, 0, SPELLS_PER_ROW) * _paddingX);

    _bgRect.x += (sizeMod/2f) + halfX;
    _bgRect.y += halfY;
    _bgRect.width -= sizeMod;

    //if the warning box is bigger than the BG
    if(_showWarning && _bgRect.width < _warningScreenRect.width)
    {
      // The background takes the warning's width and moves left by half the difference, keeping
      // the same center.
      float diff = _warningScreenRect.width - _bgRect.width;
      _bgRect.width = _warningScreenRect.width;
      _bgRect.x -= diff / 2f;
    }

    _background.ShowBGSprite(_spriteManager, gameObject, _UILayer, (int)DRAW_ORDER.INFO_BACKGROUND, _bgRect);

    _passButtonString = StringTable.GetString("SPELLCAST.PASS");
    _passButtonSprite.ShowBGSprite(_spriteManager, gameObject, _UILayer, (int)DRAW_ORDER.BUTTON, _passRect);

    // Pauses the game until Deactivate sets this back.
    GameManager.isGameRunning = false;

    //if none of the spells could be cast send it right back, unless the user opted for it
    if(numCooled == 0 && !GameOptions.GetInstance().showSpellsIfNoneAvailable)
    {
      // A null selection means nothing is cast, the same as pressing pass.
      if(_onSpellSelected != null) _onSpellSelected(null);
      Deactivate();
    }
  }
  #endregion

  #region private functionality

  /// <summary>
  /// Hides both backgrounds, destroys each button's sprite object and overlay, clears the list and
  /// resumes the game; _spellButtons is built only in Activate, so Activate must run first.
  /// </summary>
  private void Deactivate()
  {
    _passButtonSprite.HideBGSprite();
    _background.HideBGSprite();
    foreach(SpellButton button in _spellButtons)
    {
      Object.Destroy(button._sprite.client.gameObject);
      _spriteManager.RemoveSprite(button._sprite);
      if(button._disabledSpriteOverlay != null)
      {
        Object.Destroy(button._disabledSpriteOverlay.client.gameObject);
        _spriteManager.RemoveSprite(button._disabledSpriteOverlay);
      }
    }
    _spellButtons.Clear();
    _active = false;
    GameManager.isGameRunning = true;
  }

  ///
  /// Converts the rectangle to proper pixels
  /// 
  /// <returns>The screen sprite reference</returns>
  /// <param name="screenRect">Screen rect.</param>
  /// <param name="uvCoords">Uv coords.</param>
  private Sprite AddSprite(Rect screenRect, Rect uvCoords, string objName, DRAW_ORDER drawOrder, bool scale)
  {
    //unify coordinates in terms of the actual screen width to work in pixels, this is especially beneficial for the AndroidUi as it is a
    //different resolution than the actual screen
    if(!scale)
    {
      // When not scaling, the sprite takes its atlas size times the width ratio and is centered
      // inside screenRect.
      float xScale = Screen.width / Platform.GetInstance().screenWidth;
      screenRect.x += (screenRect.width - Mathf.Abs(uvCoords.width*xScale)) / 2f;
      screenRect.y += (screenRect.height - (uvCoords.height*xScale)) / 2f;
      screenRect.width = uvCoords.width * xScale;
      screenRect.height = uvCoords.height * xScale;
    }
    GameObject spell = new GameObject(objName);
    spell.transform.parent = gameObject.transform;
    //draw from top left...
    spell.transform.position = new Vector3(screenRect.x + ((screenRect.width - Screen.width) / 2f), ((Screen.height - screenRect.height) / 2f) - screenRect.y, 10f);
    // Uses the lowest layer set in _UILayer; with no bit set the object keeps its default layer.
    for(int i = 0; i < sizeof(int) * 8; i++)
    {
      if((_UILayer.value & (1 << i)) == (1 << i))
      {
        spell.layer = i;
        break;
      }
    }
    // The atlas rect is passed as truncated integers, with uvCoords.yMax as its vertical
    // coordinate.
    Sprite spellSprite = _spriteManager.AddSprite(spell, screenRect.width, screenRect.height, (int)uvCoords.x, (int)uvCoords.yMax, (int)uvCoords.width, (int)uvCoords.height, false);
    spellSprite.SetDrawLayer((int)drawOrder);
    return spellSprite;
  }
  #endregion

  #region GUI Functions
  string _passButtonString;
  Rect _warningScreenRect;
  void OnGUI()
  {
    if(_active)
    {
      // Falls back to the inspector text ID when Activate has not set a label.
      if(_passButtonString == null)
      {
        _passButtonString = StringTable.GetString(_passButtonTextID);
      }
      FontManager.GUIDropShadowLabel(_passRect, _passButtonString, FontManager.buttonStyle, Color.black, Color.white);
      foreach(SpellButton button in _spellButtons)
      {
        Color textColor = Color.white;
        // A cooling spell shows its remaining turns in large text over the sprite, read from the
        // faction each frame, and its labels turn grey.
        if(!button._enabled)
        {
          Rect textRect = button._cooldownScreenRect;
          int turns = _faction.GetTurnsUntilCooledDown(button._spell);
          FontManager.GUIDropShadowLabel(textRect, turns.ToString(), FontManager.headingStyleJumbo, Color.black, Color.white);
          textColor = Color.gray;
        }

        FontManager.GUIDropShadowLabel(button._textScreenRect, StringTable.GetString(button._spell.coreName), FontManager.subheadingStyle, Color.black, textColor);
        FontManager.GUIDropShadowLabel(button._typeScreenRect, button.type, FontManager.subheadingStyle, Color.black, textColor);

      }
      if(_showWarning) FontManager.GUIDropShadowLabel(_warningScreenRect, _warningString, FontManager.subheadingStyle, Color.black, Color.white);
    }
  }
  #endregion

  #region IInputObject Members

  public int priority
  {
    get{return _priority;}
    set{_priority = value;}
  }

  public bool OnTap (int numTaps, Vector2 pos)
  {
    //_active => bg is showing, clicking anywhere is bad
    if(!_active) return false;
    bool consumed = false;
    Vector2 guiPos = pos;
    // Tap positions count y from the bottom, while the button rects were laid out from the top, so
    // y is flipped before hit-testing.
    guiPos.y = Screen.height - guiPos.y;
    if(_passRect.Contains(guiPos))
    {
      if(_onSpellSelected != null) _onSpellSelected(null);
      consumed = true;
    }
    if(!consumed)
    {
      //if we're still processing, check the spells
      foreach(SpellButton spellButton in _spellButtons)
      {
        if(!spellButton._enabled) continue; //ignore cooldown spells
        if(spellButton._spriteScreenRect.Contains(guiPos))
        {
          if(_onSpellSelected != null) _onSpellSelected(spellButton._spell);
          consumed = true;
          break;
        }
      }
    }
    // Every tap is claimed while active, even one that hits nothing, which keeps the picker modal;
    // only a hit on pass or an enabled spell closes it.
    if(consumed) Deactivate();
    return true;
  }

  /// <summary>
  /// Drags are claimed while active so nothing behind the picker reacts, and passed on otherwise.
  /// </summary>
  public bool UpdateDrag (int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
  {
    //do nothing!
    return _active;
  }

  public bool OnDragBegan (int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
  {
    //do nothing!
    return _active;
  }

  public bool OnDragEnded (int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
  {
    //do nothing!
    return _active;
  }

  public bool OnDragCanceled ()
  {
    //do nothing!
    return _active;
  }
  #endregion
}
