/*
 * A debuff effect that starts one unit above its spawn point, rises at upwardSpeed scaled by
 * combat delta time, and plays its "Break" animation once when run time reaches breakAnimPoint.
 */
using UnityEngine;
[AddComponentMenu("Combat Mode/VFX/Debuff VFX")]
public class DebuffVFX : VFX 
{
	public float upwardSpeed = 8.0f;
	public float breakAnimPoint = 0.5f;
	
	bool _playedBreakAnim = false;
	
	override protected void Enter_StateRunning()
	{
		base.Enter_StateRunning();
		transform.position = transform.position + new Vector3(0.0f, 1.0f, 0.0f);
    // Reset on each entry so that a rerun plays Break again.
    _playedBreakAnim = false;
	}

	override protected void Update_StateRunning()
	{
	  base.Update_StateRunning();
    transform.position = transform.position + Vector3.up * upwardSpeed * _combatManager.deltaTime;
    if(!_playedBreakAnim && _runTime >= breakAnimPoint)
    {
      animation.Play("Break");
      _playedBreakAnim = true;
    }
	}
	
	override protected void Exit_StateRunning()
	{
    base.Exit_StateRunning();
	}
} 
