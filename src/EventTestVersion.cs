/*
 * When _lite is set, passes only in the lite build lacking the Chapter1 DLC; otherwise passes
 * everywhere else.
 */
using UnityEngine;

public class EventTestVersion : EventTest 
{
	public bool _lite;
	
	protected override bool TestCondition()
	{
		bool isLite = !Platform.GetInstance().OwnsDLC("Chapter1") && Constants.LITE_VERSION;

		if(_lite)
			return (isLite); 

		return (isLite == false);
	}
}
