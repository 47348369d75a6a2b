/*
 * A base MonoBehaviour for one detail page. The owning screen must set screenBase before Start
 * runs; if it does not, the object destroys itself, and otherwise Start calls the virtual
 * ShowPage. Assigning objectRef passes the GameObject on to SetSpecificObjectRef so a subclass can
 * pick out its component. GetDetailedTextInfo builds the page body from _detailedTextData, using
 * the object returned by GetDetailedInfoReference. The drag handlers move _scrollPos vertically
 * and damp any overscroll, and while no drag is active Update eases the position back inside the
 * content bounds.
 */
using UnityEngine;
using System;

public class DetailedInfoBase : MonoBehaviour, IDetailedInfo
{
    public DISStringData[] _detailedTextData;
    protected DetailedInfoScreen _screenBase;
    protected Vector2 _scrollPos;
    /// <summary>
    /// _scrollAreaRect is the visible window in screen space, and _virtualAreaRect is the full
    /// scrollable size. _scrollContentRect is the band inside the virtual area that Update pulls
    /// _scrollPos back into.
    /// </summary>
    protected Rect _scrollAreaRect;
    protected Rect _virtualAreaRect;
    protected Rect _scrollContentRect;

    private GameObject _objectRef;
    private Vector2 _lastDragPos;
    private bool _bDragging;

    public class SpellbookEntry : System.IComparable
    {
        public enum EntryType
        {
            MAP_ABILITY,
            COMBAT_ABILITY,
            MONOLITH_SPELL,
            IDOL,
            COMBAT_SUPPORT
        };

        public EntryType type;
        public string entryName;
        public string iconSpriteName;
        public string portraitSpriteName;
        public Squad spellOwner;
        public string descriptionStringID;

        public object referenceObject;
        public Rect entryHighlightScreenRect;
        public Rect entryTextRect;
        public Rect entrySpriteRect;
        public Rect entryDividerSpriteRect;
        public Sprite iconSprite;
        public Sprite dividerSprite;

        private DetailedInfoBase _spellbook;

        public SpellbookEntry(DetailedInfoBase parent)
        {
            _spellbook = parent;
        }

        /// <summary>
        /// Entries sort first by EntryType declaration order, so MAP_ABILITY sorts first and
        /// COMBAT_SUPPORT last. Entries of the same type then sort by entryName.
        /// </summary>
        public int CompareTo(object obj)
        {
            SpellbookEntry that = obj as SpellbookEntry;

            if (this.type < that.type)
            {
                return -1;
            }
            else if (this.type > that.type)
            {
                return 1;
            }
            else
            {
                return this.entryName.CompareTo(that.entryName);
            }
        }

        /// <summary>
        /// Returns the group heading text for this entry. It reads text IDs from the parent's
        /// _screenBase, so that field must already be set.
        /// </summary>
        public string GetGroupingString()
        {
            switch (this.type)
            {
                case EntryType.MAP_ABILITY:
                    return StringTable.GetString(_spellbook._screenBase._textIDMapSpell);
                case EntryType.COMBAT_ABILITY:
                    return StringTable.GetString(_spellbook._screenBase._textIDCombatSpell);
                case EntryType.MONOLITH_SPELL:
                    return StringTable.GetString(_spellbook._screenBase._textIDMonolithSpell);
                case EntryType.IDOL:
                    return StringTable.GetString(_spellbook._screenBase._textIDIdol);
                case EntryType.COMBAT_SUPPORT:
                    return StringTable.GetString(_spellbook._screenBase._textIDSupportSpell);
                default:
                    return string.Empty;
            }
        }
    }

    public GameObject objectRef
    {
        get { return _objectRef; }
        // The setter hands the new object straight to the subclass hook, so a subclass caches its
        // component as soon as the reference is assigned.
        set
        {
            _objectRef = value;
            SetSpecificObjectRef(_objectRef);
        }
    }

    public DetailedInfoScreen screenBase
    {
        get { return _screenBase; }
        set { _screenBase = value; }
    }

    private void Start()
    {
        // Without a screen the page has no layout or text IDs, so it removes itself before
        // ShowPage could use the missing _screenBase.
        if (_screenBase == null)
        {
            Debug.LogWarning("DetailedInfoBase not initialized from DetailedInfoScreen - destroying GameObject");
            UnityEngine.Object.Destroy(gameObject);
            return;
        }

        ShowPage();
    }

    public virtual IDetailedInfoReference GetDetailedInfoReference()
    {
        return null;
    }

    public virtual void SetSpecificObjectRef(GameObject objectRef)
    {
    }

    public virtual void ShowPage()
    {
    }

    public virtual void ProcessTapInput(Vector2 screenPos)
    {
        // override this method to take action when the user taps on a spell book entry
    }

    protected string GetDetailedTextInfo()
    {
        IDetailedInfoReference detailedInfoRef = GetDetailedInfoReference();

        if (detailedInfoRef == null)
        {
            return "detailedInfoRef is not set";
        }

        string detailedTextInfo = string.Empty;
        // The placeholder text only survives when the array is empty, because the loop then
        // appends nothing to it.
        if (_detailedTextData.Length == 0)
        {
            detailedTextInfo = "To fill out this area, add to 'Detailed Text Data' field for this DIS type";
        }

        // check against condition and tag data to figure out if this entry should be shown or not
        foreach (DISStringData curData in _detailedTextData)
        {
            string textStringID = curData._stringID;

            // An ALWAYS entry always contributes its text. A HAS_TAG or NO_TAG entry contributes
            // only when the tag's presence matches its condition; otherwise its string ID is
            // cleared.
            if (curData._condition != DISStringData.DISStringCondition.ALWAYS)
            {
                string tag = curData._tagName;
                // The stored tag name may be a key that the reference object maps to its own tag.
                if (curData._useReferenceForTag)
                {
                    tag = detailedInfoRef.LookupTagForObject(tag);
                }

                bool hasTag = TagCollection.GetInstance().HasTag(tag);

                if ((hasTag && curData._condition == DISStringData.DISStringCondition.HAS_TAG) 
                    || (!hasTag && curData._condition == DISStringData.DISStringCondition.NO_TAG))
                {
                    // found matching condition to pick up this text string
                    if (curData._useReferenceForString)
                    {
                        textStringID = detailedInfoRef.LookupStringIDForObject(textStringID);
                    }
                }
                else
                {
                    textStringID = string.Empty;
                }
            }
            else if (curData._useReferenceForString)
            {
                textStringID = detailedInfoRef.LookupStringIDForObject(textStringID);
            }

            detailedTextInfo += StringTable.GetString(textStringID);
        }

        return detailedTextInfo;
    }

    protected virtual void Update()
    {
        if (!_bDragging)
        {
            // autoscroll results to keep scroll thumb within bounds
            float autoOffset = 0.0f;
            if (_scrollPos.y < _scrollContentRect.y)
            {
                autoOffset = _scrollContentRect.y - _scrollPos.y;
            }
            // This check runs second, so when content is shorter than the window and both tests
            // are true, the bottom correction wins.
            if (_scrollPos.y + _scrollAreaRect.height > _scrollContentRect.yMax)
            {
                autoOffset = -1.0f * (_scrollPos.y + _scrollAreaRect.height - _scrollContentRect.yMax);
            }
            // The correction is eased rather than applied at once. For example, with the content
            // starting at 20 and _scrollPos.y at 0, the offset is 20. At 60 fps it becomes 20 ×
            // 0.0167 × 15 ≈ 5, so about a quarter of the gap closes each frame.
            autoOffset *= Time.deltaTime * 15f;
            _scrollPos.y += autoOffset;
        }
    }

    public void HandleTap(Vector2 screenPos)
    {
        // Converts the screen position into content coordinates. For a tap at (300,250), an area
        // origin of (200,100) and a scroll of 40, the result is (100,190).
        Vector2 offsetPos = screenPos;
        offsetPos.x -= _scrollAreaRect.x;
        offsetPos.y -= _scrollAreaRect.y;
        offsetPos.y += _scrollPos.y;

        ProcessTapInput(offsetPos);
    }

    public void HandleDragBegan(Vector2 screenPos)
    {
        // A drag only starts when touch scrolling is enabled and the press lands inside the scroll
        // area.
        if (Platform.GetInstance().useTouchScroll)
        {
            if (_scrollAreaRect.Contains(screenPos))
            {
                _bDragging = true;
                _lastDragPos = screenPos;
            }
        }
    }

    public void HandleDragUpdate(Vector2 screenPos)
    {
        if (_bDragging)
        {
            // The offset is positive when the finger moves up, which raises _scrollPos.y.
            float dragOffset = _lastDragPos.y - screenPos.y;
            float padScrollingFactor = Platform.GetInstance().padScrollViews ? _screenBase._scrollAreaPadding : 0.0f;

            if (_scrollPos.y < _scrollContentRect.y)
            {
                // Overscroll past the content top is scaled by the padding and divided by e raised
                // to the overshoot, then clamped to ±|drag|. With a drag of 10, padding of 20 and
                // overshoot of 5, the result is 200/148.4 ≈ 1.35. If padding is off, the factor is
                // 0 and the drag stops moving the page in overscroll.
                dragOffset = Mathf.Clamp(dragOffset * padScrollingFactor / Mathf.Exp(_scrollContentRect.y - _scrollPos.y), -Mathf.Abs(dragOffset), Mathf.Abs(dragOffset));
            }
            else if (_scrollPos.y + _scrollAreaRect.height > _scrollContentRect.yMax)
            {
                dragOffset = Mathf.Clamp(dragOffset * padScrollingFactor / Mathf.Exp(_scrollPos.y + _scrollAreaRect.height - _scrollContentRect.yMax), -Mathf.Abs(dragOffset), Mathf.Abs(dragOffset));
            }

            _scrollPos.y += dragOffset;
            // Whatever the damping allowed, the position stays between 0 and the virtual height
            // minus the window height.
            _scrollPos.y = Mathf.Clamp(_scrollPos.y, 0.0f, _virtualAreaRect.height - _scrollAreaRect.height);
            _lastDragPos = screenPos;
        }
    }

    public void HandleDragEnded()
    {
        // Ending the drag lets Update resume easing the position back into bounds.
        _bDragging = false;
    }
}
