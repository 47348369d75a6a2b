// Plain stand-in for the Unity engine: textures, materials, renderers, cameras, lights, GUIText/GUITexture,
// particles; they keep their state and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }

	public class Texture : Object
	{
		internal int _width, _height;
		public virtual int width { get { return _width; } set { _width = value; } }
		public virtual int height { get { return _height; } set { _height = value; } }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;
		public float mipMapBias;
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;
		public TextureFormat format = TextureFormat.ARGB32;
		/// <summary>
		/// Always 1, even for a texture built with mipmap true. Unity reports the full mip chain
		/// there.
		/// </summary>
		public int mipmapCount { get { return 1; } }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			_width = width; _height = height; this.format = format;
			_pixels = new Color[width * height];
		}
		/// <summary>
		/// Out-of-range coordinates are always clamped and wrapMode is ignored. Unity clamps or
		/// repeats according to the wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return _pixels.Length == 0 ? Color.clear : _pixels[Mathf.Clamp(y, 0, _height - 1) * _width + Mathf.Clamp(x, 0, _width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < _width && y < _height) _pixels[y * _width + x] = c; }
		public Color[] GetPixels() { return (Color[])_pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, _pixels, Math.Min(colors.Length, _pixels.Length)); }
		/// <summary>
		/// Apply does nothing here and pixels are read and written in place. In Unity, Apply sends
		/// the changed pixels to the graphics card.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int width, int height) { _width = width; _height = height; _pixels = new Color[width * height]; return true; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader, and isSupported is fixed true. Unity's Shader.Find returns
		/// null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public bool isSupported { get { return true; } }
		public int renderQueue = 2000;
	}

	// Keeps its properties by name ("_Color" is color, "_MainTex" mainTexture, as Unity).
	public class Material : Object
	{
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>(), _scales = new Dictionary<string, Vector2>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(string contents) { shader = new Shader { name = contents }; }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; renderQueue = source.renderQueue;
			_colors = new Dictionary<string, Color>(source._colors); _textures = new Dictionary<string, Texture>(source._textures);
			_floats = new Dictionary<string, float>(source._floats);
			_offsets = new Dictionary<string, Vector2>(source._offsets); _scales = new Dictionary<string, Vector2>(source._scales);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public void SetColor(string propertyName, Color c) { _colors[propertyName] = c; }
		public Color GetColor(string propertyName) { Color c; return _colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTexture(string propertyName, Texture t) { _textures[propertyName] = t; }
		public Texture GetTexture(string propertyName) { Texture t; return _textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetFloat(string propertyName, float v) { _floats[propertyName] = v; }
		public float GetFloat(string propertyName) { float v; return _floats.TryGetValue(propertyName, out v) ? v : 0f; }
		public void SetTextureOffset(string propertyName, Vector2 o) { _offsets[propertyName] = o; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 o; return _offsets.TryGetValue(propertyName, out o) ? o : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 s) { _scales[propertyName] = s; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 s; return _scales.TryGetValue(propertyName, out s) ? s : Vector2.one; }
		/// <summary>
		/// True only for names already set on this material. Unity answers from the properties the
		/// shader declares.
		/// </summary>
		public bool HasProperty(string propertyName) { return _colors.ContainsKey(propertyName) || _textures.ContainsKey(propertyName) || _floats.ContainsKey(propertyName); }
		public void CopyPropertiesFromMaterial(Material m)
		{
			foreach (var kv in m._colors) _colors[kv.Key] = kv.Value;
			foreach (var kv in m._textures) _textures[kv.Key] = kv.Value;
			foreach (var kv in m._floats) _floats[kv.Key] = kv.Value;
		}
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
	}

	// .material gives this renderer its own copy of the shared material on first use (as Unity).
	public class Renderer : Component
	{
		Material[] _shared = new Material[0];
		bool _instanced;
		public bool enabled = true;
		public bool castShadows = true, receiveShadows = true;
		public int lightmapIndex = -1;
		/// <summary>
		/// Here visible just means enabled on an active object. In Unity a renderer is visible only
		/// while some camera sees it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject != null && gameObject.active; } }
		/// <summary>
		/// A box at the transform position with lossyScale as its size, not the mesh's world bounds
		/// as in Unity. Example: position (1,0,0) and scale (2,2,2) give min (0,-1,-1) and max
		/// (2,1,1).
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public Material sharedMaterial { get { return _shared.Length > 0 ? _shared[0] : null; } set { if (_shared.Length == 0) _shared = new Material[1]; _shared[0] = value; _instanced = false; } }
		public Material[] sharedMaterials { get { return (Material[])_shared.Clone(); } set { _shared = value == null ? new Material[0] : (Material[])value.Clone(); _instanced = false; } }
		public Material material
		{
			get { Instance(); return _shared.Length > 0 ? _shared[0] : null; }
			set { sharedMaterial = value; _instanced = true; }
		}
		public Material[] materials { get { Instance(); return (Material[])_shared.Clone(); } set { sharedMaterials = value; _instanced = true; } }
		void Instance()
		{
			if (_instanced) return;
			_instanced = true;
			if (_shared.Length == 0) _shared = new[] { new Material((Shader)null) { name = "Default-Diffuse" } };
			for (int i = 0; i < _shared.Length; i++)
				if (_shared[i] != null) _shared[i] = new Material(_shared[i]) { name = _shared[i].name + " (Instance)" };
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] _positions = new Vector3[0];
		public bool useWorldSpace = true;
		internal Color _startColor = Color.white, _endColor = Color.white;
		internal float _startWidth = 1f, _endWidth = 1f;
		public void SetVertexCount(int count) { Array.Resize(ref _positions, Math.Max(0, count)); }
		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
		public void SetColors(Color start, Color end) { _startColor = start; _endColor = end; }
		public void SetWidth(float start, float end) { _startWidth = start; _endWidth = end; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		public void RecalculateBounds() { }
		/// <summary>
		/// Both recalculations are empty, so normals and bounds stay as assigned. Unity computes
		/// them from the vertices and triangles.
		/// </summary>
		public void RecalculateNormals() { }
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// mesh returns the shared mesh itself, so edits through it reach every filter sharing that
		/// mesh. Unity gives each filter its own copy on first access.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	// Screen/viewport/world conversions with the real orthographic and perspective projections
	// (the camera looks along its transform's forward).
	public class Camera : Behaviour
	{
		public float orthographicSize = 100f;
		public bool orthographic;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { Rect p = pixelRect; return p.height > 0 ? p.width / p.height : 1f; } }

		// main: the first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (Object o in EngineHost.FindAll(typeof(Camera)))
				{
					var c = (Camera)o;
					if (c._enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}
		public static Camera current;
		public static Camera[] allCameras
		{
			get { return EngineHost.FindAll(typeof(Camera)).FindAll(o => ((Camera)o)._enabled).ConvertAll(o => (Camera)o).ToArray(); }
		}
		internal static void ResetState() { current = null; }

		float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hh = HalfHeight(v.z), hw = hh * aspect;
			Transform t = transform;
			return t.position + t.right * ((v.x - 0.5f) * 2f * hw) + t.up * ((v.y - 0.5f) * 2f * hh) + t.forward * v.z;
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Transform t = transform;
			Vector3 d = w - t.position;
			float lx = Vector3.Dot(d, t.right), ly = Vector3.Dot(d, t.up), lz = Vector3.Dot(d, t.forward);
			float hh = HalfHeight(lz), hw = hh * aspect;
			if (hh == 0f) return new Vector3(0.5f, 0.5f, lz);
			return new Vector3(lx / (2f * hw) + 0.5f, ly / (2f * hh) + 0.5f, lz);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect p = pixelRect; return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect p = pixelRect; return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
		/// <summary>
		/// Draws nothing, whereas Unity renders the camera's view when this is called.
		/// </summary>
		public void Render() { }
	}

	public struct Ray
	{
		Vector3 _origin, _direction;
		public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }
		public Vector3 origin { get { return _origin; } set { _origin = value; } }
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return _origin + _direction * distance; }
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2 }
	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f, range = 10f, spotAngle = 30f;
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		/// <summary>
		/// All Gizmos calls are empty here. Unity draws them in the editor's scene view.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = Color.gray;
		public static float fogDensity = 0.01f, fogStartDistance, fogEndDistance = 300f;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f, minEmission = 50f, maxEmission = 50f, emitterVelocityScale = 0.05f, angularVelocity, rndAngularVelocity;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		public bool useWorldSpace = true, rndRotation;
		internal int _emitted;
		/// <summary>
		/// Counts every particle emitted since the last ClearParticles. Particles never expire by
		/// energy as they do in Unity.
		/// </summary>
		public int particleCount { get { return _emitted; } }
		public void Emit() { _emitted += Mathf.RoundToInt(Random.Range(minEmission, maxEmission)); }
		public void Emit(int count) { _emitted += count; }
		public void ClearParticles() { _emitted = 0; }
	}
	public class ParticleAnimator : Component { public bool autodestruct, doesAnimateColor = true; }
	public class ParticleRenderer : Renderer { }

	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() { return GetScreenRect(null); }
		/// <summary>
		/// The base rect is empty, so a GUIText is hit-tested against an empty rect, not against
		/// its drawn text as in Unity.
		/// </summary>
		public virtual Rect GetScreenRect(Camera camera) { return new Rect(0, 0, 0, 0); }
		// screenPosition: pixels, y up from the bottom (as Input.mousePosition).
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
		/// <summary>
		/// The camera argument is ignored. Unity computes the screen rect for the given camera.
		/// </summary>
		public bool HitTest(Vector3 screenPosition, Camera camera) { return HitTest(screenPosition); }
	}

	// Setting `text` calls EngineHost.onGUIText(this, text) when it changes.
	public class GUIText : GUIElement
	{
		string _text = "";
		public string text
		{
			get { return _text; }
			set
			{
				string v = value ?? "";
				if (v == _text) return;
				_text = v;
				if (EngineHost.onGUIText != null) EngineHost.onGUIText(this, v);
			}
		}
		public Material material;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public float lineSpacing = 1f, tabSize = 4f;
		public bool richText = true;
	}
	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

	// Screen rect as Unity: viewport position of the transform, scaled by localScale, plus pixelInset.
	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
		public RectOffset border = new RectOffset();
		public override Rect GetScreenRect(Camera camera)
		{
			Vector3 p = transform.position, s = transform.localScale;
			float sw = Screen.width, sh = Screen.height;
			float w = s.x * sw, h = s.y * sh;
			return new Rect(p.x * sw - w / 2f + pixelInset.x, p.y * sh - h / 2f + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
		}
	}
}
