/*
 * Base combat support effect owned by a point of interest. A prefab is cloned with CreateInstance,
 * then StartSupport is called on the clone with a target squad and a completion callback. This
 * base version plays nothing and invokes the callback at once when one is given; subclasses
 * override both methods to play projectiles or spells before calling back.
 */
using UnityEngine;

public class POICombatSupport : Spell
{
	// ------------------------
	// ENUMS
	// ------------------------
	public enum POI_COMBAT_SUPPORT_TYPE
	{
		ARROWS = 25,
		FIREBALLS = 24,
		LIGHTNING = 26,
		NONE = 27
	};

	// ------------------------
	// DELEGATES
	// ------------------------
	public delegate void SupportCompleteCallback();

	// ------------------------
	// PUBLIC VARIABLES
	// ------------------------
	public Constants.CombatMode.DAMAGE_TYPE damageType;
	public POICombatSupport.POI_COMBAT_SUPPORT_TYPE supportType;
	public int minDamage = 1;
	public int maxDamage = 1;

	// ------------------------
	// MONOBEHAVIOUR API
	// ------------------------

	// ------------------------
	// PRIVATE VARIABLES
	// ------------------------

	// ------------------------
	// PROPERTIES
	// ------------------------
	public override eSpell ID
	{
		// The support type's number is cast straight to eSpell, so each member above maps to the
		// eSpell with the same numeric value.
		get { return (eSpell)supportType; }
	}

	// ------------------------
	// PUBLIC SUPPORT METHODS
	// ------------------------

	// ------------------------
	// VIRTUAL METHODS
	// ------------------------
	public virtual POICombatSupport CreateInstance()
	{
		return (POICombatSupport)((GameObject)GameObject.Instantiate(gameObject)).GetComponent(typeof(POICombatSupport));
	}

	public virtual void StartSupport(CombatSquad target, SupportCompleteCallback onSupportComplete)
	{
		if (onSupportComplete != null)
			onSupportComplete();
	}

	// ------------------------
	// PRIVATE SUPPORT METHODS
	// ------------------------

} // class POICombatSupport
