/*
 * Hands out a fixed array of story pages, one per call, from a cursor that TriggerStory and Finish
 * both reset to -1.
 */
using UnityEngine;

public class DialogueStoryElement : StoryElement {
	public StoryPage[] _pages;
	
	private int _currentPageIndex = -1;
	
	public override string ToString()
	{
		if (_currentPageIndex < 0 || _currentPageIndex >= _pages.Length)
		{
			return base.ToString();
		}
		return _pages[_currentPageIndex]._titleID + "\n" + _pages[_currentPageIndex]._textID;
	}
	
	public override void TriggerStory()
	{
		_currentPageIndex = -1;
		StoryManager.GetInstance().QueueStoryElement(this);
	}
	
	public override StoryPage GetNextPage()
	{
		StoryPage page = null;
		// Incrementing first means the first call after a reset returns page 0; once the cursor
		// passes the end, each call returns null.
		_currentPageIndex++;
		if (_currentPageIndex < _pages.Length)
		{
			page = _pages[_currentPageIndex];
		}
		return page;
	}
	
	public override void Finish()
	{
		_currentPageIndex = -1;
	}
}
