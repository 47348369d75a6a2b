/*
 * Plays a fade-in, fade-out or explosion effect on each listed map entity, plus an optional sound.
 * When an entity's effect ends it raises EFFECT_FINISHED carrying this action's id, so other
 * conditions can wait for the effect.
 */
using System.Collections;
using UnityEngine;

public class EA_PlayEffect : EventAction
{
	public enum EFFECTS
	{
		FADE_IN,
		FADE_OUT,
		EXPLODE,
	}
	
	public MapEntity[] entities;
	public EFFECTS effect;
	public string soundFile;
	public int id;
	
	public override void DoAction(EventCondition condition)
	{
		switch (effect)
		{
		case EFFECTS.FADE_IN:
			foreach (MapEntity entity in entities)
			{
				entity.PlayFadeEffect(0.0f, 1.0f, 2.0f, OnEffectFinished);
			}
			break;
			
		case EFFECTS.FADE_OUT:
			foreach (MapEntity entity in entities)
			{
				entity.PlayFadeEffect(1.0f, 0.0f, 2.0f, OnEffectFinished);
			}
			break;
			
		case EFFECTS.EXPLODE:
			foreach (MapEntity entity in entities)
			{
				entity.PlayExplodeEffect(OnEffectFinished);
			}
			
			break;
		}
		
		// The sound plays once per call, whatever effect was chosen, unless soundFile is empty.
		if (soundFile != string.Empty)
		{
			AudioMgr.GetInstance().PlayFile(soundFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, 1);
		}
	}
	
	private void OnEffectFinished()
	{
		Hashtable table = EventManager.GetInstance().tempHashtable;
		// With several entities this event is sent once per entity, each time with the same id.
		table["id"] = id;
		Event evt = new Event(EVENT_TYPES.EFFECT_FINISHED, this, table);
		evt.Send();
	}
}
