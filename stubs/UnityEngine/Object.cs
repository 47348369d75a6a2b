// Plain stand-in for the Unity engine: UnityEngine.Object (destroyed objects compare equal to null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static int _nextId;
		internal int _id = ++_nextId;
		string _name = "";
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }
		public HideFlags hideFlags;
		public int GetInstanceID() { return _id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return _id; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Destroy: inside EngineHost.RunFrame the object is destroyed at the end of the frame (as Unity);
		// outside a frame (host/test code) it is destroyed at once. With t > 0 it is destroyed t seconds later.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) EngineHost._timedDestroy.Add(new KeyValuePair<Object, double>(obj, EngineHost._time + t));
			else if (EngineHost._inFrame) { if (!EngineHost._destroyQueue.Contains(obj)) EngineHost._destroyQueue.Add(obj); }
			else EngineHost.DestroyNow(obj);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject._keepOnLoad = true; // assets are never unloaded here anyway
		}

		// Only objects on active GameObjects are found (as Unity); disabled behaviours are found.
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineHost.FindAll(type)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType(Type type) { return EngineHost.FindAll(type).ToArray(); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}
	}

	[Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	// Deep copy used by Object.Instantiate: GameObjects with children and components; serialized fields
	// (public or [SerializeField], not static/readonly/[NonSerialized]) are copied Unity-like: values,
	// strings, engine structs, Object references (remapped when they point into the copied hierarchy),
	// arrays/List<T> and [Serializable] classes deep-copied; a null string gives "", a null array an empty one. Fields Unity cannot serialize (Hashtable,
	// Dictionary, delegates, ...) keep what the component's constructor gave them.
	// Engine components (this assembly) copy all their own state.
	static class Cloner
	{
		public static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				Object copy = (Object)CloneAsset(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(srcGo, null, map, pairs);
			root.name = srcGo.name + "(Clone)";
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			if (pos.HasValue) root.transform.position = pos.Value;
			if (rot.HasValue) root.transform.rotation = rot.Value;
			EngineHost.WakeTree(root);
			return original is GameObject ? (Object)root : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name);
			go._active = src._active; go.layer = src.layer; go.tag = src.tag;
			map[src] = go; map[src.transform] = go.transform;
			Transform t = go.transform, st = src.transform;
			if (parent != null) { t._parent = parent; parent._children.Add(t); }
			t._localPosition = st._localPosition; t._localRotation = st._localRotation; t._localScale = st._localScale;
			foreach (Component c in src._components)
			{
				if (c is Transform) continue;
				Component n = go.AddComponentNoWake(c.GetType());
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in st._children.ToArray())
				if (!Object.IsNull(child)) CopyTree(child.gameObject, t, map, pairs);
			return go;
		}

		static object CloneAsset(Object o)
		{
			var m = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			Object copy = (Object)m.Invoke(o, null);
			copy._id = ++Object._nextId;
			return copy;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				CopyDeclared(t, src, dst, map, 0);
		}

		// Fields declared by t: engine types copy all their state, game types their serialized fields.
		static void CopyDeclared(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			bool engine = EngineHost.IsEngine(t);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsLiteral) continue;
				if (!engine && (!Serialized(f) || !CanSerialize(f.FieldType))) continue;
				object v = CopyValue(f.GetValue(src), map, engine, depth);
				// as Unity's serializer: an unset string comes out "", an unset array empty
				if (v == null && !engine && f.FieldType == typeof(string)) v = "";
				else if (v == null && !engine && f.FieldType.IsArray) v = Array.CreateInstance(f.FieldType.GetElementType(), 0);
				f.SetValue(dst, v);
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (f.IsPublic) return true;
			return f.GetCustomAttributes(typeof(SerializeField), true).Length > 0;
		}

		static bool CanSerialize(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return EngineHost.IsEngine(t) || t.IsDefined(typeof(SerializableAttribute), false);
			if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType()) && !t.GetElementType().IsArray;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
			if (EngineHost.IsEngine(t)) return true; // GUIStyle, RectOffset, GUIContent, ...
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" && t.Namespace != "System.Collections" && !t.IsGenericType;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool engine, int depth)
		{
			if (v == null) return null;
			if (v is Object) { Object o; return map.TryGetValue((Object)v, out o) ? o : v; }
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (t.IsArray)
			{
				var a = (Array)v;
				var c = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map, engine, depth), i);
				return c;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(CopyValue(e, map, engine, depth));
				return l;
			}
			bool engineClass = EngineHost.IsEngine(t);
			if (depth > 10 || (engine && !engineClass)) return engine ? v : null;
			if (!engine && !CanSerialize(t)) return null;
			// a nested class copied field by field (engine classes: all state; [Serializable] game classes: serialized fields)
			object n = engineClass ? MemberwiseCloneOf(v) : New(t);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType) CopyDeclared(bt, v, n, map, depth + 1);
			return n;
		}

		static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
		}
		static object MemberwiseCloneOf(object o)
		{
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		}
	}
}
