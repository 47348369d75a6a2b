using UnityEngine;
using System.Collections;

/// <summary>
/// Floating hitpoints on the map. PlaceHitpoint shows a number such as "-4", spelt with the atlas
/// digit and sign images (NUMBER_0..9, NUMBER_MINUS, NUMBER_PLUS), or else the atlas image the text
/// names, at a world position. A FLOATING hitpoint rises up the screen while it fades out and is
/// removed at the end of its life. Sprites come from the map mode's sprite manager.
/// </summary>
public class HitpointManager : PausableBehaviour
{
	public enum ANIM_TYPE
	{
		FLOATING,
	}

	public float pixelsPerUnit = 60.0f;	// atlas pixels per map unit at scale 1 (a cell's 60-pixel square spans one unit)
	public float lifeTime = 1.5f;		// seconds
	public float riseDistance = 0.5f;	// map units a FLOATING hitpoint rises over its life

	private class Hitpoint
	{
		public GameObject root;
		public Sprite[] sprites;
		public Vector3 startPosition;
		public Color color;
		public ANIM_TYPE animType;
		public float age;
	}

	private static HitpointManager _instance = null;
	private ArrayList _hitpoints = new ArrayList();

	public static HitpointManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = (HitpointManager)FindObjectOfType(typeof(HitpointManager));
			if (_instance == null)
			{
				GameObject go = new GameObject("HitpointManager");
				_instance = go.AddComponent(typeof(HitpointManager)) as HitpointManager;
			}
		}
		return _instance;
	}

	/// <summary>
	/// scale multiplies the images' atlas size.
	/// </summary>
	public void PlaceHitpoint(Vector3 position, Color color, string text, ANIM_TYPE animType, int scale)
	{
		SpriteManagerProxy spriteManager = MapModeManager.GetInstance().spriteManager;

		string[] spriteNames;
		if (IsNumber(text))
		{
			spriteNames = new string[text.Length];
			for (int i = 0; i < text.Length; ++i)
			{
				spriteNames[i] = text[i] == '-' ? "NUMBER_MINUS" : text[i] == '+' ? "NUMBER_PLUS" : "NUMBER_" + text[i];
			}
		}
		else
		{
			spriteNames = new string[] { text };
		}

		Hitpoint hitpoint = new Hitpoint();
		hitpoint.root = new GameObject("Hitpoint " + text);
		hitpoint.root.transform.parent = transform;
		hitpoint.root.transform.position = position;
		// turned like the other map sprites, so its local x runs right and its local z up the screen
		hitpoint.root.transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		hitpoint.startPosition = position;
		hitpoint.color = color;
		hitpoint.animType = animType;
		hitpoint.sprites = new Sprite[spriteNames.Length];

		// the images sit side by side, centred on the position
		Rect[] uvs = new Rect[spriteNames.Length];
		float totalWidth = 0.0f;
		for (int i = 0; i < spriteNames.Length; ++i)
		{
			uvs[i] = UIAtlasGenRects.Rectangle(spriteNames[i]);
			totalWidth += uvs[i].width * scale / pixelsPerUnit;
		}
		float x = -totalWidth / 2.0f;
		for (int i = 0; i < spriteNames.Length; ++i)
		{
			float width = uvs[i].width * scale / pixelsPerUnit;
			float height = uvs[i].height * scale / pixelsPerUnit;

			GameObject client = new GameObject(spriteNames[i]);
			client.transform.parent = hitpoint.root.transform;
			client.transform.localPosition = new Vector3(x + width / 2.0f, 0.0f, 0.0f);
			client.transform.localRotation = Quaternion.identity;
			x += width;

			Sprite sprite = spriteManager.AddSprite(client, width, height, (int)uvs[i].x, (int)uvs[i].yMax, (int)uvs[i].width, (int)uvs[i].height, false);
			sprite.SetSizeXZ(width, height);
			sprite.SetColor(color);
			sprite.SetDrawLayer((int)Constants.MapMode.DRAW_ORDER.HITPOINTS);
			sprite.Transform();
			hitpoint.sprites[i] = sprite;
		}

		_hitpoints.Add(hitpoint);
	}

	protected override void PausableUpdate()
	{
		for (int i = _hitpoints.Count - 1; i >= 0; --i)
		{
			Hitpoint hitpoint = (Hitpoint)_hitpoints[i];
			hitpoint.age += Time.deltaTime;
			float t = Mathf.Clamp(hitpoint.age / lifeTime, 0.0f, 1.0f);

			switch (hitpoint.animType)
			{
				case ANIM_TYPE.FLOATING:
					hitpoint.root.transform.position = hitpoint.startPosition + hitpoint.root.transform.forward * riseDistance * t;
					Color color = hitpoint.color;
					color.a *= 1.0f - t;
					foreach (Sprite sprite in hitpoint.sprites)
					{
						sprite.SetColor(color);
						sprite.Transform();
					}
					break;
			}

			if (t >= 1.0f)
			{
				RemoveHitpoint(hitpoint);
				_hitpoints.RemoveAt(i);
			}
		}
	}

	private void RemoveHitpoint(Hitpoint hitpoint)
	{
		SpriteManagerProxy spriteManager = MapModeManager.GetInstance().spriteManager;
		foreach (Sprite sprite in hitpoint.sprites)
		{
			spriteManager.RemoveSprite(sprite);
		}
		Destroy(hitpoint.root);
	}

	private static bool IsNumber(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		foreach (char c in text)
		{
			if (!char.IsDigit(c) && c != '-' && c != '+')
			{
				return false;
			}
		}
		return true;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
