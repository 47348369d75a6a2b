// Plain stand-in for the Unity engine: the host side (frame loop, scene registry, input feed, settings).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// ---- settings and feeds for the host program and tests ----
		public static float frameTime = 1f / 30f;
		// Called by Application.LoadLevel after the objects not kept by DontDestroyOnLoad are destroyed.
		public static Action<string> sceneBuilder;
		public static bool quitRequested;
		public static bool isEditor;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Build order of the levels for Application.loadedLevel / LoadLevel(int); a loaded name not in it is appended.
		public static List<string> levelNames = new List<string>();
		// Folder of text resources (default: "Resources" beside the program, where the build copies the game's Resources).
		public static string resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string playerPrefsPath { get { return PlayerPrefs._path; } set { PlayerPrefs.SetPath(value); } }
		public static List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;
		// When true (as Unity on devices) the first touch in `touches` also drives mouse button 0 and mousePosition.
		public static bool simulateMouseWithTouches = false;
		public static Action<string> log = Console.WriteLine;
		public static Action<string> onLabel;                 // GUI.Label/Box text, when it differs from the last one printed or shows again
		public static Action<GUIText, string> onGUIText;      // GUIText.text changes
		public static readonly List<string> openedURLs = new List<string>();     // Application.OpenURL
		public static readonly List<string> externalEvals = new List<string>();  // Application.ExternalEval
		public static readonly List<Exception> exceptions = new List<Exception>(); // exceptions thrown by game callbacks (logged, as Unity)

		public static void SetScreenSize(int width, int height) { Screen._width = width; Screen._height = height; }
		public static void SetMouseButton(int button, bool down) { Input.SetButton(button, down); }
		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		// Text typed for the next frame: Input.inputString, the focused GUI.TextField and an open iPhoneKeyboard
		// ("\b" deletes, "\n" closes the keyboard).
		public static void TypeText(string s) { Input._inputString += s; iPhoneKeyboard.Type(s); }

		// A resource for Resources.Load(path). A GameObject registered here becomes a prefab asset
		// (taken out of the scene: never updated, found or destroyed by LoadLevel; Instantiate makes live copies).
		public static void RegisterResource(string path, Object asset)
		{
			if (asset is GameObject) MakeAsset((GameObject)asset);
			Resources._registered[path] = asset;
		}
		// A new prefab asset GameObject: AddComponent on it does not call Awake; Instantiate copies it into the scene.
		public static GameObject NewPrefab(string name) { return new GameObject(name, true); }

		// First scene: sets Application.loadedLevelName and calls sceneBuilder(name) without destroying anything
		// (the host may instead build the first scene itself, or call Application.LoadLevel(name)).
		public static void StartScene(string name)
		{
			SetLevel(name);
			if (sceneBuilder != null) sceneBuilder(name);
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }
		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (cond()) return true;
				RunFrame();
			}
			return cond();
		}

		// One frame in Unity's order: Start, FixedUpdate (0.02 s steps), Update, coroutines, Invoke timers,
		// LateUpdate, OnGUI (Layout + input events + Repaint), end-of-frame destroys and level load;
		// then Time advances by frameTime * timeScale and frameCount++.
		// Game time is virtual; only while WWW requests are in flight does a frame wait (up to frameTime of
		// real time) for one to finish, so RunUntil over frames can wait for a real server.
		public static void RunFrame()
		{
			WWW.WaitForAny(frameTime);
			_inFrame = true;
			try
			{
				Input.BeginFrame();
				RunStarts();
				_fixedTime += Time.deltaTime;
				while (_fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
				{
					_fixedTime -= Time.fixedDeltaTime;
					foreach (MonoBehaviour b in LiveBehaviours()) if (Runs(b)) CallMessage(b, "FixedUpdate");
				}
				foreach (MonoBehaviour b in LiveBehaviours()) if (Runs(b)) CallMessage(b, "Update");
				foreach (Coroutine co in _coroutines.ToArray())
				{
					if (co._done) continue;
					if (Object.IsNull(co._owner) || !co._owner._go._active) { co._done = true; continue; }
					if (co.Ready) co.Step();
				}
				_coroutines.RemoveAll(c => c._done);
				RunInvokes();
				foreach (var td in _timedDestroy.ToArray())
					if (td.Value <= _time) { _timedDestroy.Remove(td); Object.Destroy(td.Key); }
				foreach (MonoBehaviour b in LiveBehaviours()) if (Runs(b)) CallMessage(b, "LateUpdate");
				GUI.RunOnGUI();
				EndOfFrame();
			}
			finally
			{
				_inFrame = false;
				Input.EndFrame();
				_time += Time.deltaTime;
				_realtime += frameTime;
				_frameCount++;
			}
		}

		// Destroys every object (kept and prefab ones too) and clears timers, coroutines, resources, input,
		// records and Time. Settings (sceneBuilder, log, callbacks, paths, screen size, platform) stay.
		public static void Reset()
		{
			_inFrame = false;
			// again while objects remain: OnDisable/OnDestroy may make new ones (as a singleton's GetInstance does)
			for (int pass = 0; pass < 10 && _scene.Exists(go => !Object.IsNull(go)); pass++)
				foreach (GameObject go in _scene.ToArray()) if (!Object.IsNull(go) && go.transform._parent == null) DestroyNow(go);
			foreach (Object o in Resources._registered.Values) if (o is GameObject) DestroyNow(o);
			_scene.Clear(); _destroyQueue.Clear(); _timedDestroy.Clear(); _coroutines.Clear(); _invokes.Clear();
			Resources._registered.Clear(); Resources._textCache.Clear();
			_pendingLevel = null; _quitSent = false; quitRequested = false;
			_time = 0; _realtime = 0; _fixedTime = 0; _frameCount = 0; _levelLoadTime = 0; Time.timeScale = 1f;
			Application._loadedLevelName = ""; Application._loadedLevel = 0;
			touches.Clear(); Input.ResetAll(); mousePosition = Vector3.zero;
			openedURLs.Clear(); externalEvals.Clear(); exceptions.Clear();
			GUI.ResetState(); Camera.ResetState(); iPhoneKeyboard.ResetState();
		}

		// ---- internals ----
		internal static readonly List<GameObject> _scene = new List<GameObject>();
		internal static readonly List<Object> _destroyQueue = new List<Object>();
		internal static readonly List<KeyValuePair<Object, double>> _timedDestroy = new List<KeyValuePair<Object, double>>();
		internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		internal static readonly List<InvokeTimer> _invokes = new List<InvokeTimer>();
		internal static bool _inFrame, _quitSent;
		internal static double _time, _realtime, _fixedTime, _levelLoadTime;
		internal static int _frameCount;
		internal static string _pendingLevel;

		internal class InvokeTimer { public MonoBehaviour owner; public string method; public double due; public float repeat; }

		static bool Runs(Behaviour b) { return !Object.IsNull(b) && b._enabled && b._go._active && !b._go._isAsset && b._started; }

		internal static List<MonoBehaviour> LiveBehaviours()
		{
			var r = new List<MonoBehaviour>();
			foreach (GameObject go in _scene.ToArray())
			{
				if (Object.IsNull(go) || !go._active || go._isAsset) continue;
				foreach (Component c in go._components) if (c is MonoBehaviour && !c._destroyed) r.Add((MonoBehaviour)c);
			}
			return r;
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 1000; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in LiveBehaviours())
				{
					if (b._started || !b._enabled || !b._awoken || Object.IsNull(b) || !b._go._active) continue;
					b._started = true; any = true;
					CallMessage(b, "Start");
				}
				if (!any) return;
			}
		}

		static void RunInvokes()
		{
			foreach (InvokeTimer t in _invokes.ToArray())
			{
				if (!_invokes.Contains(t) || t.due > _time) continue;
				if (Object.IsNull(t.owner)) { _invokes.Remove(t); continue; }
				if (t.repeat > 0) t.due += t.repeat; else _invokes.Remove(t);
				MethodInfo m = FindMethod(t.owner.GetType(), t.method, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
				else Invoke(t.owner, m, null);
			}
		}

		static void EndOfFrame()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				while (_destroyQueue.Count > 0)
				{
					Object o = _destroyQueue[0];
					_destroyQueue.RemoveAt(0);
					DestroyNow(o);
				}
				if (_pendingLevel == null) return;
				string level = _pendingLevel;
				_pendingLevel = null;
				DoLoadLevel(level);
			}
		}

		internal static void LoadLevel(string name)
		{
			if (_inFrame) _pendingLevel = name;
			else DoLoadLevel(name);
		}

		static void DoLoadLevel(string name)
		{
			foreach (GameObject go in _scene.ToArray())
				if (!Object.IsNull(go) && go.transform._parent == null && !go._keepOnLoad) DestroyNow(go);
			SetLevel(name);
			if (sceneBuilder != null) sceneBuilder(name);
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				MethodInfo m = FindMethod(b.GetType(), "OnLevelWasLoaded", Application._loadedLevel);
				if (m != null && m.GetParameters().Length == 1) Invoke(b, m, Application._loadedLevel);
			}
		}

		static void SetLevel(string name)
		{
			Application._loadedLevelName = name;
			int i = levelNames.IndexOf(name);
			if (i < 0) { levelNames.Add(name); i = levelNames.Count - 1; }
			Application._loadedLevel = i;
			_levelLoadTime = _time;
		}

		internal static void Quit()
		{
			quitRequested = true;
			if (_quitSent) return;
			_quitSent = true;
			foreach (MonoBehaviour b in LiveBehaviours()) CallMessage(b, "OnApplicationQuit");
		}

		// ---- object lifecycle ----
		internal static void Wake(Component c)
		{
			GameObject go = c._go;
			if (go == null || go._isAsset || !go._active || c._destroyed) return;
			if (!c._awoken) { c._awoken = true; CallMessage(c, "Awake"); }
			var b = c as Behaviour;
			if (b != null && b._enabled && !c._enableSent && go._active && !c._destroyed)
			{
				c._enableSent = true;
				CallMessage(c, "OnEnable");
			}
		}
		internal static void Sleep(Component c)
		{
			if (!c._enableSent) return;
			c._enableSent = false;
			CallMessage(c, "OnDisable");
		}
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go._components.ToArray()) if (go._active && !go._destroyed) Wake(c);
		}
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go._components.ToArray()) Sleep(c);
			foreach (Coroutine co in _coroutines) if (co._owner != null && co._owner._go == go) co._done = true;
		}
		internal static void WakeTree(GameObject root)
		{
			foreach (Transform t in Subtree(root.transform)) if (t.gameObject._active && !t._destroyed) Activate(t.gameObject);
		}
		internal static void MakeAsset(GameObject go)
		{
			foreach (Transform t in Subtree(go.transform)) { t.gameObject._isAsset = true; _scene.Remove(t.gameObject); }
		}
		internal static List<Transform> Subtree(Transform root)
		{
			var r = new List<Transform> { root };
			for (int i = 0; i < r.Count; i++) foreach (Transform c in r[i]._children) r.Add(c);
			return r;
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null || o._destroyed) return;
			var go = o as GameObject;
			if (go != null)
			{
				foreach (Transform ch in go.transform._children.ToArray()) DestroyNow(ch.gameObject);
				bool live = go._active && !go._isAsset;
				Component[] comps = go._components.ToArray();
				if (live) foreach (Component c in comps) Sleep(c);
				foreach (Component c in comps) if (c._awoken && !go._isAsset) CallMessage(c, "OnDestroy");
				foreach (Component c in comps) ForgetComponent(c);
				Transform t = go.transform;
				if (t._parent != null) { t._parent._children.Remove(t); t._parent = null; }
				_scene.Remove(go);
				go._destroyed = true;
				return;
			}
			var comp = o as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				if (comp._go != null && comp._go._active && !comp._go._isAsset) Sleep(comp);
				if (comp._awoken) CallMessage(comp, "OnDestroy");
				ForgetComponent(comp);
				if (comp._go != null) comp._go._components.Remove(comp);
				return;
			}
			o._destroyed = true;
		}
		static void ForgetComponent(Component c)
		{
			c._destroyed = true;
			foreach (Coroutine co in _coroutines) if (co._owner == c) co._done = true;
			_invokes.RemoveAll(i => i.owner == c);
		}

		internal static List<Object> FindAll(Type type)
		{
			var r = new List<Object>();
			foreach (GameObject go in _scene.ToArray())
			{
				if (Object.IsNull(go) || !go._active || go._isAsset) continue;
				if (type.IsInstanceOfType(go)) r.Add(go);
				foreach (Component c in go._components) if (!c._destroyed && type.IsInstanceOfType(c)) r.Add(c);
			}
			return r;
		}

		// engine types (namespace UnityEngine) hold no game messages and are copied whole by Instantiate
		internal static bool IsEngine(Type t) { return t.Namespace == "UnityEngine"; }

		// ---- messages by name (any visibility), as Unity ----
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> _methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		internal static void CallMessage(Component c, string name)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = MessageMethod(c.GetType(), name);
			if (m == null) return;
			object r = Invoke(c, m, null);
			if (r is IEnumerator && !Object.IsNull(c) && c._go._active) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
		}

		// A parameterless message method (Awake, Update, OnGUI, ...) declared by the game class or its game bases.
		internal static MethodInfo MessageMethod(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (_methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && !IsEngine(t) && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.ContainsGenericParameters) { m = mi; break; }
			_methodCache[key] = m;
			return m;
		}

		// A method by name for SendMessage/Invoke/StartCoroutine(string): one parameter taking `arg`, or none.
		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && !IsEngine(t); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.ContainsGenericParameters) continue;
					ParameterInfo[] ps = mi.GetParameters();
					if (ps.Length == 0 && none == null) none = mi;
					else if (ps.Length == 1 && one == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = mi;
				}
			return arg != null ? (one ?? none) : (none ?? one);
		}

		internal static object Invoke(object target, MethodInfo m, object arg)
		{
			try { return m.Invoke(m.IsStatic ? null : target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			if (Object.IsNull(go) || !go._active) return false;
			bool any = false;
			foreach (Component c in go._components.ToArray())
			{
				if (!(c is MonoBehaviour) || c._destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name, value);
				if (m == null) continue;
				any = true;
				object r = Invoke(c, m, value);
				if (r is IEnumerator && c._go._active) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			}
			return any;
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}

		// A type by its full name over the loaded assemblies, then over every *.dll in AppContext.BaseDirectory.
		internal static Type FindType(string fullName)
		{
			Type t = Search(fullName);
			if (t != null) return t;
			try
			{
				foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				{
					try { Assembly.LoadFrom(dll); } catch (Exception) { }
				}
			}
			catch (IOException) { }
			return Search(fullName);
		}
		static Type Search(string fullName)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t;
				try { t = a.GetType(fullName, false); } catch (Exception) { continue; }
				if (t != null) return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] ts;
				try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; } catch (Exception) { continue; }
				foreach (Type t in ts) if (t != null && t.Name == fullName && !fullName.Contains(".")) return t;
			}
			return null;
		}
	}
}
