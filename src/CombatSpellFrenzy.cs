/*
 * Trades defense for damage on the casting squad. Its damage range is scaled up and both defenses
 * are scaled down by the same percentage. The squad's renderers are then tinted toward vfxColor
 * over colorTime seconds before the spell ends. The colors captured on entering the playing state
 * are the lerp origins, indexed in the order the combatants are iterated.
 */
using UnityEngine;
using static Constants;

/// <summary>
/// Frenzy
/// 
/// </summary>
/// 
[AddComponentMenu("Combat Mode/Spells/Frenzy")]
public class CombatSpellFrenzy : CombatSpell
{
	// set in editor
	public int minDamagePercent = 50;
	public int maxDamagePercent = 150;
	public Color vfxColor = new Color(1.0f, 0.3f, 0.3f, 1.0f);
	
	public float colorTime = 0.0f;
	private float _timeColored = 0.0f;
	private Color[] _startColors;
	
	public override eSpell ID
	{ 
		get { return eSpell.FRENZY; }
	}
	
	public override int[] ApplyPreEffects(CombatSquad friendly, CombatSquad enemy)
	{
		// With 150, damage 10 becomes 15 and a defense of 6 becomes 6 * 100 / 150 = 4, so the two
		// multipliers are inverses.
		friendly.properties.minDamage = Mathf.RoundToInt(maxDamagePercent*friendly.properties.minDamage/100.0f);
		friendly.properties.maxDamage = Mathf.RoundToInt(maxDamagePercent*friendly.properties.maxDamage/100.0f);
		friendly.properties.magicalDefense = friendly.properties.magicalDefense * 100.0f / maxDamagePercent;
		friendly.properties.physicalDefense = friendly.properties.physicalDefense * 100.0f / maxDamagePercent;
		
		return new int[2];
	}

	protected override void Setup()
	{
	}

	protected override void Enter_StatePlaying()
	{
		_timeColored = 0.0f;
		// One slot per combatant, filled from each unit's first renderer.
		_startColors = new Color[_friendly.combatants.Length];
		int idx = 0;
		foreach(CombatantActor unit in _friendly.combatants)
		{
			_startColors[idx++] = GetColorRecursively(unit);
		}
	}

	protected override void Update_StatePlaying()
	{
		_timeColored += _combatManager.deltaTime;
		float ratio = _timeColored/colorTime;
		int idx = 0;
		foreach(CombatantActor unit in _friendly.combatants)
		{
			// The lerp factor is multiplied by four, so the tint is complete after a quarter of
			// colorTime and holds until ratio reaches 1.
			SetColorRecursively(unit, Color.Lerp(_startColors[idx++], vfxColor, (ratio)*4.0f));
		}
		if(ratio >= 1.0f)
		{
			Done();
		}
	}

	protected override void Exit_StatePlaying()
	{

	}
	
	private void SetColorRecursively(CombatantActor go, Color color)
	{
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
