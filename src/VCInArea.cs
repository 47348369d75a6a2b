/*
 * Victory condition that runs on each HERO_MOVED event: it takes the sending squad's GameObject
 * and checks its name against names by exact match. If the name matches and the object lies within
 * radius of this object, it reports a win for the local player's faction.
 */
using UnityEngine;

[AddComponentMenu("Scripts/VictoryConditions/VCInArea")]
public class VCInArea : VictoryCondition {
	public float radius;
	public string[] names;
	
	// Use this for initialization
	void Start () {
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.HERO_MOVED, OnEventTriggered);
	}

    bool OnEventTriggered (Event evt){
		GameObject movedObject = ((Squad)evt.sender).gameObject;
		if (movedObject == null)
		{
			Debug.LogWarning("VCInArea received invalid value type, expected GameObject");
			return false;
		}
		
		bool valid = false;
		
		foreach (string str in names)
		{
			if (str == movedObject.name )
			{
				valid = true;
				break;
			}
		}
		
		if (!valid)
		{
			return false;
		}
		Vector3 position = movedObject.transform.position;
		
		// The test is strict: with radius 5, a hero exactly 5 units away does not count.
		if (Vector3.Distance(position, transform.position) < radius)
		{	
			victoryConditionManager.MissionAccomplished(MapModeManager.GetInstance().localPlayerFaction);
		}
		return false;
	}
	
	#region editor related functions
	void OnDrawGizmos()
	{
		Gizmos.color = new Color(1,0,0, 0.35f);
		Gizmos.DrawSphere(transform.position, radius);
	}
	#endregion
}
