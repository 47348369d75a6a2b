/*
 * Picks one spell from spellList at random and casts a fresh copy of it, after a card-spinning
 * animation. OnVFXStarted chooses a random starting card and shows its sprite. Each UpdateVFX call
 * then advances a progress value at the current speed. Every time that value passes 1, the shown
 * card moves to the next entry and the speed drops by FRICTION. When the speed reaches zero, the
 * card showing at that moment is cloned, cast from the caster, and its sprite is removed.
 */
using UnityEngine;

public class MapSpellRandom : MapSpell
{
	private const int START_LAYER = 100;
	private const float START_SPEED = 20.0f;
	private const float FRICTION = 1.0f;

	/// <summary>
	/// Static, so the count is shared by all instances and each cloned spell gets a distinct name,
	/// such as "RandomSpell0", then "RandomSpell1".
	/// </summary>
	private static int _spellsCasted = 0;

	public string castSoundFile;
	public string hitSoundFile;

	// Each spell that this spell can cast
	public MapSpell[] spellList;

	private SimpleStateMachine _stateMachine;


	private int _curSpell;
	private float _curSpeed;
	private float _curPercent;
	private GameObject _spriteClient;
	private Sprite _sprite;

	//-------------------------------------------------------------
	override public eSpell ID
	{
		get { return eSpell.RANDOM; }
	}

	//-------------------------------------------------------------
	override public bool setCinematic
	{
		get { return true; }
	}

	//-------------------------------------------------------------
	protected override void InitSpell()
	{
		base.InitSpell();
	}

	// Initiate the Visual Effect Sequence
	//-------------------------------------------------------------
	override protected void OnVFXStarted()
	{
		AudioMgr.GetInstance().PlayFile("spell_iBRandom_01.wav", 1, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
		// spellList must hold at least one spell. Every card index is reduced modulo its length in
		// SetSelectedCard.
		_curSpell = UnityEngine.Random.Range(0, spellList.Length);
		_curSpeed = START_SPEED;
		_curPercent = 0;

		_spriteClient = new GameObject("RandomClient");
		_spriteClient.transform.position = new Vector3(0, 0, 0);

		_sprite = null;
		SetSelectedCard(_curSpell);
	}

	// Update the Visual Effect
	//-------------------------------------------------------------
	override protected void UpdateVFX()
	{
		// Worked example: the speed starts at 20 and loses 1 per wrap, so wraps happen at speeds
		// 20 down to 1. The first 19 wraps each advance the card. The 20th wrap drops the speed to
		// 0 and casts. The total time is about the sum of 1/s for s = 1 to 20, roughly 3.6 seconds
		// plus frame overshoot. The final card is (start + 19) modulo the list length.
		_curPercent += Time.deltaTime * _curSpeed;

		if(_curPercent > 1.0f)
		{
			_curPercent = 0;
			_curSpeed -= FRICTION;

			// If the random is finished...
			if(_curSpeed <= 0)
			{
				MapSpell spellRef = spellList[_curSpell];

				// Clone the spell so that it can be undone seperate from the RandomSpell
				MapSpell spell = (MapSpell)MapSpell.Instantiate(spellRef);
				spell.name = "RandomSpell" + _spellsCasted++;
				spell.PerformSpell(_castingSquad);

				MapModeManager.GetInstance().rotaryActionsProxy.heroSelectContextUI._spriteManager.RemoveSprite(_sprite);


				FinishVFX();
			}
			else
			{
				SetSelectedCard(_curSpell + 1);
			}
		}
	}

	private void SetSelectedCard(int index)
	{
		// Wraps the index so that stepping past the last card returns to card 0. The previous
		// sprite is removed before the new one is added, so only one card sprite exists at a time.
		index = index % spellList.Length; // put it in range
		if(_sprite != null)
		{
			MapModeManager.GetInstance().rotaryActionsProxy.heroSelectContextUI._spriteManager.RemoveSprite(_sprite);
		}
				
		SpriteManagerProxy si = MapModeManager.GetInstance().rotaryActionsProxy.heroSelectContextUI._spriteManager;
		Rect r = spellList[index].spriteCoords;
		Vector2 spriteSize = new Vector2(r.width, r.height);
		_sprite = si.AddSprite(_spriteClient, spriteSize.x, spriteSize.y, (int)r.xMin, (int)r.yMax, (int)r.width, (int)r.height, false);
		_sprite.SetDrawLayer(0);
		_curSpell = index;
	}
} // END MapSpellRandom CLASS
