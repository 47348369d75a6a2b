/*
 * Base type for one recorded turn step. CreateBlank maps an ACTION_TYPE to a new, empty subclass
 * instance, meant to be filled through Deserialize. The virtual members give empty defaults for
 * serialisation, the pre- and post-condition hooks, the start hook, per-frame playback and the
 * camera tracking target.
 */
using UnityEngine;

public class TurnAction
{
	public enum ACTION_TYPE { MOVE, CAST_SPELL, ATTACK, DIE, SPAWN, CAPTURE, CAST_MAP_SPELL, COMBAT_BEGIN, NONE };

	virtual public ACTION_TYPE actionType
	{
		get { return ACTION_TYPE.NONE; }
	}

	public TurnAction() {}

	/// <summary>
	/// Returns null for NONE and for any type not listed, so callers must handle a null result.
	/// </summary>
	public static TurnAction CreateBlank(ACTION_TYPE type)
	{
		switch(type)
		{
			case ACTION_TYPE.ATTACK:
				return new TurnActionAttack();
			case ACTION_TYPE.CAST_SPELL:
				return new TurnActionCastSpell();
			case ACTION_TYPE.DIE:
				return new TurnActionDie();
			case ACTION_TYPE.MOVE:
				return new TurnActionMove();
			case ACTION_TYPE.SPAWN:
				return new TurnActionSpawn();
			case ACTION_TYPE.CAPTURE:
				return new TurnActionCapture();
			case ACTION_TYPE.CAST_MAP_SPELL:
				return new TurnActionMapSpellCasted();
			case ACTION_TYPE.COMBAT_BEGIN:
				return new TurnActionCombatBegin();
		}
		return null;
	}

	virtual public void Deserialize(string str) {}
	virtual public string Serialize()
	{
		return string.Empty;
	}

	virtual public void LoadPreConditions() {}
	virtual public void OnPlayStart() {}
	/// <summary>
	/// The base implementation returns true on its first call.
	/// </summary>
	virtual public bool PlayOneFrame()
	{
		return true;
	}
	virtual public void LoadPostConditions() {}

	virtual public MapEntity GetTrackingTarget()
	{
		return null;
	}

} // END TurnAction CLASS
