/*
 * Applies idol bonuses to squads through three static delegate tables indexed by idol type: one
 * applies map effects, one undoes them, and one applies combat effects. Map effects and their
 * removal run only while a MapModeManager instance exists, and NONE or a null squad does nothing.
 * Explorer is the only idol that changes the map squad, by one point of move range; warrior and
 * defender act only in combat.
 */
using System;
using UnityEngine;

[System.Serializable]
public class IdolInfo
{
	public IDOL_TYPES idolType;
	public string idolSpriteName;
	public string idolNameStringID;
	public string idolDescriptionStringID;
}

public class Idol : MonoBehaviour
{
	private delegate void IdolMapDelegate(Squad squad);
	private delegate void IdolCombatDelegate(CombatSquad squad);
	
	/// <summary>
	/// Each table is indexed by the integer value of IDOL_TYPES, so its entries must follow the
	/// enum's explorer, warrior and defender values in order.
	/// </summary>
	private static IdolMapDelegate[] _mapAppliers = new IdolMapDelegate[] {
		new IdolMapDelegate(MapApply_Explorer),
		new IdolMapDelegate(MapApply_Warrior),
		new IdolMapDelegate(MapApply_Defender)
	};
	
	private static IdolMapDelegate[] _mapUnappliers = new IdolMapDelegate[] {
		new IdolMapDelegate(MapUnapply_Explorer),
		new IdolMapDelegate(MapUnapply_Warrior),
		new IdolMapDelegate(MapUnapply_Defender)
	};
	
	private static IdolCombatDelegate[] _combatAppliers = new IdolCombatDelegate[] {
		new IdolCombatDelegate(CombatApply_Explorer),
		new IdolCombatDelegate(CombatApply_Warrior),
		new IdolCombatDelegate(CombatApply_Defender)
	};
	
	public static void ApplyCombatEffects(IDOL_TYPES type, CombatSquad squad) {
		if (type == IDOL_TYPES.NONE || squad == null) {
			return;
		}
		_combatAppliers[(int)type](squad);
	}

	public static void ApplyMapEffects(IDOL_TYPES type, Squad squad) {
		if (type == IDOL_TYPES.NONE || squad == null || !IsInMapMode()) { 
			return;
		}
		_mapAppliers[(int)type](squad);
	}
	
	public static void UnapplyMapEffects(IDOL_TYPES type, Squad squad) {
		if (type == IDOL_TYPES.NONE || squad == null || !IsInMapMode()) {
			return;
		}
		
		_mapUnappliers[(int)type](squad);
	}
	
	// Used to determine whether or not we're supposed to be applying map based effects.
	// When we're not, the singleton instance for the MapModeManager doesn't exist, which can cause null pointer
	// or index out of bounds exceptions.
	private static bool IsInMapMode() {
		return MapModeManager.GetInstance() != null;
	}


	/// <summary>
	/// The +1 here and the -1 in MapUnapply_Explorer must stay paired, or repeated apply and
	/// unapply calls would drift the move range.
	/// </summary>
	private static void MapApply_Explorer(Squad squad) {
		squad.AdjustMoveRange(1);
	}
	
	private static void MapUnapply_Explorer(Squad squad) {
		squad.AdjustMoveRange(-1);
	}
	
	private static void CombatApply_Explorer(CombatSquad squad) {
	}
	
	
	private static void MapApply_Warrior(Squad squad) {
	}
	
	private static void MapUnapply_Warrior(Squad squad) {
	}
	
	/// <summary>
	/// Scales both damage bounds by 1.15 and rounds to integers, so 20 becomes 23 and 7 becomes 8.
	/// </summary>
	private static void CombatApply_Warrior(CombatSquad squad) {
		squad.properties.minDamage = Mathf.RoundToInt(squad.properties.minDamage * 1.15f);
		squad.properties.maxDamage = Mathf.RoundToInt(squad.properties.maxDamage * 1.15f);
	}
	
	
	private static void MapApply_Defender(Squad squad) {
	}
	
	private static void MapUnapply_Defender(Squad squad) {
	}
	
	/// <summary>
	/// Lowers both defenses by a flat 0.15, clamped at zero, so 0.1 becomes 0 and 0.5 becomes 0.35.
	/// </summary>
	private static void CombatApply_Defender(CombatSquad squad) {
		squad.properties.physicalDefense = Mathf.Max(0.0f, squad.properties.physicalDefense - 0.15f);
		squad.properties.magicalDefense = Mathf.Max(0.0f, squad.properties.magicalDefense - 0.15f);
	}
}
