using UnityEngine;

using static Constants;

/// <summary>
/// Fiery Breath
/// Targets the whole enemy squad.
/// The damage increases with the enemy unit's physical defense.
/// </summary>
[AddComponentMenu("Combat Mode/Spells/Fiery Breath")]
public class CombatSpellFieryBreath : CombatSpell
{
	public int damageAmount = 45;
	public GameObject _vfxPrefab;
	
	private GameObject _vfxObject;
	
	private float _timeElapsed = 0.0f;
	private float _vfxDuration = 3.0f;
	private float _moveDuration = 1.0f;
	private bool _vfxDestroyed = false;
	private bool _impactPlayed = false;
	private Vector3 _dragonPosition;
	
	public override eSpell ID
	{ 
		get { return eSpell.FIERY_BREATH; }
	}
	
	/// <summary>
	/// Damage scales with the enemy's physical defence; a defence of 2 with 45 gives 90.
	/// </summary>
	public override int[] ApplyPreEffects(CombatSquad friendly, CombatSquad enemy)
	{
		return new int[] {0, (int)Mathf.Floor(enemy.properties.physicalDefense * damageAmount)};
	}

	protected override void Setup()
	{
	}


	protected override void Enter_StatePlaying()
	{
		Vector3 pos = _enemy.transform.position + Vector3.up * 14.0f + Vector3.left * 2.0f + Vector3.forward * -3.0f;
		_vfxObject = (GameObject)Instantiate(_vfxPrefab, pos, Quaternion.identity);
		_vfxObject.particleEmitter.emit = false;
		if(_friendly.properties.squadType == UNIT_TYPES.DRAGON)
		{
			foreach(CombatantActor unit in _friendly.combatants)
			{
				// Only the last combatant's position is stored, and every dragon is put back there
				// at the end.
				_dragonPosition = unit.transform.position;
			}
		}
	}

	protected override void Update_StatePlaying()
	{
		// Translate up
		if(_timeElapsed < _moveDuration)
		{
			if(_friendly.properties.squadType == UNIT_TYPES.DRAGON)
			{
				foreach(CombatantActor unit in _friendly.combatants)
				{
					unit.transform.position += new Vector3(0.0f, 18.0f*Time.deltaTime, 0.0f);
				}
			}
			else
			{
				// hack to get dragon functionality sort of working.  We just set the _timeElapsed to where we want it and display the VFX until it's done, and then the combat ends
				_timeElapsed = _moveDuration;
			}
		}
		if(_timeElapsed >= _moveDuration && _timeElapsed <= _vfxDuration + _moveDuration)
		{
			_vfxObject.particleEmitter.emit = true;
			_vfxObject.transform.Translate(0.0f, 0.0f, 8.0f * Time.deltaTime);
		}
		// Hits land at 3.5 seconds, partway through the breath, and only once.
		if(_timeElapsed >= 3.5f && !_impactPlayed)
		{
			foreach(CombatantActor unit in _enemy.combatants)
			{
				_combatManager.OnAttack(unit);
			}
			_impactPlayed = true;
		}
		// Non-dragon casters end here, after a 4 second effect; dragons first descend for another
		// second.
		if(_timeElapsed >= _vfxDuration + _moveDuration)
		{
			if(_friendly.properties.squadType == UNIT_TYPES.DRAGON)
			{
				// Translate down
				foreach(CombatantActor unit in _friendly.combatants)
				{
					unit.transform.position += new Vector3(0.0f, -18.0f*Time.deltaTime, 0.0f);
				}
				if(!_vfxDestroyed)
				{
					_vfxObject.particleEmitter.emit = false;
					_vfxDestroyed = true;
				}
			}
			else
			{
				_vfxObject.particleEmitter.emit = false;
				Done();
			}
		}
		if(_timeElapsed >= _vfxDuration + _moveDuration*2.0f)
		{
			if(_friendly.properties.squadType == UNIT_TYPES.DRAGON)
			{
				// done moving units down, reset their positions
				foreach(CombatantActor unit in _friendly.combatants)
				{
					unit.transform.position = _dragonPosition;
				}
			}
			Done();
		}
		_timeElapsed += _combatManager.deltaTime;
	}

	protected override void Exit_StatePlaying()
	{
	}
}
