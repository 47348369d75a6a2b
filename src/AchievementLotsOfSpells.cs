/*
 * Unlocks an achievement when the local player casts a non-map spell while exactly five of the
 * faction's spells are on cooldown.
 */
using UnityEngine;

public class AchievementLotsOfSpells : Achievement {
	public override string achievementTag {
		get {
			return "ACHIEVEMENT_LOTS_OF_SPELLS";
		}
	}
	
	public override string achievementID {
		get {
			return "455824";
		}
	}
	
	protected override void RegisterForEvents ()
	{
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.SPELL_CAST, new EventManager.EventCallback(OnSpellCast));
	}

	bool OnSpellCast( Event evt ) {
		Squad casterSquad = evt.data[ "squad" ] as Squad;;
		if( casterSquad == null ) {
			return false;
		}
		// The event must carry isMapSpell as a bool, because it is cast directly; map spells never
		// count.
		bool isMapSpell = (bool)evt.data[ "isMapSpell" ];

		if( !isMapSpell && casterSquad.faction == _localPlayerFaction && _localPlayerFaction.spellsOnCooldown == 5 ) {
			UnlockAchievement();
		}
		return false;
	}

}
