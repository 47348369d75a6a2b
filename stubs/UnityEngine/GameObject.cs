// Plain stand-in for the Unity engine: GameObject (components, activation, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true;
		internal bool _isAsset;      // prefab/resource: not in the scene, never awoken or updated
		internal bool _keepOnLoad;   // DontDestroyOnLoad
		Transform _transform;
		public int layer;
		public string tag = "Untagged";
		public bool isStatic;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			_isAsset = asset;
			_transform = new Transform();
			_transform._go = this;
			_components.Add(_transform);
			if (!asset) EngineHost._scene.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		// Unity 3.x: `active` is the object's own flag (a child keeps its own flag); SetActiveRecursively sets the subtree,
		// children before the object itself, so a child that the object's OnEnable hides stays hidden (as the menus'
		// OnEnable hiding their pickers and dialogs expects).
		public bool active
		{
			get { return _active; }
			set
			{
				if (_active == value) return;
				_active = value;
				if (_isAsset || _destroyed) return;
				if (value) EngineHost.Activate(this); else EngineHost.Deactivate(this);
			}
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform c in _transform._children.ToArray()) c.gameObject.SetActiveRecursively(state);
			active = state;
		}
		public bool CompareTag(string t) { return tag == t; }

		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentNoWake(componentType);
			if (_active && !_isAsset) EngineHost.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(EngineHost.FindType(className)); }
		internal Component AddComponentNoWake(Type t)
		{
			if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
				throw new ArgumentException("AddComponent: " + t + " is not a component type");
			if (t == typeof(Transform)) return _transform;
			var c = (Component)Activator.CreateInstance(t, true);
			c._go = this;
			_components.Add(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components) if (!IsNull(c) && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in _components)
				if (!IsNull(c))
					for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type)
		{
			var r = new List<Component>();
			foreach (Component c in _components) if (!IsNull(c) && type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		// Only components on active objects (as Unity 3), the object itself first, then depth first.
		public Component GetComponentInChildren(Type type)
		{
			if (_active) { Component c = GetComponent(type); if (c != null) return c; }
			foreach (Transform ch in _transform._children)
			{
				Component c = ch.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var r = new List<Component>();
			CollectInChildren(type, includeInactive, r);
			return r.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		void CollectInChildren(Type type, bool includeInactive, List<Component> r)
		{
			if (_active || includeInactive) r.AddRange(GetComponents(type));
			foreach (Transform ch in _transform._children) ch.gameObject.CollectInChildren(type, includeInactive, r);
		}

		// Shortcut properties of Unity 3.x.
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
		public GUITexture guiTexture { get { return GetComponent(typeof(GUITexture)) as GUITexture; } }
		public GUIText guiText { get { return GetComponent(typeof(GUIText)) as GUIText; } }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
		public ParticleEmitter particleEmitter { get { return GetComponent(typeof(ParticleEmitter)) as ParticleEmitter; } }
		public Light light { get { return GetComponent(typeof(Light)) as Light; } }

		// Messages go to every MonoBehaviour on this object (disabled ones too); none to inactive objects.
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = false;
			foreach (Transform t in EngineHost.Subtree(_transform)) any |= EngineHost.Send(t.gameObject, methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = _transform; t != null; t = t._parent) any |= EngineHost.Send(t.gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		// Find: by name, or by path "a/b" ("/a/b" from a root); active objects only.
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			foreach (GameObject go in EngineHost._scene)
			{
				if (IsNull(go) || !go._active || go.name != parts[parts.Length - 1]) continue;
				Transform t = go._transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					if (parts[i] == "" && i == 0) break;
					t = t._parent;
					ok = t != null && t.name == parts[i];
				}
				if (ok && rooted && t._parent != null) ok = false;
				if (ok) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost._scene) if (!IsNull(go) && go._active && go.tag == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineHost._scene.FindAll(go => !IsNull(go) && go._active && go.tag == tag).ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
