using UnityEngine;
using System;

/// <summary>
/// One card of a story element: where it sits, how it enters or leaves, its text and portrait. The
/// last three fields are the card's live state, animated by StoryManager while it is on screen.
/// </summary>
[Serializable]
public class StoryPage
{
	public StoryPageLocation _pageLocation;
	public StoryTransitionType _transitionType;
	public float _transitionTime;

	// String table keys; null shows no text.
	public string _textID;
	public string _titleID;

	// Atlas sprite name of the portrait; empty means no portrait.
	public string _portraitSpriteName = string.Empty;
	public float _portraitSpriteScale = 1.0f;
	public Constants.FACTIONS _portraitFaction = Constants.FACTIONS.NONE;
	public bool _useHeroPortraitFrame;

	[NonSerialized] public Rect currentDisplayRect;
	[NonSerialized] public float imageAlpha;
	[NonSerialized] public float timeInTransition;
}
