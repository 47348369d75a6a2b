/*
 * Draws a quarter-circle spell menu in the bottom-left screen corner and turns taps on it into
 * spell casts and page changes. Spell items sit in a fixed array of numActiveItems × numPages
 * slots, and an item's goal angle comes from its slot minus _firstActiveItem. Update turns each
 * item's currentAngle down toward that goal. A tap on the ring asks the item to cast; on success
 * Update slides it to castOffSpellCoords and shows the casting fill until FinishSpell starts a
 * recovery slide back onto the ring. The inner context button is created in Start with this bar as
 * its action, and DoAction pages through the slots.
 */
using UnityEngine;
using System;
using System.Collections;

public class RotaryMenuBar : MonoBehaviour, IInputObject, IContextButtonAction
{
	public InputManager inputManager;
    public SpriteManagerProxy spriteManager;

    public GameObject spellMenuItemPrefab;
    public Vector2 spellIconSize;

    public Rect rotaryBackgroundCoords;

    public Rect changePageIconCoords;

    public Rect castOffSpellCoords;

    /// <summary>
    /// Fixed-size list of slots filled with nulls in Awake; a null entry is an empty slot, and slot
    /// i belongs to page i / numActiveItems.
    /// </summary>
    protected ArrayList _spellMenuItems;
    protected ContextButtonItem _contextButtonItem;

    protected int _numSpells;
    protected bool _bMoving;

	/// <summary>
	/// Slot index of the first item on the visible page; it starts at 0 and ChangePages keeps it a
	/// multiple of numActiveItems, from 0 up to (numPages − 1) × numActiveItems.
	/// </summary>
	protected int _firstActiveItem;

    /// <summary>
    /// Rotary centre in the y-flipped screen frame, (0, Screen.height), the same frame the tap
    /// handler compares against.
    /// </summary>
    protected Vector2 _rotaryCenterScreenPos;
    /// <summary>
    /// The same corner in screen-centred world coordinates, used to aim icons away from the centre.
    /// </summary>
    protected Vector3 _rotaryCenterWorldPos;

    /// <summary>
    /// Angular spacing of the visible items. With numActiveItems 3 it is π/6, so the three visible
    /// slots sit at π/12, π/4 and 5π/12.
    /// </summary>
    protected float _angleBetween;

    protected bool _buttonsLocked = false;

    protected float _timeSinceCast;
    protected float _timeSinceCastRecover;
    protected Vector2 _castStartPosition;
    protected Quaternion _castStartRotation;

	/// <summary>
	/// Only the lowest layer set in this mask is given to the created objects; with an empty mask
	/// they keep the layer they were created with.
	/// </summary>
	public LayerMask UILayer = 0;

    public int mainIconRadius = 30;
    public int rotaryRadius = 120;
    public int numActiveItems = 3;
    public int numPages = 4;
    public int rotarySpeed = 90;
    public float percentCardsVisible = 0.5f;
    public float timeToCastOff = 1.0f;
    public float castRecoveryTime = 0.5f;

    /// <summary>
    /// Slot of the item flying to or held at the cast-off position, or −1; the tap handler starts a
    /// new cast only while this is −1.
    /// </summary>
    protected int _castSpellIndex = -1;
    /// <summary>
    /// Slot of the item sliding back onto the ring after FinishSpell, or −1.
    /// </summary>
    protected int _castRecoveryIndex = -1;

    protected int _priority = 10;

    public RotaryMenuBar()
    {
    }

    bool IInputObject.OnTap(int numTaps, Vector2 pos)
    {
        bool bConsume = false;
        if (numTaps == 1)
        {
            // flip y
            Vector2 flippedPos = pos;
            // Flipping puts the tap in the same frame as _rotaryCenterScreenPos, which sits at y =
            // Screen.height.
            flippedPos.y = Screen.height - flippedPos.y;

            float dist = Vector2.Distance(_rotaryCenterScreenPos, flippedPos);
            // The inner disc belongs to the context button, and a band one icon height wide around
            // rotaryRadius belongs to the spells. With rotaryRadius 120 and icon height 60,
            // distances under 90 hit the button and 90 to 150 hit the ring; farther taps hit
            // nothing.
            if (dist < rotaryRadius - spellIconSize.y / 2)
            {
                // tapped the main context button
                if (_contextButtonItem != null)
                {
                    _contextButtonItem.OnTap(pos);
					bConsume = true;
				}
            }
            else if (dist < rotaryRadius + spellIconSize.y / 2)
            {
                // tapped a spell item
                float angle = GetAngleForPos(flippedPos, dist);
                // Only items on the visible page can be hit. GetSpellIndexFromAngle returns −1
                // when no item's current angle lies within half a spacing.
                int index = GetSpellIndexFromAngle(angle);
                if (index >= 0 && index >= _firstActiveItem && index < _firstActiveItem + numActiveItems)
                {
                    RotaryMenuItemSpell spellItem = _spellMenuItems[index] as RotaryMenuItemSpell;
                    if (spellItem != null)
                    {
                        // A new cast starts only when none is in flight and the bar is unlocked;
                        // the tap is consumed either way.
                        if (_castSpellIndex == -1 && !_buttonsLocked)
                        {
                            if (spellItem.OnTap(pos))
                            {
                                // Records the starting place and rotation so that Update can
                                // interpolate from here to the cast-off spot.
                                _castSpellIndex = index;
                                _castStartPosition = spellItem.screenPosition;
                                _castStartRotation = spellItem.transform.rotation;

                                _timeSinceCast = 0.0f;
                            }
                        }

						bConsume = true;
                    }
                }
            }
        }

        // Set on every tap, whatever was hit, so Update re-checks every item's angle on the next
        // frame.
        _bMoving = true;

		return bConsume;
    }

    /// <summary>
    /// The bar ignores drags: each drag handler returns false and leaves them unconsumed.
    /// </summary>
    bool IInputObject.OnDragBegan(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
    {
        return false;
    }

    bool IInputObject.OnDragEnded(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
    {
        return false;
    }

    bool IInputObject.OnDragCanceled()
    {
        return false;
    }

    bool IInputObject.UpdateDrag(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
    {
        return false;
    }

    public int priority
    {
        get { return _priority; }
        set { _priority = value; }
    }

    void Awake()
    {
        // ArrayList(n) only reserves room, so the loop adds n nulls to make Count match and let
        // AddSpell assign by index. With 3 items and 4 pages that gives 12 slots.
        _spellMenuItems = new ArrayList(numActiveItems * numPages);
        for (int i = 0; i < _spellMenuItems.Capacity; ++i)
        {
            _spellMenuItems.Add(null);
        }

        _bMoving = false;

		_firstActiveItem = 0;

        _rotaryCenterScreenPos = new Vector2(0.0f, Screen.height);
        _rotaryCenterWorldPos = new Vector3(-Screen.width/2.0f, -Screen.height/2.0f, 10.0f);

        _angleBetween = Mathf.PI / 2.0f / numActiveItems;
    }

    // Use this for initialization
    void Start()
    {
        inputManager.RegisterInputObject(this);

        // add the background image
        GameObject bg = new GameObject("RotaryMenuBG");
        bg.transform.parent = gameObject.transform;
        // Offsets by half the background's size so its lower-left corner lands on the screen's
        // lower-left in the screen-centred world frame, at z 11 against the icons' z 10.
        bg.transform.position = new Vector3((rotaryBackgroundCoords.width - Screen.width)/2.0f,
                                            (rotaryBackgroundCoords.height - Screen.height)/2.0f,
                                            11.0f);
		//Set the layer
		for(int i = 0; i < sizeof(int) * 8; i++){

			// Picks the lowest bit set in UILayer as the layer; with an empty mask the loop finds
			// nothing and the layer stays unchanged.
			if ( ((1 << i) & UILayer.value) == (1 << i)){
				bg.layer = i;
				break;
			}

		}

        Sprite rotaryBG = spriteManager.AddSprite(bg, rotaryBackgroundCoords.width, rotaryBackgroundCoords.height,
            (int)rotaryBackgroundCoords.x, (int)rotaryBackgroundCoords.yMax, (int)rotaryBackgroundCoords.width, (int)rotaryBackgroundCoords.height, false);
        rotaryBG.SetDrawLayer((int)DRAW_ORDER.BACKGROUND);

        // add the main context button
        SetContextButton(this, changePageIconCoords);
    }

    /// <summary>
    /// Unity never calls a method named Destroy as a message (the callback is OnDestroy), so
    /// OnDestroy forwards to it.
    /// </summary>
    void Destroy()
    {
        inputManager.UnregisterInputObject(this);
    }

    void OnDestroy()
    {
        Destroy();
    }

    // Update is called once per frame
    void Update()
    {
        // do any spin anim if need be
        if (_bMoving)
        {
            // Cleared first and set again below by any item still short of its goal, so the spin
            // stops by itself once every item arrives.
            _bMoving = false;

            // update the positions of the cards
            float angleDelta = rotarySpeed * Mathf.PI / 180.0f * Time.deltaTime;
            for (int i = 0; i < _spellMenuItems.Count; ++i)
            {
                RotaryMenuItemSpell spellItem = _spellMenuItems[i] as RotaryMenuItemSpell;
                if (spellItem != null)
                {
                    // Items only turn toward smaller angles. When the goal is above the current
                    // angle the gap wraps by 2π, so the item goes the long way round until
                    // currentAngle reaches goal − 2π, then snaps to the goal: going from π/12 to
                    // π/4 it travels 11π/6.
                    float dist = spellItem.currentAngle - spellItem.goalAngle;
                    if (dist < 0.0f)
                    {
                        dist += Mathf.PI * 2.0f;
                    }
                    if (dist > angleDelta)
                    {
                        // still moving
                        spellItem.bMoving = true;
                        spellItem.currentAngle -= angleDelta;

                        // The item being cast keeps turning in angle but stays where the cast
                        // animation puts it, so recovery brings it back at its up-to-date angle.
                        if (i != _castSpellIndex)
                        {
                            Vector2 pos = GetPosForAngle(spellItem.currentAngle);
                            MoveItemToPos(spellItem, spellItem.currentAngle, pos, true);
                        }


                        _bMoving = true;
                    }
                    else if (spellItem.bMoving)
                    {
                        // Within one step of the goal: snap exactly onto it and clear the item's
                        // flag. An item already at rest skips this branch.
                        spellItem.currentAngle = spellItem.goalAngle;

                        if (i != _castSpellIndex)
                        {
                            Vector2 pos = GetPosForAngle(spellItem.currentAngle);
                            MoveItemToPos(spellItem, spellItem.currentAngle, pos, true);
                        }

                        spellItem.bMoving = false;
                    }
                }
            }
        }

        // grow the mana bar
        if (GameManager.isGameRunning && _castSpellIndex != -1)
        {
            _timeSinceCast += Time.deltaTime;
            RotaryMenuItemSpell spellItem = _spellMenuItems[_castSpellIndex] as RotaryMenuItemSpell;
            if (_timeSinceCast < timeToCastOff)
            {
                // Moves linearly over timeToCastOff seconds to the centre of castOffSpellCoords,
                // turning the icon upright at the same rate; after that time the item is held
                // there.
                float percentToMove = _timeSinceCast / timeToCastOff;

                Vector2 movePos;
                movePos.x = Mathf.Lerp(_castStartPosition.x, castOffSpellCoords.x + castOffSpellCoords.width / 2, percentToMove);
                movePos.y = Mathf.Lerp(_castStartPosition.y, castOffSpellCoords.y + castOffSpellCoords.height / 2, percentToMove);

                spellItem.transform.rotation = Quaternion.Lerp(_castStartRotation, Quaternion.LookRotation(Vector3.forward, Vector3.up), percentToMove);

                MoveItemToPos(spellItem, spellItem.currentAngle, movePos, false);
            }
            else
            {
                Vector2 movePos;
                movePos.x = castOffSpellCoords.x + castOffSpellCoords.width / 2;
                movePos.y = castOffSpellCoords.y + castOffSpellCoords.height / 2;

                spellItem.transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);

                MoveItemToPos(spellItem, spellItem.currentAngle, movePos, false);
            }

            float pctFill = 0.0f;
            // fillPercent changes only when GetCastingState returns true; otherwise it keeps its
            // last value.
            if (spellItem.spellCaster.GetCastingState(spellItem.spellID, out pctFill))
            {
                spellItem.fillPercent = pctFill;
            }
        }

        // return the mana bar to the circle
        if (_castRecoveryIndex != -1)
        {
            _timeSinceCastRecover += Time.deltaTime;
            RotaryMenuItemSpell spellItem = _spellMenuItems[_castRecoveryIndex] as RotaryMenuItemSpell;
            if (_timeSinceCastRecover < castRecoveryTime)
            {
                float percentToMove = _timeSinceCastRecover / castRecoveryTime;

                // Slides outward along the item's current angle, from one icon height inside the
                // ring out to the ring. With rotaryRadius 120 and icon height 60, halfway through
                // it is 90 from the centre.
                float dist = Mathf.Lerp(rotaryRadius - spellIconSize.y, rotaryRadius, percentToMove);

                Vector2 movePos;
                movePos.x = _rotaryCenterScreenPos.x + dist * Mathf.Cos(spellItem.currentAngle);
                movePos.y = _rotaryCenterScreenPos.y - dist * Mathf.Sin(spellItem.currentAngle);

                MoveItemToPos(spellItem, spellItem.currentAngle, movePos, true);
            }
            else
            {
                // Recovery ends by clearing the index and placing the item exactly on the ring.
                _castRecoveryIndex = -1;

                Vector2 movePos = GetPosForAngle(spellItem.currentAngle);
                MoveItemToPos(spellItem, spellItem.currentAngle, movePos, true);
            }
        }
    }

    /// <summary>
    /// Places a new icon for newSpell in slot index and returns it, or logs an error and returns
    /// null when the index is out of range or the slot is taken. The icon starts at its slot angle
    /// with an equal goalAngle, so it doesn't spin in. Slots off the visible page get angles past
    /// the quarter circle: with 3 per page and page 0 showing, slot 5 sits at 11π/12.
    /// </summary>
    public RotaryMenuItem AddSpell(Spell newSpell, int index, ISpellCaster spellCaster)
    {
        if (index < 0 || index >= _spellMenuItems.Count)
        {
            Debug.LogError("RotaryMenuBar.AddSpell: " + index + " is out of range!");
            return null;
        }
        if (_spellMenuItems[index] != null)
        {
            Debug.LogError("RotaryMenuBar.AddSpell: there is already a spell at index " + index + "!");
            return null;
        }
        
        GameObject o = Instantiate(spellMenuItemPrefab) as GameObject;
        o.name = "SPELL";
        RotaryMenuItemSpell spellItem = o.GetComponent(typeof(RotaryMenuItemSpell)) as RotaryMenuItemSpell;
        o.transform.parent = gameObject.transform;
        Transform spellTrans = o.transform;
        spellTrans.position = new Vector3((spellIconSize.x - Screen.width)/2, (Screen.height - spellIconSize.y)/2, 10);

		//Set the layer
		for(int i = 0; i < sizeof(int) * 8; i++){
			if ( ((1 << i) & UILayer.value) == (1 << i)){
				o.layer = i;
				break;
			}
		}
        
        spellItem.spellID = newSpell.ID;
        spellItem.iconCoords = newSpell.spriteCoords;
        spellItem.iconCoordsDisabled = newSpell.spriteCoordsDisabled;
        spellItem.spellCaster = spellCaster;
        // screenPosition and lowerRight give the icon the size spellIconSize, which MoveItemToPos
        // keeps when it moves the icon.
        spellItem.screenPosition = Vector2.zero;
        spellItem.lowerRight = new Vector2(spellIconSize.x, spellIconSize.y);
        // Both coordinate rects must be set before InitializeSprites, which builds the sprites
        // from them; a fill of 1 shows the whole overlay.
        spellItem.InitializeSprites(spriteManager, 1.0f);

        _spellMenuItems[index] = spellItem;
        _numSpells++;

        // position the icon
        float angle = GetAngleForItemIndex(index);
        Vector2 pos = GetPosForAngle(angle);

        MoveItemToPos(spellItem, angle, pos, true);
        spellItem.goalAngle = angle;

        return spellItem;
    }

    /// <summary>
    /// Removes the first item whose spell ID matches, dropping it from any cast or recovery in
    /// progress; it does nothing if none matches. Goal angles depend only on slot and
    /// _firstActiveItem, so the other items' goals stay as they were.
    /// </summary>
    public void RemoveSpell(eSpell spellID)
    {
        bool bFound = false;
        for (int i = 0; i < _spellMenuItems.Count; ++i)
        {
            RotaryMenuItemSpell spellItem = _spellMenuItems[i] as RotaryMenuItemSpell;
            if (spellItem != null && spellItem.spellID == spellID)
            {
                _spellMenuItems[i] = null;
                if (i == _castSpellIndex) _castSpellIndex = -1;
                if (i == _castRecoveryIndex) _castRecoveryIndex = -1;
                spriteManager.RemoveSprite(spellItem.sprite);
                // The one-argument call is UnityEngine.Object.Destroy, not this class's
                // parameterless Destroy.
                Destroy(spellItem.gameObject);
                _numSpells--;

                bFound = true;
                break;
            }
        }

        if (bFound)
        {
            // update all the goalAngles
            UpdateAllItemPositions();
            _bMoving = true;
        }
    }

    /// <summary>
    /// While locked, OnTap starts no new casts. Locking also sets every item's fill to zero;
    /// unlocking leaves the fill as it is.
    /// </summary>
    public void SetRotaryLocked(bool locked)
    {
        _buttonsLocked = locked;

        if (_buttonsLocked)
        {
            // empty the fill of every item
            foreach (RotaryMenuItemSpell spellItem in _spellMenuItems)
            {
                if (spellItem != null)
                {
                    spellItem.fillPercent = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// Replaces any current context button with a new one cut from iconDimensions in the sprite
    /// sheet, drawn as a square of side 2 × mainIconRadius, and stores buttonAction on it.
    /// </summary>
    public void SetContextButton(IContextButtonAction buttonAction, Rect iconDimensions)
    {
        if (_contextButtonItem != null)
        {
            // kill it
            spriteManager.RemoveSprite(_contextButtonItem.sprite);
            Destroy(_contextButtonItem.gameObject);
        }

        GameObject o = new GameObject("RotaryContextButton");
        _contextButtonItem = o.AddComponent(typeof(ContextButtonItem)) as ContextButtonItem;
        o.transform.parent = gameObject.transform;
        // Centred mainIconRadius + 9 units in from the left and bottom edges: with mainIconRadius
        // 30, a 60-unit square centred 39 from each edge.
        o.transform.position = new Vector3(mainIconRadius - Screen.width / 2.0f + 9, mainIconRadius - Screen.height / 2.0f + 9, 10);

		//Set the layer
		for(int i = 0; i < sizeof(int) * 8; i++){
			if ( ((1 << i) & UILayer.value) == (1 << i)){
				o.layer = i;
				break;
			}
		}

		Vector2 lowerLeftUV = spriteManager.PixelCoordToUVCoord((int)iconDimensions.x, (int)(iconDimensions.y + iconDimensions.height));
		Vector2 uvDimensions = spriteManager.PixelSpaceToUVSpace((int)iconDimensions.width, (int)iconDimensions.height);
		Sprite sprite = spriteManager.AddSprite(o, mainIconRadius * 2, mainIconRadius * 2, lowerLeftUV, uvDimensions, false);
        sprite.SetDrawLayer((int)DRAW_ORDER.BUTTON);

        _contextButtonItem.buttonAction = buttonAction;
        _contextButtonItem.sprite = sprite;
        _contextButtonItem.screenPosition = Vector2.zero;
        _contextButtonItem.lowerRight = new Vector2(mainIconRadius * 2, mainIconRadius * 2);
        _contextButtonItem.standardLowerLeftUV = lowerLeftUV;
        _contextButtonItem.standardLowerLeftUVDimensions = uvDimensions;
    }

    /// <summary>
    /// Ends the cast flight and starts the recovery slide for the same slot, restarting its timer;
    /// it does nothing when no cast is running.
    /// </summary>
    public void FinishSpell()
    {
        if (_castSpellIndex != -1)
        {
            _castRecoveryIndex = _castSpellIndex;
            _castSpellIndex = -1;
            _timeSinceCastRecover = 0.0f;
        }
    }

    /// <summary>
    /// Removes the current context button's sprite and object, if there is one.
    /// </summary>
    public void ClearContextButton()
    {
        if (_contextButtonItem != null)
        {
            // kill it
            spriteManager.RemoveSprite(_contextButtonItem.sprite);
            Destroy(_contextButtonItem.gameObject);
        }
    }

    /// <summary>
    /// Multiplies the slot's offset from the page start by the spacing and adds half a spacing to
    /// centre it. With 3 per page and _firstActiveItem 3, slot 4 gets π/6 + π/12 = π/4.
    /// </summary>
    protected float GetAngleForItemIndex(int itemIndex)
    {
        return (itemIndex - _firstActiveItem) * _angleBetween + _angleBetween / 2.0f;
    }

    /// <summary>
    /// Angle 0 points right along the bottom edge and π/2 points straight up, because y drops as
    /// the sine grows in this y-flipped frame.
    /// </summary>
    protected Vector2 GetPosForAngle(float angle)
    {
        Vector2 pos;
        pos.x = _rotaryCenterScreenPos.x + rotaryRadius * Mathf.Cos(angle);
        pos.y = _rotaryCenterScreenPos.y - rotaryRadius * Mathf.Sin(angle);
        return pos;
    }

    /// <summary>
    /// Inverts GetPosForAngle using only x: the acos of the horizontal offset over the distance,
    /// giving 0 to π.
    /// </summary>
    protected float GetAngleForPos(Vector2 pos, float distance)
    {
        return Mathf.Acos((pos.x - _rotaryCenterScreenPos.x) / distance);
    }

    /// <summary>
    /// Centres the item on newPos in screen pixels, keeps its width and height, and records angle
    /// as currentAngle. It then moves the sprite's object to the matching screen-centred world
    /// point with y flipped. With bRotate the icon's up axis points away from
    /// _rotaryCenterWorldPos, so ring icons face outward.
    /// </summary>
    protected void MoveItemToPos(RotaryMenuItem item, float angle, Vector2 newPos, bool bRotate)
    {
        Vector2 uvDimensions = item.lowerRight - item.screenPosition;
        item.screenPosition = newPos - new Vector2(spellIconSize.x / 2, spellIconSize.y / 2);
        item.lowerRight = item.screenPosition + uvDimensions;
        item.currentAngle = angle;

        Transform iconTrans = item.sprite.client.transform;

        float iconX = item.screenPosition.x + -Screen.width / 2.0f + uvDimensions.x / 2;
        float iconY = -item.screenPosition.y + Screen.height / 2.0f - uvDimensions.y / 2;

        iconTrans.position = new Vector3(iconX, iconY, iconTrans.position.z);

        if (bRotate)
        {
            Quaternion iconRot = iconTrans.rotation;
            iconRot.SetLookRotation(Vector3.forward, iconTrans.position - _rotaryCenterWorldPos);
            iconTrans.rotation = iconRot;
        }

        item.sprite.Transform();
        item.overlaySprite.Transform();
    }

    /// <summary>
    /// Returns the first non-empty visible slot whose current angle is within half a spacing of
    /// angle, or −1. With spacing π/6, an angle of 0.7 matches an item at π/4 (0.785) but not one
    /// at 5π/12 (1.309).
    /// </summary>
    protected int GetSpellIndexFromAngle(float angle)
    {
        int index = -1;
        for (int i = Mathf.Max(0, _firstActiveItem); i < _spellMenuItems.Count && i < _firstActiveItem + numActiveItems; ++i)
        {
            RotaryMenuItemSpell spellItem = _spellMenuItems[i] as RotaryMenuItemSpell;
            if (spellItem != null)
            {
                if (Mathf.Abs(angle - spellItem.currentAngle) < _angleBetween / 2.0f)
                {
                    index = i;
                    break;
                }
            }
        }
        return index;
    }

    /// <summary>
    /// Only sets goal angles; callers set _bMoving so that Update animates toward them.
    /// </summary>
    protected void UpdateAllItemPositions()
    {
        for (int i = 0; i < _spellMenuItems.Count; ++i)
        {
            RotaryMenuItemSpell spellItem = _spellMenuItems[i] as RotaryMenuItemSpell;
            if (spellItem != null)
            {
                float newAngle = GetAngleForItemIndex(i);
                spellItem.goalAngle = newAngle;
            }
        }
    }

	/// <summary>
	/// Advances to the next page, wrapping after the last, and recurses to skip empty pages; it
	/// returns at once when there are no spells, since only then could no page hold an item. With 3
	/// per page and 4 pages, from _firstActiveItem 9 it gives (9/3 + 1) % 4 × 3 = 0.
	/// </summary>
	protected void ChangePages()
	{
		if (_numSpells <= 0)
		{
			return;
		}

		_firstActiveItem = ((_firstActiveItem / numActiveItems) + 1) % numPages * numActiveItems;

        // Stays true when the new page holds no items.
        bool bOnlyOneFound = true;
        for (int i = _firstActiveItem; i < _firstActiveItem + numActiveItems; ++i)
        {
            if (i >= 0 && i < _spellMenuItems.Count)
            {
                if (_spellMenuItems[i] != null)
                {
                    bOnlyOneFound = false;
                }
            }
        }

        if (bOnlyOneFound)
        {
            ChangePages();
        }
        else
        {
            UpdateAllItemPositions();
            _bMoving = true;
        }
	}

    /// <summary>
    /// The bar's own context-button action: it moves to the next non-empty page.
    /// </summary>
    public void DoAction()
    {
        ChangePages();
    }

    /// <summary>
    /// Draw layers for the menu sprites; item icons use CARDS − 1 for their base sprite and CARDS
    /// for the fill overlay.
    /// </summary>
    public enum DRAW_ORDER
    {
        CARDS = 9,
        BACKGROUND = 10,
        BUTTON = 11,
    };
}
