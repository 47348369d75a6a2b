// Plain stand-in for the Unity engine: Resources (assets registered by the host; text files as TextAsset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] _bytes;
		public TextAsset() { _bytes = new byte[0]; }
		public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(string name, byte[] bytes) { this.name = name; _bytes = bytes; }
		public string text
		{
			get
			{
				int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
			}
		}
		public byte[] bytes { get { return _bytes; } }
		public override string ToString() { return text; }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// isDone is fixed at true and progress at 1 in this stub, unlike Unity, where they report
		/// the operation's actual state.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public int priority;
		public bool allowSceneActivation = true;
	}

	// Load(path): an asset given to EngineHost.RegisterResource(path, ...), else a text file
	// "<EngineHost.resourcesFolder>/<path>.txt|.xml|.json|.bytes" as a TextAsset, else null. Paths ignore case.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> _registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<string, TextAsset> _textCache = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".bytes" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			Object o;
			if (_registered.TryGetValue(path, out o) && !Object.IsNull(o) && type.IsInstanceOfType(o)) return o;
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			return LoadText(path);
		}

		static TextAsset LoadText(string path)
		{
			TextAsset t;
			if (_textCache.TryGetValue(path, out t) && !Object.IsNull(t)) return t;
			if (string.IsNullOrEmpty(EngineHost.resourcesFolder)) return null;
			foreach (string ext in TextExtensions)
			{
				string file = Path.Combine(EngineHost.resourcesFolder, path + ext);
				if (!File.Exists(file)) continue;
				t = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
				_textCache[path] = t;
				return t;
			}
			return null;
		}

		// Everything registered at or below the folder `path`, and the text files in that folder tree.
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type type)
		{
			string prefix = (path ?? "").Trim('/');
			var r = new List<Object>();
			foreach (var kv in _registered)
			{
				string k = kv.Key.Trim('/');
				bool under = prefix.Length == 0 || k.Equals(prefix, StringComparison.OrdinalIgnoreCase) || k.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase);
				if (under && !Object.IsNull(kv.Value) && type.IsInstanceOfType(kv.Value)) r.Add(kv.Value);
			}
			if (type.IsAssignableFrom(typeof(TextAsset)) && !string.IsNullOrEmpty(EngineHost.resourcesFolder))
			{
				string dir = Path.Combine(EngineHost.resourcesFolder, prefix);
				if (Directory.Exists(dir))
					foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
					{
						if (Array.IndexOf(TextExtensions, Path.GetExtension(f).ToLowerInvariant()) < 0) continue;
						string rel = Path.GetRelativePath(EngineHost.resourcesFolder, f).Replace('\\', '/');
						rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
						if (_registered.ContainsKey(rel)) continue;
						TextAsset t = LoadText(rel);
						if (t != null) r.Add(t);
					}
			}
			return r.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which unloads the given asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
	}
}
