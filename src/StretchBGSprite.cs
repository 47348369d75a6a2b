using UnityEngine;

/// <summary>
/// A background image from the UI atlas stretched over a screen rect (buttons, info box
/// backgrounds). spriteName is read when the sprite is shown, so a new name takes effect at the
/// next ShowBGSprite.
/// </summary>
[System.Serializable]
public class StretchBGSprite
{
	public string spriteName;

	private Sprite _sprite;
	private SpriteManagerProxy _spriteManager;

	/// <summary>
	/// Shows the sprite over screenRect (screen pixels, y from the top) on the given draw layer, as a
	/// child of parent on the lowest layer set in uiLayer. Showing it again replaces the one shown.
	/// </summary>
	public void ShowBGSprite(SpriteManagerProxy spriteManager, GameObject parent, LayerMask uiLayer, int drawLayer, Rect screenRect)
	{
		HideBGSprite();

		GameObject go = new GameObject(spriteName);
		go.transform.parent = parent.transform;
		// screen rect to a position relative to the screen centre with y up, at the parent's depth
		go.transform.position = new Vector3(screenRect.x + (screenRect.width - Screen.width) / 2.0f,
		                                    (Screen.height - screenRect.height) / 2.0f - screenRect.y,
		                                    parent.transform.position.z);
		for (int i = 0; i < 32; ++i)
		{
			if ((uiLayer.value & (1 << i)) == (1 << i))
			{
				go.layer = i;
				break;
			}
		}

		Rect uv = UIAtlasGenRects.Rectangle(spriteName);
		_spriteManager = spriteManager;
		_sprite = spriteManager.AddSprite(go, screenRect.width, screenRect.height, (int)uv.x, (int)uv.yMax, (int)uv.width, (int)uv.height, false);
		_sprite.SetDrawLayer(drawLayer);
	}

	/// <summary>
	/// Removes the sprite and its object; does nothing when it is not shown.
	/// </summary>
	public void HideBGSprite()
	{
		if (_sprite != null)
		{
			_spriteManager.RemoveSprite(_sprite);
			Object.Destroy(_sprite.client);
			_sprite = null;
		}
	}

	public void SetAlpha(float alpha)
	{
		if (_sprite != null)
		{
			Color color = _sprite.color;
			color.a = alpha;
			_sprite.SetColor(color);
		}
	}
}
