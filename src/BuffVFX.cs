/*
 * A buff effect that starts 5 units above its spawn point and, on each running step of the state
 * machine, grows by one unit on every axis and lowers its material alpha by _deltaAlpha.
 */
using UnityEngine;


[AddComponentMenu("Combat Mode/VFX/Buff VFX")]
public class BuffVFX : VFX 
{
  public float _deltaAlpha = 0.2f;
  private float _currentAlpha = 1.0f;
  override protected void Enter_StateRunning()
  {
	  transform.position = transform.position + new Vector3(0.0f, 5.0f, 0.0f);
    renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, _currentAlpha));	
    
    base.Enter_StateRunning();
  }

  override protected void Update_StateRunning()
  {
  base.Update_StateRunning();
  transform.localScale = transform.localScale + new Vector3(1.0f, 1.0f, 1.0f);
  
  	// With the default 0.2 the alpha falls from 1 to about 0 after five steps.
  	_currentAlpha -= _deltaAlpha;
    renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, _currentAlpha));
  }
  
  override protected void Exit_StateRunning()
  {
    base.Exit_StateRunning();
  }
}
