/*
 * Forwards every IInputObject callback unchanged to the assigned MapModeManager and returns its
 * result. It registers with the InputManager in OnEnable and unregisters in OnDisable, so map
 * input flows only while this component is enabled.
 */
using UnityEngine;

public class MapInputProxy : MonoBehaviour, IInputObject
{
	public InputManager _inputManager;
	/// <summary>
	/// Must be assigned before any input arrives, since each callback dereferences it.
	/// </summary>
	public MapModeManager _mapModeManager;
	
	/// <summary>
	/// Starts at 0 unless it is set through the public priority property.
	/// </summary>
	protected int _priority;
	
	#region IInputObject
	bool IInputObject.UpdateDrag( int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		return _mapModeManager.UpdateDrag(numTouches, touchIndices, touchPositions, touchDeltas);
	}
	
	bool IInputObject.OnTap( int numTaps, Vector2 pos )
	{
		return _mapModeManager.OnTap(numTaps, pos);	//this is a global tap, not only on this object
	}
	
	bool IInputObject.OnDragBegan(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		return _mapModeManager.OnDragBegan(numTouches, touchIndices, touchPositions, touchDeltas);
	}
	
	bool IInputObject.OnDragEnded(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
	{
		return _mapModeManager.OnDragEnded(numTouches, touchIndices, touchPositions, touchDeltas);
	}
	
	bool IInputObject.OnDragCanceled()
	{
		return _mapModeManager.OnDragCanceled();
	}
	
	public int priority
	{
		get { return _priority; }
		set { _priority = value; }
	}
	#endregion
	
	void OnEnable()
	{
		_inputManager.RegisterInputObject(this);
	}
	
	void OnDisable()
	{
		_inputManager.UnregisterInputObject(this);
	}
}
