using System.Collections;
using UnityEngine;

/// <summary>
/// Localized text by key, read once from the text asset "StringTable" through Resources: one
/// "KEY=text" per line, "\n" in a text for a line break. A key it lacks gives the key back.
/// </summary>
public class StringTable
{
	private const string RESOURCE_NAME = "StringTable";
	private static Hashtable _strings;

	/// <summary>
	/// args are formatted into the text's {0}, {1} ... places.
	/// </summary>
	public static string GetString(string key, params object[] args)
	{
		if (key == null)
			return null;

		Hashtable strings = Load();
		string text = (strings != null && strings.ContainsKey(key)) ? (string)strings[key] : key;
		if (args != null && args.Length > 0)
		{
			text = string.Format(text, args);
		}
		return text;
	}

	/// <summary>
	/// Null while the asset cannot be loaded; it is then asked for again on the next lookup.
	/// </summary>
	private static Hashtable Load()
	{
		if (_strings == null)
		{
			TextAsset asset = Resources.Load(RESOURCE_NAME) as TextAsset;
			if (asset != null)
			{
				Hashtable strings = new Hashtable();
				foreach (string rawLine in asset.text.Split('\n'))
				{
					string line = rawLine.TrimEnd('\r');
					int split = line.IndexOf('=');
					if (split <= 0)
						continue;
					strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Replace("\\n", "\n");
				}
				_strings = strings;
			}
		}
		return _strings;
	}
}

// StoryManager names this namespace in a using directive; the strings themselves live in the data
// file above, so nothing is generated into it.
namespace Bridaro.Generated.Localization
{
}
