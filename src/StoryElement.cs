/*
 * Base for story elements. It holds queueing and playback settings and reads all layout values
 * from a template prefab picked by _storyTemplate. Subclasses supply the page sequence through
 * TriggerStory, GetNextPage and Finish.
 */
using UnityEngine;

public abstract class StoryElement : MonoBehaviour {

	public StoryManager.Priority _priority;
	public bool _autoAdvance = false;
	public float _advanceTimer = 0.0f;
	public StoryElementTemplate.STORY_TEMPLATES _storyTemplate;
	
	public bool _playSound = true;

	private StoryElementTemplate template;

	public override string ToString()
	{
		return gameObject.name;	
	}

	public StoryElementTemplate _template 
	{
		get 
		{
			// Loaded on first access from the story elements folder plus the enum name, such as
			// ".../Story Elements/DIALOGUE". The result is kept, so later changes to
			// _storyTemplate have no effect.
			if (template == null)
			{
				template = ((GameObject)Platform.GetInstance().LoadResource("User Interface/Story Elements/" +
					_storyTemplate.ToString())).GetComponent(typeof(StoryElementTemplate)) as StoryElementTemplate;
			}
			return template;
		}
	}
	
	/// <summary>
	/// Each property below forwards one template field, so the first one read triggers the load.
	/// </summary>
	public string textBackgroundSpriteName {
		get { return _template._textBackgroundSpriteName; }
	}
	
	public string headingBackgroundSpriteName {
		get { return _template._headingBackgroundSpriteName; }
	}
	
	public string portraitBackgroundSpriteName {
		get { return _template._portraitBackgroundSpriteName; }
	}
	
	public string normalFrameSpriteName {
		get { return _template._normalFrameSpriteName; }
	}
	
	public string heroFrameSpriteName {
		get { return _template._heroFrameSpriteName; }
	}
	
	public Vector2 frameOffset {
		get { return _template._frameOffset; }
	}
	
	public bool showTyping {
		get { return _template._showTyping; }
	}
	
	public float typingSpeed {
		get { return _template._typingSpeed; }
	}
	
	public Vector2 cardSize {
		get { return _template._cardSize; }
	}
	
	public Vector2 screenOffset {
		get { return _template._screenOffset; }
	}
	
	public Rect cutOutPosition {
		get { return _template._cutOutPosition; }
	}
	
	public Rect titlePosition {
		get { return _template._titlePosition; }
	}
	
	public Rect textPosition {
		get { return _template._textPosition; }
	}
	
	public Vector2 titlePadding {
		get { return _template._titlePadding; }
	}

	public abstract void TriggerStory();
	public abstract StoryPage GetNextPage();
	public abstract void Finish();
}
