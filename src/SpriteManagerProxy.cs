using UnityEngine;

/// <summary>
/// Stands in front of a SpriteManager so UI screens and map objects hold one shared reference and
/// pass every sprite call through it. With no manager assigned, the SpriteManager on this object is used.
/// </summary>
public class SpriteManagerProxy : MonoBehaviour
{
	public SpriteManager spriteManager;

	SpriteManager manager
	{
		get
		{
			if (spriteManager == null)
			{
				spriteManager = (SpriteManager)GetComponent(typeof(SpriteManager));
			}
			return spriteManager;
		}
	}

	public void Initialize()
	{
		manager.Initialize();
	}

	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight, bool billboarded)
	{
		return manager.AddSprite(client, width, height, leftPixelX, bottomPixelY, pixelWidth, pixelHeight, billboarded);
	}

	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight)
	{
		return AddSprite(client, width, height, leftPixelX, bottomPixelY, pixelWidth, pixelHeight, false);
	}

	public Sprite AddSprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector2 uvDimensions, bool billboarded)
	{
		return manager.AddSprite(client, width, height, lowerLeftUV, uvDimensions, billboarded);
	}

	public void RemoveSprite(Sprite sprite)
	{
		manager.RemoveSprite(sprite);
	}

	public Vector2 PixelCoordToUVCoord(int x, int y)
	{
		return manager.PixelCoordToUVCoord(x, y);
	}

	public Vector2 PixelSpaceToUVSpace(int x, int y)
	{
		return manager.PixelSpaceToUVSpace(x, y);
	}
}
