/*
 * Yields two pages per showing: first a centered dissolve-in page with portrait, title and text,
 * then a bare dissolve-out page. After that it returns null until Finish resets the state to INIT.
 */
using UnityEngine;

public abstract class NotificationStoryElement : StoryElement {
	protected enum NotificationState {
		INIT,
		SHOWING,
		DONE
	}
	public string _titleStringID;
	public string _textStringID;
	
	protected NotificationState _state = NotificationState.INIT;
	protected EVENT_TYPES _eventType;
	protected string _spriteName;
	
	public override StoryPage GetNextPage()
	{
		StoryPage page = null;
		if (_state == NotificationState.INIT)
		{
			page = new StoryPage();
			page._portraitSpriteName = _spriteName;
			page._titleID = _titleStringID;
			page._textID = _textStringID;
			page._transitionTime = 0.2f;
			page._pageLocation = StoryPageLocation.CENTER;
			page._transitionType = StoryTransitionType.DISSOLVE_IN;
			_state = NotificationState.SHOWING;
		}
		else if (_state == NotificationState.SHOWING)
		{
			// The closing page has no text or portrait; it only runs the 0.2 second dissolve out.
			page = new StoryPage();
			page._pageLocation = StoryPageLocation.CENTER;
			page._transitionType = StoryTransitionType.DISSOLVE_OUT;
			page._transitionTime = 0.2f;
			_state = NotificationStoryElement.NotificationState.DONE;
		}
		
		return page;
	}
	
	public override void Finish()
	{
		_state = NotificationState.INIT;
	}
	
}
