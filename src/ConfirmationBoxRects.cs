/*
 * Plain data holder exposing button size, padding and two screen rectangles.
 */
using UnityEngine;

public class ConfirmationBoxRects : MonoBehaviour 
{
    public Vector2 _buttonSize;
    public Vector2 _padding;

    public Rect _screenRectBig;
    public Rect _screenRect;
}
