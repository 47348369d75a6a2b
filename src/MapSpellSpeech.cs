/*
 * Heals every damaged squad of the caster's faction in turn, with a rising yellow light, and
 * records each heal so Undo can take it back. OnVFXStarted heals squads hidden from the local
 * player at once, queues the visible ones in board order and starts the first through PlayIndex.
 * UpdateVFX runs each squad's animation, applies the heal partway through and moves to the next
 * squad. When the queue is empty, Cleanup removes the listener and sprite and the VFX finishes.
 * HealSquad appends "name`amount" pairs to _saveData, which Undo reads back.
 */
using UnityEngine;
using System.Collections;

public class MapSpellSpeech : MapSpell
{
	public string castSoundFile;
	public string hitSoundFile;

	private ArrayList			_squadsToHeal;

	public float vfxTime;
	public float vfxShakeAmount = 0.1f;
	
	private Sprite				_lightSprite;
	private Vector3				_startPosition;
	private float				_startAlpha;
	private Color				_startColor;
	private float				_spriteHeight;
	private float				_elapsedVFXTime = 0;
	private int					_curIndex = 0;
	private bool				_healed = false;
	
	private bool				_waitingForTracking = false;
	public bool					_shouldPlay = false;

	//-------------------------------------------------------------
	override public eSpell ID
	{
		get { return eSpell.BLESSED_BLESSING; }
	}

	//-------------------------------------------------------------
	protected override void InitSpell()
	{
		base.InitSpell();
	}

	//-------------------------------------------------------------
	public override void Undo()
	{
		// _saveData holds backtick-separated pairs of squad name and heal amount, written by
		// HealSquad.
		string[] tokens = _saveData.Split( new char[]{'`'} );
		// An odd token count cannot be read as pairs, so Undo then leaves every squad's health
		// unchanged.
		if(tokens.Length % 2 != 0)
			return;

		for(int i = 0; i < tokens.Length; i+=2)
		{
			string squadName = tokens[i];
			int healAmount = GameStateManager.ParseInt(tokens[i+1]);

			// Each squad is looked up by its saved name. A name with no matching Squad is skipped,
			// and the others are still undone.
			Squad squad = GameStateManager.GetInstance().FindPartialGameState(squadName) as Squad;
			if(squad != null)
				squad.health -= healAmount;
		}
	}
	public override void Redo()
	{
	}

	private bool OnTrackingComplete(Event evt)
	{
		_waitingForTracking = false;
		AudioMgr.GetInstance().PlayFile(hitSoundFile, 1, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
		return false;
	}

	// Initiate the Visual Effect Sequence
	//-------------------------------------------------------------
	override protected void OnVFXStarted()
	{
		Faction faction = _castingSquad.faction;
		
		// grab all of the squads that need healing (Not full health).]
		//  otherwise just heal them automatically
		_squadsToHeal = new ArrayList();
		// Squads at full health are skipped. Damaged squads the local player cannot see are healed
		// and recorded immediately, with no animation.
		foreach(Squad squad in faction.squads)
		{
			if(squad.health < squad.squadProperties.maxHealth)
			{
				if(squad.IsVisibleTo(MapModeManager.GetInstance().localPlayerFaction))
					_squadsToHeal.Add(squad);
				else
					HealSquad(squad);
			}
		}

		// The queue is ordered by cell row and then column, as SquadSorter compares y before x.
		_squadsToHeal.Sort(new SquadSorter());

		// for each squad that needs healing, tell the camera to zoom in progressively.
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);
		GameObject temp = new GameObject("EFFECT_HOLY_LIGHT");
		temp.transform.parent = this.transform;
		_spriteHeight = 0.7f;
		temp.transform.Rotate(Vector3.up, 180);
		Rect spriteRect = UIAtlasGenRects.Rectangle("EFFECT_HOLY_LIGHT");
		_lightSprite = MapModeManager.GetInstance().spriteManager.AddSprite(temp, 0.5f, 0.0f, (int) spriteRect.xMin, (int) spriteRect.yMax,  (int) spriteRect.width, (int) spriteRect.height, false);
		_lightSprite.SetColor(Color.yellow);
		_lightSprite.SetDrawLayer(310);

		_curIndex = 0;
		_shouldPlay = true;
		// With nothing visible to heal, the sprite and listener are removed and the VFX ends at
		// once. The cast sound still plays afterwards.
		if(!PlayIndex(_curIndex))
		{
			_shouldPlay = false;
			Cleanup();
			FinishVFX();
		}

		AudioMgr.GetInstance().PlayFile(castSoundFile, 1, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
	}
	
	// Update the Visual Effect
	//-------------------------------------------------------------
	override protected void UpdateVFX()
	{
		if(!_shouldPlay)
			return;

		// The timer stays frozen while the camera is still moving to the squad, as PlayIndex sets
		// _waitingForTracking.
		if(!_waitingForTracking)
			_elapsedVFXTime += Time.deltaTime;
		
		Squad squad = _squadsToHeal[_curIndex] as Squad;
		// should only fade in and out.
		// position is at the squad and scale is fixed.
		// Tint is yellow
		// Fade from transparent yellow to transparent
		float vfxPercent = 1.25f * _elapsedVFXTime/vfxTime;
		// vfxPercent climbs from 0 to 1.25 over vfxTime. The light grows in height and alpha, and
		// its centre rises by half of its height.
		_lightSprite.client.transform.position = _startPosition + new Vector3(0, 0, (vfxPercent * _spriteHeight)/2);
		_lightSprite.SetSizeXZ(0.5f, vfxPercent);
		_lightSprite.SetColor(new Color(1, 1, 0, vfxPercent));

		float squadColor = Mathf.Clamp(1 - vfxPercent, 0.2f, 1.0f);
		squad.SetIconTint(new Color(squadColor, squadColor, squadColor));

		// The heal is applied once per squad, when vfxPercent reaches 0.75. For example, with
		// vfxTime 1.6 the heal comes at 0.96 seconds.
		if(vfxPercent >= 0.75f && !_healed)
		{
			_healed = true;
			squad.PlayDamagedEffect(GetHealingForSquad(squad), squad.squadProperties.maxHealth, Color.yellow);
			HealSquad(squad);
		}

		// once the vfx has finished the squad has been healed.
		if(_elapsedVFXTime > vfxTime)
		{
			// PlayIndex restores the finished squad's icon tint and alpha before it checks whether
			// another squad remains.
			_curIndex++;
			// if no more squads are found to heal then move on.
			if(!PlayIndex(_curIndex))
			{
				Cleanup();
				FinishVFX();
			}
		}
	}

	//-------------------------------------------------------------
	private void HealSquad(Squad squad)
	{
		int healAmount = GetHealingForSquad(squad);

		squad.health += healAmount;

		if(_saveData != string.Empty)
			_saveData += "`";

		// Entries are joined with backticks, so two heals give "A`10`B`5" and Undo reads back two
		// pairs.
		_saveData += squad.GetName() + "`" + healAmount;
	}

	//-------------------------------------------------------------
	private bool PlayIndex(int index)
	{
		// The restore runs before the bounds check, so the last squad in the queue also gets its
		// original tint and alpha back.
		if(index > 0)
		{
			Squad prev = _squadsToHeal[index-1] as Squad;
			prev.SetIconTint(_startColor);
			prev.SetIconAlpha(_startAlpha);
		}
		if(index >= _squadsToHeal.Count)
			return false;
		
		Squad squad = _squadsToHeal[index] as Squad;
		_startPosition = squad.map.GetWorld(squad.cellPosition) - new Vector3(0, 0, _spriteHeight);
		_startAlpha = squad.iconAlpha;
		_startColor = squad.iconTint;
		
		_lightSprite.client.transform.position = _startPosition;
		MapModeManager.GetInstance().TrackEntity(squad, 0, 0, true);
		_waitingForTracking = true;
		_healed = false;
		
		_elapsedVFXTime = 0;
		return true;
	}
	
	//-------------------------------------------------------------
	private int GetHealingForSquad(Squad squad)
	{
		// A quarter of squadProperties.maxHealth, rounded, capped to what is left before
		// squad.maxHealth. For example, a max of 40 with health 38 gives 2 rather than 10.
		int healAmount = Mathf.RoundToInt(squad.squadProperties.maxHealth * 0.25f);
		
		if(healAmount + squad.health > squad.maxHealth)
			healAmount = squad.maxHealth - squad.health;
		
		return healAmount;
	}
	
	//-------------------------------------------------------------
	private void Cleanup()
	{
		EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.TRACKING_COMPLETE, OnTrackingComplete);
		MapModeManager.GetInstance().spriteManager.RemoveSprite(_lightSprite);
		Destroy(_lightSprite.client);
	}

	class SquadSorter : IComparer
	{
		int IComparer.Compare( object x, object y )
		{
			Squad squad1 = x as Squad;
			Squad squad2 = y as Squad;
			
			if(squad1.cellPosition.y < squad2.cellPosition.y)
				return -1;
			if(squad2.cellPosition.y < squad1.cellPosition.y)
				return 1;
			
			if(squad1.cellPosition.x < squad2.cellPosition.x)
				return -1;
			if(squad2.cellPosition.x < squad1.cellPosition.x)
				return 1;
			
			return 0;
		}
	}
} // END MapSpellSpeech CLASS
