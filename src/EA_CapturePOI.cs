/*
 * Hands a point of interest to a chosen faction through its capture handler.
 */
using UnityEngine;

public class EA_CapturePOI : EventAction
{
	public Faction _capturingFaction;
	public POI _poi;
	
	public override void DoAction(EventCondition condition)
	{
		_poi.OnCaptured(_capturingFaction, null);
	}
}
