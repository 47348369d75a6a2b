/*
 * Plays every StoryElement found under the StoryElements object in sequence, triggering one per
 * frame while the game is running. It labels the current element on screen until the list runs
 * out.
 */
using UnityEngine;

public class EA_PlayEveryStory : EventAction
{
	private bool _isRunning = false;
	private StoryElement[] _elements;
	private int _currentIndex;
		
	public override void DoAction(EventCondition condition)
	{
		// Repeat calls are ignored while a run is in progress.
		if (_isRunning)
		{
			return;
		}

		GameObject storyGroup = GameObject.Find("StoryElements");
	
		Component[] components = storyGroup.GetComponentsInChildren(typeof(StoryElement));	
		_elements = new StoryElement[components.Length];
		
		for (int i=0; i < components.Length; i++)
		{
			_elements[i] = components[i] as StoryElement;
		}
		
		_currentIndex = 0;
		PlayCurrentElement();
		_isRunning = true;
	}
	
	private void PlayCurrentElement()
	{
		_elements[_currentIndex].TriggerStory();
	}
	
	public void Update()
	{
		if (_isRunning && GameManager.isGameRunning)
		{
			// Advances one element per frame. Index 0 was already triggered by DoAction, so it is
			// not replayed.
			_currentIndex++;
			
			if (_currentIndex >= _elements.Length)
			{
				_isRunning = false;
			}
			else
			{
				PlayCurrentElement();
			}
		}
	}
	
	public void OnGUI()
	{
		if (_isRunning)
		{
			GUI.Label(new Rect(0, 0, 500, 100), _elements[_currentIndex].ToString());
		}
	}
}
