using UnityEngine;
using System.Collections;

/// <summary>
/// Turns mouse or touch input into taps and drags and hands them to registered IInputObjects in
/// priority order.
/// </summary>
public class InputManager : MonoBehaviour
{
	private enum DragState
	{
		NONE,
		ACTIVE,
		ENDED,
		CANCELED
	}
	
	private ArrayList inputObjects = new ArrayList();
	
	/// <summary>
	/// Seconds; two touches starting within this merge into one drag, and on mouse a quicker press
	/// counts as a tap.
	/// </summary>
	public float touchTolerance = 0.25f;
	
	// cached Input states
	private int maxTouches = 5;
	private int[] activeTouches;
	private Vector2[] touchPos;
	private Vector2[] touchInitialPos;
	private Vector2[] touchDelta;
	private TouchPhase[] touchPhase;
	private float[] touchStartTime;
	private int[] tapCount;
	private int numTouches;
	private bool on_iPhone;
	
	// drag states
	private DragState activeDragState;
	private float activeDragStartTime;
	private int numActiveDragTouches;
	
	private void Start()
	{
		if(Platform.PLATFORM.IPHONE == Platform.GetInstance().platform || Platform.PLATFORM.IPAD == Platform.GetInstance().platform)
		{
			on_iPhone = !Application.isEditor;
		}
		
		Debug.Log(SystemInfo.processorType);
		Debug.Log(SystemInfo.operatingSystem);
	}
	
	private void Awake()
	{
		// Every per-touch array has maxTouches slots indexed by fingerId modulo maxTouches.
		activeTouches = new int[maxTouches];
		touchPos = new Vector2[maxTouches];
		touchInitialPos = new Vector2[maxTouches];
		touchDelta = new Vector2[maxTouches];
		touchPhase = new TouchPhase[maxTouches];
		touchStartTime = new float[maxTouches];
		tapCount = new int[maxTouches];
		
		for(int i=0; i<maxTouches; i++)
		{
			// Starting as Canceled lets the first real touch on each slot record its start time
			// and initial position.
			touchPhase[i] = TouchPhase.Canceled;
			tapCount[i] = 0;
		}
	}
	
	public void RegisterInputObject(IInputObject obj)
	{
		int i =0;
		// Skips past entries of higher priority, so the list stays sorted high to low and equal
		// priorities go before older ones.
		for (i = 0; i < inputObjects.Count; i++)
		{
			IInputObject go = inputObjects[i] as IInputObject;
			if(go != null && go.priority > obj.priority)
			{
				continue;
			}
			break;
		}
		inputObjects.Insert(i, obj);
	}
	
	public void UnregisterInputObject(IInputObject obj)
	{
		inputObjects.Remove(obj);
	}
	
#region Input Gathering
	
	private void GatherIPhoneInput()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		
		if(on_iPhone && activeTouches != null)
		{
			numTouches = Input.touchCount;
			
			// With more touches than slots, numTouches is clamped and the touch arrays are left as
			// the previous frame had them.
			if(numTouches > maxTouches)
			{
				numTouches = maxTouches;
			}
			else
			{		
				for (int i=0; i<numTouches; i++)
				{
					Touch touch = Input.GetTouch(i);
					int fingerId = touch.fingerId;
					// Finger ids are folded into the fixed arrays; two fingers whose ids differ by
					// maxTouches share a slot.
					fingerId %= maxTouches;
					
					if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
					{
						//only set start time and initial position if the 
						//touch had been released or was previously invalid
						if(touchPhase[fingerId] == TouchPhase.Ended ||
							touchPhase[fingerId] == TouchPhase.Canceled)
						{
							touchStartTime[fingerId] = Time.time;
							touchInitialPos[fingerId] = touch.position;
						}
					}
						
					//always keep the current position as the touch could've moved
					touchPos[fingerId] = touch.position;
					touchDelta[fingerId] = touch.deltaPosition;
					touchPhase[fingerId] = touch.phase;
					tapCount[fingerId] = touch.tapCount;
					
					activeTouches[i] = fingerId;
				}
			}
		}
	}
	
	private void GatherMouseInput()
	{
		if(!on_iPhone && activeTouches != null)
		{
			numTouches = 0;
			
			//left mouse button is down
			if(Input.GetMouseButtonDown(0))
			{
				numTouches = 1;
				touchStartTime[0] = Time.time;
				touchPhase[0] = TouchPhase.Began;
				touchDelta[0] = new Vector2(0,0);
				touchPos[0] = Input.mousePosition;
				touchInitialPos[0] = Input.mousePosition;
				tapCount[0] = 0;
			}
			//left mouse button was released
			else if(Input.GetMouseButtonUp(0))
			{
				numTouches = 1;
				touchPhase[0] = TouchPhase.Ended;
				touchDelta[0] = (Vector2)Input.mousePosition - touchPos[0];
				touchPos[0] = Input.mousePosition;
				tapCount[0] = 1;
			}
			//left mouse button is being held
			else if(Input.GetMouseButton(0))
			{
				numTouches = 1;
				touchPhase[0] = TouchPhase.Moved;
				touchDelta[0] = (Vector2)Input.mousePosition - touchPos[0];
				touchPos[0] = Input.mousePosition;
			}
			//left mouse button was held, but the mouse moves outside of the game window
			//if not handled, drags and long taps will never be ended
			else if(activeDragState == DragState.ACTIVE)
			{
				numTouches = 1;
				touchPhase[0] = TouchPhase.Ended;
				tapCount[0] = 1;
			}
			
			//handle simulation of multple touches
			//if either command key is held, there are two touches possible, with
			//key held being repesented by touch [1] and the mouse being touch [0]
			if(numTouches == 1)
			{
				activeTouches[0] = 0;
				// Both simulated touches point at slot 0, so a second "finger" has the same
				// position and delta as the mouse.
				if(Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand))
				{
					numTouches = 2;
					activeTouches[1] = 0;
				}
			}
		}
	}
#endregion
	
	private void CalculateGestures()
	{
		for(int i=0; i < numTouches; i++)
		{
			int fingerId = activeTouches[i];

			
			// Each phase is read from state gathered earlier; Update gathers mouse input before
			// and touch input after this call, so touch gestures act on the previous frame's data.
			switch(touchPhase[fingerId])
			{
			//finger first down on a valid drag point
			case TouchPhase.Began:
				Debug.Log("touchphase began");
				if(activeDragState == DragState.ACTIVE)
				{
					//check if this second touch is similar to another
					float sTime = Time.time;
					NotifyDragCanceled();
					
					// The current drag is cancelled first; a close second touch restarts it with
					// one more finger, otherwise the drag is dropped.
					if(sTime - activeDragStartTime < touchTolerance)
					{
						//merge this touch with the first one if they occured sufficiently close
						activeDragStartTime = sTime;
						numActiveDragTouches++;
						NotifyDragBegan();
					}
					else
					{
						//two discreet touches, cancel everything
						activeDragState = DragState.NONE;
					}
				}
				else
				{
					//start a new drag attempt
					activeDragStartTime = Time.time;
					numActiveDragTouches = 1;
					activeDragState = DragState.ACTIVE;
					NotifyDragBegan();
				}
				break;
			//finger(s) up from a valid drag point
			case TouchPhase.Ended:
				
				// Squared distance, so 100 means the press moved less than 10 pixels.
				float distance = (touchInitialPos[fingerId] - touchPos[fingerId]).sqrMagnitude;
				
				Debug.Log("is on iphone " + on_iPhone);
				Debug.Log("with tapcount " + tapCount[fingerId]);
				
				//tests for a tap
				if((on_iPhone && tapCount[fingerId] > 0) ||
					(!on_iPhone && Time.time - touchStartTime[fingerId] < touchTolerance && distance < 100.0f))
				{
					activeDragState = DragState.NONE;
					NotifyDragCanceled();
					NotifyTap(tapCount[fingerId], touchPos[fingerId]);
				}
				//we're waiting for a long tap, notify the end
				else if(activeDragState == DragState.ACTIVE)
				{
					activeDragState = DragState.ENDED;
					NotifyDragEnded();
				}
				
				// Cleared so the same ended touch cannot report another tap.
				tapCount[fingerId] = 0;
				break;
			case TouchPhase.Canceled:
				//something happened and we lost the tap!
				activeDragState = DragState.NONE;
				NotifyDragCanceled();
				break;
			default:
				break;
			}
		}
		
		// notify any active drag that there was a change
		if(activeDragState == DragState.ACTIVE)
		{
			UpdateDrag();
		}
	}
	
	private void UpdateDrag()
	{
		// Handlers go in registration order, highest priority first; the first one returning true
		// stops the rest.
		for(int i=0; i < inputObjects.Count; i++)
		{
			IInputObject go = inputObjects[i] as IInputObject;
			if(go != null && go.UpdateDrag(numActiveDragTouches, activeTouches, touchPos, touchDelta))
					break;
		}
	}

	private void NotifyTap(int tapCount, Vector2 pos)
	{
		Debug.Log("NotifyTap");
		for(int i=0; i < inputObjects.Count; i++)
		{
			IInputObject go = inputObjects[i] as IInputObject;
			if(go != null && go.OnTap(tapCount, pos))
					break;
		}
	}
	
	private void NotifyDragBegan()
	{
		for(int i=0; i < inputObjects.Count; i++)
		{
			IInputObject go = inputObjects[i] as IInputObject;
			if(go != null && go.OnDragBegan(numActiveDragTouches, activeTouches, touchPos, touchDelta))
					break;
		}
	}

	private void NotifyDragEnded()
	{
		for(int i=0; i < inputObjects.Count; i++)
		{
			IInputObject go = inputObjects[i] as IInputObject;
			if(go != null && go.OnDragEnded(numActiveDragTouches, activeTouches, touchPos, touchDelta))
					break;
		}
	}
	
	private void NotifyDragCanceled()
	{
		for(int i=0; i < inputObjects.Count; i++)
		{
			IInputObject go = inputObjects[i] as IInputObject;
			if(go != null && go.OnDragCanceled())
					break;
		}
	}

	private void Update()
	{
		GatherMouseInput();
		CalculateGestures();
		GatherIPhoneInput();
	}
	
	private void FixedUpdate()
	{				
	}
}
