// Plain stand-in for the third-party sprite renderer's Sprite (the quad a SpriteManager keeps for one
// client GameObject). It keeps the sprite's state - client, position, size, UVs, colour, draw layer,
// hidden - and draws nothing.
using UnityEngine;

public class Sprite
{
	SpriteManager _manager;
	GameObject _client;
	Transform _clientTransform;
	float _width;
	float _height;
	SpriteManager.SPRITE_PLANE _plane;
	Vector2 _lowerLeftUV;
	Vector2 _uvDimensions;
	Color _color = Color.white;
	int _drawLayer;
	bool _hidden;

	// where the quad was placed by the last Transform(): the client's world position, rotation and scale
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 scale = new Vector3(1, 1, 1);
	public bool billboarded;

	public Sprite(SpriteManager manager, GameObject client, float width, float height, SpriteManager.SPRITE_PLANE plane, Vector2 lowerLeftUV, Vector2 uvDimensions, bool billboarded)
	{
		_manager = manager;
		_client = client;
		_clientTransform = client.transform;
		_width = width;
		_height = height;
		_plane = plane;
		_lowerLeftUV = lowerLeftUV;
		_uvDimensions = uvDimensions;
		this.billboarded = billboarded;
	}

	public SpriteManager manager { get { return _manager; } }
	public GameObject client { get { return _client; } }
	public Transform clientTransform { get { return _clientTransform; } }
	public float width { get { return _width; } }
	public float height { get { return _height; } }
	public SpriteManager.SPRITE_PLANE plane { get { return _plane; } }
	public Color color { get { return _color; } }
	public int drawLayer { get { return _drawLayer; } }

	// UV origin (lower left) and extent of the sprite's image on the manager's texture
	public Vector2 lowerLeftUV
	{
		get { return _lowerLeftUV; }
		set { _lowerLeftUV = value; }
	}

	public Vector2 uvDimensions
	{
		get { return _uvDimensions; }
		set { _uvDimensions = value; }
	}

	public bool hidden
	{
		get { return _hidden; }
		set { _hidden = value; }
	}

	public void SetSizeXY(float width, float height) { SetSize(width, height, SpriteManager.SPRITE_PLANE.XY); }

	public void SetSizeXZ(float width, float height) { SetSize(width, height, SpriteManager.SPRITE_PLANE.XZ); }

	void SetSize(float width, float height, SpriteManager.SPRITE_PLANE plane)
	{
		_width = width;
		_height = height;
		_plane = plane;
	}

	public void SetColor(Color c) { _color = c; }

	// a higher layer is drawn over a lower one; the manager keeps its sprites in drawing order
	public void SetDrawLayer(int layer)
	{
		_drawLayer = layer;
		_manager.SortDrawingOrder();
	}

	// Takes the client's current world placement (the renderer does this only when asked).
	public void Transform()
	{
		position = _clientTransform.position;
		rotation = _clientTransform.rotation;
		scale = _clientTransform.lossyScale;
	}

	public override string ToString()
	{
		return string.Format("Sprite({0} at {1} size {2}x{3} layer {4}{5})", _client != null ? _client.name : "?", position, _width, _height, _drawLayer, _hidden ? " hidden" : "");
	}
}
