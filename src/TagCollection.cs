using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Container with ability to Save/Load itself via PlayerPrefs.
/// </summary>
public class TagCollection : MonoBehaviour
{
	//Key used to store our tags between sessions.
	private const string PLAYERPREFS_KEY = "Tags";

	//The tags we hold.
	protected Hashtable _tags;

	private static TagCollection _instance;

	//Ensure singleton behavior
	public static TagCollection GetInstance()
	{
		if(_instance == null)
		{
			// Falls back to a scene search before creating one, so a collection placed in a scene
			// is reused rather than duplicated.
			_instance = FindObjectOfType(typeof(TagCollection)) as TagCollection;
			if(_instance == null)
			{//Couldn't find it, so create a temp one.  Otherwise we could get 
			 //stuck in an infinite loop.
				GameObject go = new GameObject("TempTagCollection");
				// AddComponent runs Awake immediately, which loads saved tags and marks the new
				// object to survive scene loads.
				_instance = go.AddComponent(typeof(TagCollection)) as TagCollection;
			}
		}

		return _instance;
	}

	//Initialize our singleton, make sure we have data, and allow it to 
	//persist between scenes.
	private void Awake()
	{
		if(_instance != null && _instance != this)
		{//Another one already exists, so destroy ourselves.
			// Only the component is destroyed, not its GameObject, so the duplicate object remains
			// in the scene.
			Destroy(this);
			return;
		}
		
		_instance = this;
		// Load must run before any tag query, since _tags is null until it does.
		Load();
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Check if tags has a tag.  Strings are case sensitive.
	/// </summary>
	/// <param name="tagName"></param>
	/// <returns></returns>
	public bool HasTag(string tagName)
	{
		//Look to see if we have a tag with tagName
		return _tags.ContainsKey(tagName);
	}

	/// <summary>
	/// Add a tag.
	/// </summary>
	/// <param name="tagName"></param>
	public void AddTag(string tagName) 
	{
		if(_tags.ContainsKey(tagName) == false)
		{//Add it only if it  doesn't exist
			// Only the keys matter; values are always null.
			_tags.Add(tagName, null);
			Save();
		}
	}

	/// <summary>
	/// Remove a tag from the hashtable.
	/// </summary>
	/// <param name="tagName"></param>
	public void RemoveTag(string tagName)
	{
		if(_tags.ContainsKey(tagName) == true)
		{//Remove only if it exists
			_tags.Remove(tagName);
			Save ();
		}
	}

	/// <summary>
	/// Just removes everything from our hashtable
	/// </summary>
	public void ClearTags()
	{
		// Clearing the stored string and reloading leaves an empty set, which is already
		// persisted.
		PlayerPrefs.SetString(PLAYERPREFS_KEY,string.Empty);
		Load();
	}

	//Save tags toplayerprefs
	private void Save()
	{
		//First, make a comma-delimited string containing the tags in the collection 
		string tagList = string.Empty;
		foreach(DictionaryEntry de in _tags)
		{
			// Tags containing a comma would be split into separate tags on the next load.
			tagList = tagList + de.Key + ",";
		}

		tagList.TrimEnd(',');

		//Save the tags in our playerprefs sequence
		PlayerPrefs.SetString(PLAYERPREFS_KEY,tagList);
	}

	//Loader for tags from playerprefs
	private void Load()
	{
		_tags = new Hashtable();
		string s = PlayerPrefs.GetString(PLAYERPREFS_KEY);

		//See if we have tags to pull from in the key
		string[] tagArr = GameStateManager.ParseArray( s );
		foreach(string tag in tagArr)
		{
            // The check guards against duplicate names in the stored string, which would make Add
            // throw.
            if (_tags.ContainsKey(tag) == false)
            {
                _tags.Add(tag, null);
            }
		}
	}
}
