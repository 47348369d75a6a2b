/*
 * Base for controllers on a Faction object, with empty virtual hooks for squads added or removed
 * and turns beginning or ending.
 */
using UnityEngine;

public class FactionController : PausableBehaviour
{	
	Faction _faction = null;
	public Faction faction
	{
		get
		{
			// Looks up the Faction component on this object on first use and caches it.
			if( _faction == null )
			{
				_faction = GetComponent( typeof(Faction) ) as Faction;
			}
			return _faction;
		}
	}
	
	public virtual void OnSquadAdded( Squad squad )
	{
	
	}

	public virtual void OnSquadRemoved( Squad squad )
	{
		
	}
	
	public virtual void OnTurnBegan()
	{
		
	}
	
	public virtual void OnTurnEnded()
	{
		
	}

	protected override void PausableUpdate()
	{
	
	}
}
