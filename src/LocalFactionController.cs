/*
 * Gives each added squad its LocalHeroController as controller, or null if it has none.
 */
using UnityEngine;

public class LocalFactionController : FactionController
{	
	public override void OnSquadAdded( Squad squad )
	{
		base.OnSquadAdded( squad );
		squad.controller = squad.GetComponent(typeof(LocalHeroController)) as HeroController;
	}
}
