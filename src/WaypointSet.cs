/*
 * Builds a Bezier spline in Awake from the waypoint transforms, with every point at a fixed height
 * of 0.25, for other code to read through spline.
 */
using UnityEngine;

/// <summary>
/// Represents a curve connecting a set of waypoints.
/// </summary>
public class WaypointSet : MonoBehaviour
{	
	public Transform[] waypoints;
	private Spline _spline;
	public Spline spline { get { return _spline; } }
	
	void Awake()
	{
		_spline = new Spline();
		_spline.curveType = Curve.CURVE_TYPES.BEZIER;
			
		// Set the initial tangents dynamically	
		Vector3 p = new Vector3( waypoints[0].position.x, 0.25f, waypoints[0].position.z);
		_spline.AddControlPoint(p);
		
		foreach (Transform waypoint in waypoints)
		{
			p = new Vector3( waypoint.position.x * Platform.GetInstance().spriteScale, 0.25f, waypoint.position.z * Platform.GetInstance().spriteScale);
			_spline.AddControlPoint(p);
		}
		
		p = new Vector3( waypoints[waypoints.Length - 1].position.x, 0.25f, waypoints[waypoints.Length - 1].position.z);
		_spline.AddControlPoint(p);
	}
}
