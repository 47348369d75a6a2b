/*
 * Base for scripted event results. A condition calls DoAction and passes itself so the action can
 * read the triggering event.
 */
using UnityEngine;

public abstract class EventAction : MonoBehaviour
{
	public abstract void DoAction(EventCondition condition);
}
