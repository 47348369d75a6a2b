/*
 * Holds one rotary-menu icon: a base sprite from the disabled coords and an overlay from
 * iconCoords, plus the current angle, goal angle and moving flag that RotaryMenuBar reads and
 * writes while spinning. InitializeSprites must run before fillPercent is set, because the setter
 * uses the overlay sprite.
 */
using UnityEngine;

public class RotaryMenuItem : SpriteButton 
{
    public Sprite overlaySprite
    {
        get { return _overlaySprite; }
    }

    public Rect iconCoords
    {
        get { return _iconCoords; }
        set { _iconCoords = value; }
    }

    public Rect iconCoordsDisabled
    {
        get { return _iconCoordsDisabled; }
        set { _iconCoordsDisabled = value; }
    }

    /// <summary>
    /// Shrinks the overlay to height × fill and shifts it down by (1 − fill) × height / 2, so it
    /// covers the bottom part of the icon. With height 64 and fill 0.25 it becomes 16 high and is
    /// centred 24 below the icon centre, spanning the lowest 16.
    /// </summary>
    public float fillPercent
    {
        get { return _fillPercent; }
        set
        {
            _fillPercent = value;

            // move the overlay down
            Vector3 localPos = Vector3.zero;
            localPos.y -= (1.0f - _fillPercent) * _iconCoords.height / 2;
            _overlaySprite.client.transform.localPosition = localPos;
            _overlaySprite.Transform();

            // fill it from the bottom
            _overlaySprite.uvDimensions = _overlaySprite.manager.PixelSpaceToUVSpace((int)_iconCoords.width, (int)(_iconCoords.height * _fillPercent));
            _overlaySprite.SetSizeXY(_iconCoords.width, _iconCoords.height * _fillPercent);
        }
    }

    public float currentAngle
    {
        get { return _currentAngle; }
        set { _currentAngle = value; }
    }

    public float goalAngle
    {
        get { return _goalAngle; }
        set { _goalAngle = value; }
    }

    public bool bMoving
    {
        get { return _bMoving; }
        set { _bMoving = value; }
    }

    /// <summary>
    /// Base items ignore taps; returning false means RotaryMenuBar starts no cast.
    /// </summary>
    public virtual bool OnTap(Vector2 pos)
    {
        return false;
    }

    /// <summary>
    /// iconCoords and iconCoordsDisabled must be set first; buttonFillPercent becomes the starting
    /// fill.
    /// </summary>
    public void InitializeSprites(SpriteManagerProxy spriteManager, float buttonFillPercent)
    {
        Vector2 lowerLeftUV = spriteManager.PixelCoordToUVCoord((int)_iconCoordsDisabled.x, (int)_iconCoordsDisabled.yMax);
        Vector2 uvDimensions = spriteManager.PixelSpaceToUVSpace((int)_iconCoordsDisabled.width, (int)_iconCoordsDisabled.height);
        sprite = spriteManager.AddSprite(gameObject, _iconCoordsDisabled.width, _iconCoordsDisabled.height, lowerLeftUV, uvDimensions, false);
        sprite.SetDrawLayer((int)RotaryMenuBar.DRAW_ORDER.CARDS - 1);
        standardLowerLeftUV = lowerLeftUV;
        standardLowerLeftUVDimensions = uvDimensions;

        // The overlay lives on a child object at the item's position, so fillPercent can offset it
        // in local space.
        GameObject o = new GameObject("MenuItemOverlay");
        o.transform.parent = transform;
        o.transform.position = transform.position;
        _overlaySprite = spriteManager.AddSprite(o, _iconCoords.width, _iconCoords.height, (int)_iconCoords.x, (int)_iconCoords.yMax, (int)_iconCoords.width, (int)_iconCoords.height, false);
        _overlaySprite.SetDrawLayer((int)RotaryMenuBar.DRAW_ORDER.CARDS);

        fillPercent = buttonFillPercent;
    }

    protected Sprite _overlaySprite;

    protected Rect _iconCoords;
    protected Rect _iconCoordsDisabled;

    protected float _fillPercent;

    protected float _currentAngle;
    protected float _goalAngle;

    protected bool _bMoving;
}
