using UnityEngine;

// Provides a common set of Rect objects for multiple mission select screens.
// The screens handle their required rects.
public class MissionBriefingScreenRects : MonoBehaviour 
{
	public Rect _rectConfirmationTitle;
	public Rect _rectConfirmationContinue;
	public Rect _rectConfirmationCheckpoint;
	public Rect _rectConfirmationRestart;
	public Rect _rectConfirmationCancel;
}
