/*
 * Drains health from the enemy. ApplyPreEffects returns the caster's heal as a negative first
 * entry and a fifth of the enemy's maximum health as the second. The playing state spawns two
 * particle effects at the enemy and stops them at two seconds, calling OnAttack for every enemy
 * combatant and refreshing the caster's HUD at the same moment. The spell ends one second after
 * _VFXDuration.
 */
using UnityEngine;

using static Constants;

/// <summary>
/// LifeTap
/// </summary>
[AddComponentMenu("Combat Mode/Spells/Life Tap")]
public class CombatSpellLifeTap : CombatSpell
{
	public int damageAmount = 30;
	public GameObject 	_lifeTapVFX;
	public GameObject	_lifeTapVFX2;

	private GameObject _VFXObject1;
	private GameObject _VFXObject2;
	
	private float _timeElapsed = 0.0f;
	private float _VFXDuration = 3.0f;
	private float _emitStopPoint = 2.0f;
	private bool _stoppedEmitting;
	
	public override eSpell ID
	{ 
		get { return eSpell.LIFE_TAP; }
	}
	
	public override int[] ApplyPreEffects(CombatSquad friendly, CombatSquad enemy)
	{
		// The heal is a fifth of max health rounded up, capped at the missing health. Max 50 and
		// health 45 give 10, cut to 5.
		int lifeTapAmount = Mathf.CeilToInt((float)friendly.properties.maxHealth * 0.2f);
		if(friendly.health + lifeTapAmount > friendly.properties.maxHealth)
		{
			lifeTapAmount = friendly.properties.maxHealth - friendly.health;
		}
		return new int[] {-1 * lifeTapAmount, Mathf.CeilToInt((float)enemy.properties.maxHealth * 0.2f)};
	}

	protected override void Setup()
	{
	}
	
	protected override void Enter_StatePlaying()
	{
		Vector3 pos = _enemy.transform.position + Vector3.up * 1.0f;
		_VFXObject1 = (GameObject)Instantiate(_lifeTapVFX, pos, _friendly.transform.rotation);
		_VFXObject2 = (GameObject)Instantiate(_lifeTapVFX2, pos, _friendly.transform.rotation);
		_stoppedEmitting = false;
	}

	protected override void Update_StatePlaying()
	{_timeElapsed += _combatManager.deltaTime;
		// The flag makes the stop, the attacks and the HUD refresh happen once, on the first frame
		// past _emitStopPoint.
		if(!_stoppedEmitting && _timeElapsed >= _emitStopPoint)
		{
			_stoppedEmitting = true;
			_VFXObject1.particleEmitter.emit = false;
			_VFXObject2.particleEmitter.emit = false;
			foreach(CombatantActor unit in _enemy.combatants)
			{
				_combatManager.OnAttack(unit);
			}
			_combatManager.UpdateHUD(_friendly);
		}
		if(_timeElapsed >= _VFXDuration+1.0f)
		{
			Done();
		}
	}

	protected override void Exit_StatePlaying()
	{
	}
}
