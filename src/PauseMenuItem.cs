/*
 * Describes one pause-menu entry, labelled either by a string looked up from a text ID or by a
 * texture. Each entry stores a callback in onSelected and holds a sprite whose name switches when
 * the entry is greyed out.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PauseMenuItem
{
	public delegate bool PauseMenuItemCallback();
	
	public PauseMenuItem(string textID, PauseMenuItemCallback callback)
	{
		buttonText = StringTable.GetString(textID);
		onSelected = callback;
	}
	
	/// <summary>
	/// Texture entries leave buttonText null.
	/// </summary>
	public PauseMenuItem(Texture2D tex, PauseMenuItemCallback callback)
	{
		_texture = tex;
		onSelected = callback;
	}

    public bool greyedOut
    {
        get { return _greyedOut; }
        // Assign buttonSprite and both sprite names before setting this, because the setter
        // changes buttonSprite's sprite name at once.
        set
        {
            _greyedOut = value;
            buttonSprite.spriteName = value ? _buttonSpriteNameDisabled : _buttonSpriteNameEnabled;
        }
    }

    public string ButtonSpriteNameEnabled
    {
        get { return _buttonSpriteNameEnabled; }
        set { _buttonSpriteNameEnabled = value; }
    }

    public string ButtonSpriteNameDisabled
    {
        get { return _buttonSpriteNameDisabled; }
        set { _buttonSpriteNameDisabled = value; }
    }
	
    public Texture2D texture
    {
        get { return _texture;}
    }
	
    private Texture2D _texture;
	public Rect buttonRect;
	public string buttonText;
	public StretchBGSprite buttonSprite;

    public PauseMenuItemCallback onSelected;

    private bool _greyedOut = false;

    private string _buttonSpriteNameEnabled;
    private string _buttonSpriteNameDisabled;
};
