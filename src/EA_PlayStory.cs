/*
 * Triggers one story element unless Constants.SKIP_DIALOG is set.
 */
using UnityEngine;

public class EA_PlayStory : EventAction
{
	public StoryElement _storyElement;
	
	public override void DoAction(EventCondition condition)
	{
        if (Constants.SKIP_DIALOG)
		{
            return;
		}
		
		_storyElement.TriggerStory();
	}
}
