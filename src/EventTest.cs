/*
 * Base for condition tests; MeetsConditions returns the subclass's TestCondition result.
 */
using UnityEngine;

public abstract class EventTest : MonoBehaviour 
{
	public bool MeetsConditions()
	{
		return TestCondition();
	}
	
	protected abstract bool TestCondition();
}
