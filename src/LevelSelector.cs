/*
 * Turns LevelManager's chapters into fresh ArrayLists of Hashtables, one per chapter, each holding
 * a localised name and a list of per-mission dictionaries. The lists are rebuilt on every call.
 * Chapters with no visible missions, or whose levels have not loaded yet, are dropped. Selection
 * goes through the virtual OnLevelSelected, which subclasses override.
 */
using UnityEngine;
using System.Collections;

public class LevelSelector : MonoBehaviour {
	public ArrayList GetLevelSelectionData( LevelManager.LevelType levelTypes) {
		// Side effect: sets the level type LevelManager treats as current, before any chapter is
		// read.
		LevelManager.GetInstance().currentLevelType = levelTypes;
		
		LevelManager.Chapter[] chapters = LevelManager.GetInstance().chapterList;
		
		ArrayList levelData = new ArrayList();
		// In the AMAZON campaign case, returns at most one chapter. Either chapter 1 alone, or
		// chapter AMAZON_INCLUDED_CHAPTER with chapter 1's first mission prepended; a value of 2
		// yields chapters[1]'s missions led by chapters[0]'s mission 0. Each call builds new
		// lists, so the inserts never accumulate.
		if (Constants.AMAZON && 
			LevelManager.GetInstance().currentLevelType == LevelManager.LevelType.CAMPAIGN) {
			Hashtable chapterDictionary = GetChapterDictionary(chapters[0]);
			Hashtable combinedChapters;
			if (Constants.AMAZON_INCLUDED_CHAPTER > 1) {
				combinedChapters = GetChapterDictionary(chapters[Constants.AMAZON_INCLUDED_CHAPTER - 1]);
				if (combinedChapters != null && chapterDictionary != null) {
					ArrayList missionsChapter2 = combinedChapters["missions"] as ArrayList;
					ArrayList missionsChapter1 = chapterDictionary["missions"] as ArrayList;
					missionsChapter2.Insert(0, missionsChapter1[0]);
				}
			} else {
				combinedChapters = chapterDictionary;
			}
			if (combinedChapters != null) {
				levelData.Add(combinedChapters);
			}
		} else
		{
			int count = chapters.Length;
			for (int ii = 0; ii < count; ii++)
			{
				Hashtable chapterDictionary = GetChapterDictionary(chapters[ii]);
				if( chapterDictionary != null )
				{
					levelData.Add(chapterDictionary);			
				}
			}
		}
		return levelData;
	}
	
	/// <summary>
	/// Public entry that feeds the same OnLevelSelected path used by subclasses.
	/// </summary>
	public void ManualLevelSelect(LevelManager.LevelInfo level, bool restart, bool loadCheckpoint ) {
		OnLevelSelected(level, restart, loadCheckpoint);		
	}
	
	virtual protected void OnLevelSelectCanceled()
	{
	}
	
	virtual protected void OnLevelSelected(LevelManager.LevelInfo level, bool restart, bool loadCheckpoint )
	{
	}
	
	/// <summary>
	/// Returns null when the chapter has no levels or every level is filtered out. Entries that are
	/// not LevelInfo are skipped. "locked" and "availableInLite" are stored as the strings
	/// "true"/"false", not as bools.
	/// </summary>
	Hashtable GetChapterDictionary( LevelManager.Chapter chapter )
	{
		if( chapter.levels == null || chapter.levels.Count == 0 )
		{
			return null; // levels still loading!
		}
		
		bool restrictContent = Platform.GetInstance().ShouldRestrictContent();

		Hashtable ret = null;
		ArrayList chapterLevelDictionaries = new ArrayList();
		for( int i = 0; i < chapter.levels.Count; i++ )
		{
			LevelManager.LevelInfo level = chapter.levels[i] as LevelManager.LevelInfo;
			if( level != null )
			{
				Hashtable levelDictionary = new Hashtable();
				
				levelDictionary.Add("name", StringTable.GetString(level.stringTableKey) );
				// Locked levels show the shared locked text, unless alwaysLocked is set, in which
				// case they keep their own description.
				levelDictionary.Add("description", StringTable.GetString(level.isLocked && !level.alwaysLocked ? "LEVEL.NAME.LOCKED" : level.stringTableDescriptionKey) );
				levelDictionary.Add("icon", level.thumbnailImage );
				levelDictionary.Add("iconBackground", level.isSmallMap? "Front_End_Mission_Small_Shadow.png" : "Front_End_Game_Picture_Drop_Shadow.png" );
				levelDictionary.Add("key", level.filename );
				levelDictionary.Add("locked", level.isLocked ? "true" : "false" );
				levelDictionary.Add("availableInLite", level.availableInLite ? "true" : "false");
				levelDictionary.Add("dlcPackage", level.dlcPackage);
				
				// Content restriction overrides the lock state and description for any level not
				// marked availableInLite.
				if( restrictContent )
				{
					if(!level.availableInLite )
					{
						levelDictionary["locked"] = "true";
						levelDictionary["description"] = "Requires the full version of Highborn";
					}   
				}

				// The dictionary is built first and then discarded, so a hidden locked level is
				// left out of the list entirely.
				if( level.isLocked && level.isHiddenWhenLocked )
				{
					continue;
				}
				
				chapterLevelDictionaries.Add( levelDictionary );
			}
		}
		
		if( chapterLevelDictionaries.Count == 0 )
		{
			return null;	
		}
		
		ret = new Hashtable();
		ret.Add("name", StringTable.GetString( chapter.stringTableKey ) );					
		ret.Add("missions", chapterLevelDictionaries );
		
		return ret;
	}
}
