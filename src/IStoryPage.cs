/// <summary>
/// Enums for where a story page sits and how it enters or leaves.
/// </summary>
public enum StoryPageLocation 
{
	LEFT,
	RIGHT,
	CENTER,
}

public enum StoryTransitionType 
{
	SLIDE_IN,
	BUMP,
	DISSOLVE_IN,
    CUT_IN,
    SLIDE_OUT,
    DISSOLVE_OUT,
    CLEAR,
}
