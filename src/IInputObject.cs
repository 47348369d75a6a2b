/*
 * Contract for objects that receive taps and multi-touch drags, with parallel arrays of touch
 * indices, positions and deltas; each handler returns a bool.
 */
using UnityEngine;

public interface IInputObject
{
    int priority { get; set; }
	bool UpdateDrag(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas);
	bool OnTap(int numTaps, Vector2 pos);
	bool OnDragBegan(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas);
	bool OnDragEnded(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas);
	bool OnDragCanceled();
}
