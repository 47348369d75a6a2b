/*
 * Gives menu items an OnTap that does nothing by default. The hero item overrides it to ask its
 * map mode manager to select its squad, but only when both are set.
 */
using UnityEngine;

public class MenuItem : SpriteButton 
{
	public virtual void OnTap(Vector2 pos)
	{
	}
}


public class MenuItemHero : MenuItem 
{
	protected Squad _hero;
	protected MapModeManager _selector;
		
	public Squad hero
	{
		get
		{
			return _hero;
		}
		set
		{
			_hero = value;
		}
	}
	
	public MapModeManager selector
	{
		get
		{
			return _selector;
		}
		set
		{
			_selector = value;
		}
	}
	
	public override void OnTap(Vector2 pos)
	{		
		if (_selector != null && _hero != null)
		{
			_selector.SelectHero(_hero);
		}
	}
}
