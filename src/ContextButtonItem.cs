/*
 * Runs the context action assigned to this menu item when it is tapped, or logs a warning if none
 * has been set.
 */
using UnityEngine;

public class ContextButtonItem : MenuItem
{
	protected IContextButtonAction _buttonAction;
		
	public IContextButtonAction buttonAction
	{
		get
		{
			return _buttonAction;
		}
		set
		{
			_buttonAction = value;
		}
	}
	
	public override void OnTap(Vector2 pos)
	{
		if(_buttonAction != null)
		{
			_buttonAction.DoAction();
		}
		else
		{
			Debug.LogWarning("Context menu NULL action!");
		}
	}
}
