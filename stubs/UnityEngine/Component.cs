// Plain stand-in for the Unity engine: Component and Behaviour.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _go;
		// lifecycle state kept by EngineHost (not copied by Instantiate)
		internal bool _awoken, _started, _enableSent;

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go == null ? null : _go.transform; } }
		/// <summary>
		/// Without a GameObject the component keeps a name of its own here, unlike Unity, where a
		/// component's name is always its GameObject's name.
		/// </summary>
		public override string name { get { return _go == null ? base.name : _go.name; } set { if (_go == null) base.name = value; else _go.name = value; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public bool CompareTag(string t) { return _go.tag == t; }

		public Renderer renderer { get { return _go.renderer; } }
		public Camera camera { get { return _go.camera; } }
		public Animation animation { get { return _go.animation; } }
		public GUITexture guiTexture { get { return _go.guiTexture; } }
		public GUIText guiText { get { return _go.guiText; } }
		public AudioSource audio { get { return _go.audio; } }
		public ParticleEmitter particleEmitter { get { return _go.particleEmitter; } }
		public Light light { get { return _go.light; } }

		public Component GetComponent(Type type) { return _go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return _go.GetComponent<T>(); }
		public Component GetComponent(string type) { return _go.GetComponent(type); }
		public Component[] GetComponents(Type type) { return _go.GetComponents(type); }
		public T[] GetComponents<T>() where T : Component { return _go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type t) { return _go.GetComponentInChildren(t); }
		public T GetComponentInChildren<T>() where T : Component { return _go.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type t) { return _go.GetComponentsInChildren(t); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return _go.GetComponentsInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return _go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return _go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { _go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { _go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { _go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { _go.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { _go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { _go.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName) { _go.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { _go.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { _go.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		// Enabling/disabling on an active object sends OnEnable/OnDisable.
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (_go == null || _go._isAsset || !_go._active || _destroyed) return;
				if (value) EngineHost.Wake(this); else EngineHost.Sleep(this);
			}
		}
	}
}
