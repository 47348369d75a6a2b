// Plain stand-in for the third-party sprite renderer's SpriteManager (the script that batches the
// sprites of one texture atlas into a single mesh). It keeps its sprites, in drawing order, with their
// state and draws nothing. UVs come from pixel coordinates on the material's texture.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
	// plane the width and height of a new sprite lie in
	public enum SPRITE_PLANE { XY, XZ }

	public Material material;	// its mainTexture is the atlas the sprites' UVs point into
	public SPRITE_PLANE plane = SPRITE_PLANE.XY;

	readonly List<Sprite> _sprites = new List<Sprite>();
	bool _initialized;
	float _textureWidth;
	float _textureHeight;

	// the sprites being shown, lowest draw layer first
	public List<Sprite> sprites { get { return _sprites; } }

	public bool initialized { get { return _initialized; } }

	// Takes the atlas size from the material's texture; the UV conversions below use it.
	public void Initialize()
	{
		Texture texture = material.mainTexture;
		_textureWidth = texture.width;
		_textureHeight = texture.height;
		_initialized = true;
	}

	// leftPixelX/bottomPixelY: the image's lower left corner in texture pixels, y counted from the top
	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight, bool billboarded)
	{
		return AddSprite(client, width, height, PixelCoordToUVCoord(leftPixelX, bottomPixelY), PixelSpaceToUVSpace(pixelWidth, pixelHeight), billboarded);
	}

	public Sprite AddSprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector2 UVDimensions, bool billboarded)
	{
		Sprite sprite = new Sprite(this, client, width, height, plane, lowerLeftUV, UVDimensions, billboarded);
		_sprites.Add(sprite);
		SortDrawingOrder();
		sprite.Transform();
		return sprite;
	}

	// The client GameObject is left to the caller.
	public void RemoveSprite(Sprite sprite)
	{
		_sprites.Remove(sprite);
	}

	// Pixel position (y counted from the top of the texture) to UV position (v counted from the bottom).
	public Vector2 PixelCoordToUVCoord(int x, int y)
	{
		if (!_initialized)
			Initialize();
		return new Vector2(x / _textureWidth, 1.0f - y / _textureHeight);
	}

	public Vector2 PixelSpaceToUVSpace(int x, int y)
	{
		if (!_initialized)
			Initialize();
		return new Vector2(x / _textureWidth, y / _textureHeight);
	}

	// stable: sprites on one layer keep the order they were added in
	public void SortDrawingOrder()
	{
		List<Sprite> ordered = _sprites.OrderBy(s => s.drawLayer).ToList();
		_sprites.Clear();
		_sprites.AddRange(ordered);
	}
}
