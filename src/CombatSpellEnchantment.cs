/*
 * Petrifies a random share of the enemy squad. ApplyPreEffects decides how many units freeze and
 * cuts the enemy's damage range by that share. The playing state then picks that many combatants
 * and marks them frozen, fades their renderer colors toward petrifyColor over petrifyTime, and
 * stops their animation halfway through. _numToFreeze carries the count from ApplyPreEffects into
 * Enter_StatePlaying, so the pre-effects must run first. A particle effect beside the enemy stops
 * emitting after one second, and the spell ends when the fade completes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Enchantment
/// 
/// </summary>
/// 
[AddComponentMenu("Combat Mode/Spells/Enchantment")]
public class CombatSpellEnchantment : CombatSpell
{
	public int minDamageIncrease = 1;
	public int maxDamageIncrease = 1;
	public float petrifyTime = 2.0f;
	public GameObject _vfxEnchantmentPrefab;
	public Color petrifyColor = new Color(0.2f, 0.2f, 1.0f, 1.0f);

	private GameObject _vfxObject;

	private float _timeElapsed = 0.0f;
	private float _timePetrifying = 0.0f;
	private Color[] _startColors;
	private bool _stoppedAnim = false;
	private ArrayList _toFreeze;
	private int _numToFreeze = 0;
	
	public override eSpell ID
	{ 
		get { return eSpell.ENCHANTMENT; }
	}
	
	public override int[] ApplyPreEffects(CombatSquad friendly, CombatSquad enemy)
	{
		for(int i = 0; i < enemy.combatantPlaceholders.Length; ++i)
		{
			// Each placeholder adds one to the count with a 30% chance.
			if (Random.Range(0.0f, 1.0f) <= 0.3f)
			{
				_numToFreeze++;
			}
		}
		
		// When the rolls give zero, a non-hero squad still loses one unit, while a hero squad can
		// lose none.
		if (_numToFreeze == 0 && !enemy.properties.hero)
		{
			_numToFreeze = 1;
		}
		
		if (_numToFreeze > enemy.combatantPlaceholders.Length)
		{
			_numToFreeze = enemy.combatantPlaceholders.Length;
		}
		
		// With 2 of 5 units frozen, lostPercent is 0.4, and a damage range of 10–20 becomes 6–12.
		float lostPercent = (float)_numToFreeze / (float)enemy.combatantPlaceholders.Length;
			
		// damage is reduced by the amount of the squad that is frozen for the purposes of the spell (the next round is not affected)
		enemy.properties.maxDamage = Mathf.RoundToInt(enemy.properties.maxDamage * (1.0f-lostPercent));
		enemy.properties.minDamage = Mathf.RoundToInt(enemy.properties.minDamage * (1.0f-lostPercent));

		return new int[2];
	}
	
	protected override void Setup()
	{
		
	}

	protected override void Enter_StatePlaying()
	{
		_timePetrifying = 0.0f;
		_stoppedAnim = false;
		Vector3 pos;
		_startColors = new Color[_numToFreeze];
		// The effect sits three units right of the enemy when the caster is the local player's
		// faction, and three units left otherwise.
		if(_friendly.faction == MapModeManager.GetInstance().localPlayerFaction.faction)
		{
			pos = _enemy.transform.position + Vector3.up * 8.0f + Vector3.forward * -9.0f + Vector3.right * 3.0f;
		}
		else
		{
			pos = _enemy.transform.position + Vector3.up * 8.0f + Vector3.forward * -9.0f + Vector3.right * -3.0f;
		}
		_vfxObject = (GameObject)Instantiate(_vfxEnchantmentPrefab, pos, Quaternion.identity);
		int cfroz = 0;
		int it = 0;
		_toFreeze = new ArrayList();
		// Walks the combatants round-robin, picking each visited unit with a 20% chance, until
		// _numToFreeze picks are made.
		while(cfroz < _numToFreeze)
		{
			if(Random.Range(0.0f, 1.0f) < 0.2f)
			{
				_toFreeze.Add(_enemy.combatants[it]);
				_enemy.combatants[it].isFrozen = true;
				cfroz++;
			}
			it = (it+1)%_enemy.combatants.Length;
		}
		int idx = 0;
		// The first renderer's color of each picked unit becomes its fade origin, indexed in pick
		// order.
		foreach(CombatantActor unit in _toFreeze)
		{
			_startColors[idx++] = GetColorRecursively(unit);
		}
	}

	protected override void Update_StatePlaying()
	{
		_timePetrifying += _combatManager.deltaTime;
		// ratio runs from 0 to 1 over petrifyTime seconds. At 0.5 the frozen units stop animating,
		// and at 1 the spell ends.
		float ratio = (_timePetrifying)/petrifyTime;
		int idx = 0;
		foreach(CombatantActor unit in _toFreeze)
		{
			Color c = Color.Lerp(_startColors[idx++], petrifyColor, ratio);
			SetColorRecursively(unit, c);
		}
		if(!_stoppedAnim && ratio >= 0.5f)
		{
			_stoppedAnim = true;
			foreach(CombatantActor unit in _toFreeze)
			{
				unit.animate = false;
			}
		}
		if(_timeElapsed >= 1.0f)
		{
			_vfxObject.particleEmitter.emit = false;
		}
		if(ratio >= 1.0f)
		{
			Done();
		}
		_timeElapsed += _combatManager.deltaTime;
	}

	protected override void Exit_StatePlaying()
	{
		
	}
	
	private void SetColorRecursively(CombatantActor go, Color color)
	{
		// Sets the _Color property on every renderer under the unit, not just the first one.
		Component[] comps = go.GetComponentsInChildren(typeof(Renderer));
		foreach(Renderer rend in comps)
		{
			rend.material.SetColor("_Color", color);
		}
	}
	
	private Color GetColorRecursively(CombatantActor go)
	{
		Renderer rend = go.GetComponentInChildren(typeof(Renderer)) as Renderer;
		return rend.material.color;
	}
}
