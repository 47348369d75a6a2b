// Plain stand-in for the Unity engine: PlayerPrefs, kept in a file (EngineHost.playerPrefsPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefsException : Exception { public PlayerPrefsException(string m) : base(m) { } }

	// The store is written to EngineHost.playerPrefsPath after every change (JSON: key -> [kind, value]);
	// setting the path loads that file. With no path set the store lives in memory only.
	public static class PlayerPrefs
	{
		internal static string _path;
		static Dictionary<string, string[]> _store = new Dictionary<string, string[]>();

		internal static void SetPath(string path)
		{
			_path = path;
			_store = new Dictionary<string, string[]>();
			if (!string.IsNullOrEmpty(path) && File.Exists(path))
				_store = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) ?? new Dictionary<string, string[]>();
		}

		public static void SetInt(string key, int value) { Put(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Put(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Put(key, "string", value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string[] v;
			return _store.TryGetValue(key, out v) && v[0] == "int" ? int.Parse(v[1], CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string[] v;
			return _store.TryGetValue(key, out v) && v[0] == "float" ? float.Parse(v[1], CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string[] v;
			return _store.TryGetValue(key, out v) && v[0] == "string" ? v[1] : defaultValue;
		}
		public static bool HasKey(string key) { return _store.ContainsKey(key); }
		public static void DeleteKey(string key) { if (_store.Remove(key)) Save(); }
		public static void DeleteAll() { _store.Clear(); Save(); }
		public static void Save()
		{
			if (string.IsNullOrEmpty(_path)) return;
			string dir = Path.GetDirectoryName(Path.GetFullPath(_path));
			if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(_path, JsonSerializer.Serialize(_store));
		}
		static void Put(string key, string kind, string value)
		{
			_store[key] = new[] { kind, value };
			// Every set and delete writes the whole store to disk at once. Unity keeps changes in
			// memory until Save is called or the application quits.
			Save();
		}
	}
}
