using UnityEngine;
using System.Collections;

/// <summary>
/// A unit on the map, owned by a faction and driven by its HeroController. It keeps its health,
/// turn flags, the move range and defence adjustments that spells and idols make, the map spells
/// affecting it, and why it is hidden from its enemies (forest, sneaking). The cell it stands on
/// knows it (Map.Cell.squad) while it is unlocked; a killed squad is locked off the map.
/// </summary>
public class Squad : MapEntity, IPartialGameState, IDetailedInfoReference
{
	[System.Flags]
	public enum INVISIBLE_FLAGS
	{
		FOREST = 1,
		SNEAK = 2,
	}

	/// <summary>
	/// What the squad's last action did, for the turn replay.
	/// </summary>
	public class TurnLog
	{
		public eSpell spellCasted = eSpell.NONE;
		public int spellDamageDealt;
		public int damageDealt;
	}

	public Faction faction;
	public HeroController controller;
	public SquadProperties squadProperties;
	public TargettingInfo targettingInfo;
	public GameObject combatSquadPrefab;
	public Spell[] squadSpells = new Spell[0];	// the squad's own abilities
	public string selectionImageSpriteName = string.Empty;

	public bool usedTurn;
	public bool performedAttack;
	public bool isInBoat;
	public TurnLog turnLog = new TurnLog();

	private int _damage;			// 0 is full health
	private int _moveRangeAdjustment;
	private float _physicalDefenseAdjustment;
	private float _magicalDefenseAdjustment;
	private IDOL_TYPES _idol = IDOL_TYPES.NONE;
	private ArrayList _affectingSpells = new ArrayList();
	private INVISIBLE_FLAGS _invisibleFlags;
	private Rect _selectionImageUV;

	#region health
	public override int maxHealth
	{
		get { return squadProperties.maxHealth; }
	}

	public override int health
	{
		get { return Mathf.Max(0, maxHealth - _damage); }
		set
		{
			_damage = maxHealth - Mathf.Clamp(value, 0, maxHealth);
			UpdateHealthSprite();
		}
	}

	// Health that shows as 10 of 10 is shown as full: there is no number 10 to draw.
	public override bool ShouldDrawHealth()
	{
		return base.ShouldDrawHealth() && displayHealth < 10;
	}

	/// <summary>
	/// Heals the target by this squad's damage roll (healers have a non-positive damage range, so
	/// its size is used).
	/// </summary>
	public void Heal(Squad target)
	{
		target.health += Mathf.Abs(UnityEngine.Random.Range(squadProperties.minDamage, squadProperties.maxDamage + 1));
		target.PlayHealEffect();

		Hashtable data = EventManager.GetInstance().tempHashtable;
		data["squadRef"] = target;
		new Event(EVENT_TYPES.SQUAD_HEALED, this, data).Send();
	}

	/// <summary>
	/// The squad is defeated: it drops to 0 health and is locked off the map.
	/// </summary>
	public void OnKilled(Squad killer)
	{
		health = 0;
		usedTurn = true;
		isLocked = true;
		if (faction != null && faction == MapModeManager.GetInstance().localPlayerFaction)
			UserActivityLog.LocalUnitKilled(LevelManager.GetInstance().loadedSceneName);

		Hashtable data = EventManager.GetInstance().tempHashtable;
		data["winner"] = killer;
		data["loser"] = this;
		new Event(EVENT_TYPES.SQUAD_DEFEATED, this, data).Send();
	}
	#endregion

	#region adjustments
	public int effectiveMoveRange
	{
		get { return Mathf.Max(0, squadProperties.movementPoints + _moveRangeAdjustment); }
	}

	// Defences are damage multipliers (0 takes no damage, 1 takes full damage).
	public float effectivePhysicalDefense
	{
		get { return Mathf.Max(0f, squadProperties.physicalDefense + _physicalDefenseAdjustment); }
	}

	public float effectiveMagicalDefense
	{
		get { return Mathf.Max(0f, squadProperties.magicalDefense + _magicalDefenseAdjustment); }
	}

	public string physicalDefenseDisplay
	{
		get { return DefenseDisplay(squadProperties.physicalDefense, effectivePhysicalDefense); }
	}

	public string magicalDefenseDisplay
	{
		get { return DefenseDisplay(squadProperties.magicalDefense, effectiveMagicalDefense); }
	}

	/// <summary>
	/// Shown as the share of damage kept off, e.g. 0.75 gives "25%"; a changed value is shown as
	/// base and change like the move range, e.g. "25%" and "-15%".
	/// </summary>
	private static string DefenseDisplay(float baseValue, float effectiveValue)
	{
		int basePercent = Mathf.RoundToInt((1f - baseValue) * 100f);
		int change = Mathf.RoundToInt((baseValue - effectiveValue) * 100f);
		if (change == 0)
		{
			return basePercent + "%";
		}
		string[] tokens = new string[] { basePercent + "%", (change > 0 ? "+" : "") + change + "%" };
		return StringTable.GetString("DIS.BUFF_DISPLAY", tokens);
	}

	public void AdjustMoveRange(int delta)
	{
		_moveRangeAdjustment += delta;
	}

	public void AdjustPhysicalDefense(float adjustment)
	{
		_physicalDefenseAdjustment = adjustment;
	}

	public void AdjustMagicalDefense(float adjustment)
	{
		_magicalDefenseAdjustment = adjustment;
	}

	/// <summary>
	/// Drops every adjustment, with the idol and the spells that made them (a squad joining a
	/// faction starts clean and takes that faction's idol).
	/// </summary>
	public void ClearAdjustments()
	{
		_moveRangeAdjustment = 0;
		_physicalDefenseAdjustment = 0f;
		_magicalDefenseAdjustment = 0f;
		_idol = IDOL_TYPES.NONE;
		_affectingSpells.Clear();
	}

	public IDOL_TYPES idol
	{
		get { return _idol; }
		set
		{
			Idol.UnapplyMapEffects(_idol, this);
			_idol = value;
			Idol.ApplyMapEffects(_idol, this);
		}
	}
	#endregion

	#region spells
	/// <summary>
	/// The squad's own abilities, then the spells its faction has available.
	/// </summary>
	public ArrayList availableSpells
	{
		get
		{
			ArrayList result = new ArrayList();
			foreach (Spell spell in squadSpells)
			{
				if (spell != null) result.Add(spell);
			}
			if (faction != null)
			{
				foreach (Spell spell in faction.availableSpells)
				{
					if (!result.Contains(spell)) result.Add(spell);
				}
			}
			return result;
		}
	}

	public void AddAffectingSpell(MapSpell spell)
	{
		if (!_affectingSpells.Contains(spell)) _affectingSpells.Add(spell);
	}

	public void RemoveAffectingSpell(MapSpell spell)
	{
		_affectingSpells.Remove(spell);
	}

	public bool HasAffectingSpell(MapSpell spell)
	{
		return _affectingSpells.Contains(spell);
	}

	// The first spell on this squad that counts as a debuff, or null.
	public MapSpell GetDebuff()
	{
		foreach (MapSpell spell in _affectingSpells)
		{
			if (spell != null && spell.givesDebuff) return spell;
		}
		return null;
	}
	#endregion

	#region faction and turns
	/// <summary>
	/// Moves the squad from its faction to another one (or to none).
	/// </summary>
	public void SetFaction(Faction newFaction)
	{
		if (faction != null && faction.squads.Contains(this))
		{
			faction.RemoveHero(this);
		}
		faction = newFaction;
		if (faction != null && !faction.squads.Contains(this))
		{
			faction.AddHero(this);
		}
		UpdateLocalFaction();
		RedoInvisibility();
	}

	/// <summary>
	/// Redraws what shows the faction: the pedestal colour and the hidden marker.
	/// </summary>
	public void UpdateLocalFaction()
	{
		_invisibleSpriteColor = faction != null ? faction.color : Color.white;
		RedoSprites();
	}

	// Null counts as allied, as with factions.
	public bool IsAlliedWith(Squad other)
	{
		return faction == null || faction.IsAlliedWith(other.faction);
	}

	public bool isDefender
	{
		get { return faction != null && (faction.poiDefender == this || faction.elitePOIDefender == this); }
	}

	// A locked squad is off the map and has no turn to take.
	public void OnTurnBegan()
	{
		usedTurn = isLocked;
		performedAttack = false;
	}

	public void OnTurnEnded()
	{
		if (controller != null)
		{
			controller.OnTurnEnded();
		}
	}
	#endregion

	#region visibility
	public bool isInvisibleToEnemy
	{
		get { return _invisibleFlags != 0; }
	}

	public bool IsInvisible(INVISIBLE_FLAGS flag)
	{
		return (_invisibleFlags & flag) != 0;
	}

	/// <summary>
	/// Sets or clears one reason for being hidden from enemies. deferRedo leaves the redraw to the
	/// caller.
	/// </summary>
	public void SetInvisible(bool invisible, INVISIBLE_FLAGS flag, bool deferRedo)
	{
		if (invisible) _invisibleFlags |= flag;
		else _invisibleFlags &= ~flag;
		if (!deferRedo)
		{
			RedoInvisibility();
		}
	}

	// Enemies do not see a hidden squad, and nobody sees a locked one.
	public override bool IsVisibleTo(Faction canISeeHim)
	{
		if (isLocked) return false;
		return !isInvisibleToEnemy || faction == null || faction.IsAlliedWith(canISeeHim);
	}

	/// <summary>
	/// Shows the squad as the local player should see it: hidden when the player cannot see it,
	/// see-through with the hidden marker when only the player's side can. A locked squad, or one
	/// on a boat, stays as it is.
	/// </summary>
	public void RedoInvisibility()
	{
		if (isLocked || isInBoat)
		{
			return;
		}
		bool visible = IsVisibleTo(MapModeManager.GetInstance().localPlayerFaction);
		_showInvisibleSprite = visible && isInvisibleToEnemy;
		SetIconAlpha(_showInvisibleSprite ? Constants.MapMode.FRIENDLY_HIDDEN_ALPHA : 1f);
		if (isHidden == visible)
		{
			isHidden = !visible;
		}
		else
		{
			UpdateSprites();
		}
	}

	/// <summary>
	/// Another squad walked into this one: a hidden squad is revealed.
	/// </summary>
	public void OnBumped(Squad bumper)
	{
		if (!isInvisibleToEnemy)
		{
			return;
		}
		_invisibleFlags = 0;
		RedoInvisibility();
		if (faction != MapModeManager.GetInstance().localPlayerFaction)
		{
			Hashtable data = EventManager.GetInstance().tempHashtable;
			data["squad"] = this;
			data["revealer"] = bumper;
			new Event(EVENT_TYPES.SQUAD_ENCOUNTERED, this, data).Send();
		}
	}
	#endregion

	#region cell and sprites
	public override Map.Cell cellPosition
	{
		get { return base.cellPosition; }
		set
		{
			LeaveCell();
			base.cellPosition = value;
			OccupyCell();
		}
	}

	protected override void OnLockedSet(bool locked)
	{
		base.OnLockedSet(locked);
		if (locked)
		{
			LeaveCell();
		}
		else
		{
			OccupyCell();
			RedoInvisibility();
		}
		if (controller != null)
		{
			controller.OnLockedSet(locked);
		}
	}

	// A squad passing over another one's cell leaves it to that one.
	private void OccupyCell()
	{
		if (_cellPosition != null && !isLocked && _cellPosition.squad == null)
		{
			_cellPosition.squad = this;
		}
	}

	private void LeaveCell()
	{
		if (_cellPosition != null && _cellPosition.squad == this)
		{
			_cellPosition.squad = null;
		}
	}

	public override Vector2 portraitOffset
	{
		get { return squadProperties.portraitOffset; }
	}

	// The hero portrait used when the squad is selected; it always faces right.
	public Rect squadSelectionImage
	{
		get { return UIAtlasGenRects.Rectangle(selectionImageSpriteName, ref _selectionImageUV); }
	}

	public override bool addShadow
	{
		get { return true; }
	}

	// Blue or red like the faction colour, hero or normal.
	protected override Rect GetPedestalCoords()
	{
		bool blue = faction == null || faction.color == Constants.FACTION_COLORS[(int)Constants.FACTIONS.HIGHBORN];
		bool hero = squadProperties.hero;
		Constants.MapMode.PEDESTAL_TYPE type = blue ?
			(hero ? Constants.MapMode.PEDESTAL_TYPE.BLUE_HERO : Constants.MapMode.PEDESTAL_TYPE.BLUE_NORMAL) :
			(hero ? Constants.MapMode.PEDESTAL_TYPE.RED_HERO : Constants.MapMode.PEDESTAL_TYPE.RED_NORMAL);
		return Constants.MapMode.PEDESTAL_SPRITES[(int)type];
	}

	public override BriefingInfo GetBriefingInfo()
	{
		BriefingInfo info = new BriefingInfo();
		Faction localFaction = MapModeManager.GetInstance().localPlayerFaction;
		info.type = squadProperties.hero ? BriefingInfo.eInfoType.HERO : BriefingInfo.eInfoType.MONSTER;
		info.factionType = faction == null ? BriefingInfo.eFactionType.NEUTRAL :
			(faction == localFaction ? BriefingInfo.eFactionType.LOCAL : BriefingInfo.eFactionType.ENEMY);
		info.heading = StringTable.GetString(squadProperties.squadNameStringTableKey);
		info.health = displayHealth;
		info.movement = effectiveMoveRange;
		info.movementBuffType = effectiveMoveRange > squadProperties.movementPoints ? BriefingInfo.eBuffType.GOOD :
			(effectiveMoveRange < squadProperties.movementPoints ? BriefingInfo.eBuffType.BAD : BriefingInfo.eBuffType.NONE);
		info.minRange = squadProperties.minAttackRange;
		info.range = squadProperties.maxAttackRange;
		// A squad without damage heals, and its range is shown as a healing range.
		info.hasDefense = squadProperties.maxDamage > 0;
		info.objectRef = gameObject;
		return info;
	}
	#endregion

	public string GetName()
	{
		return gameObject.name;
	}

	#region IDetailedInfoReference
	public string LookupTagForObject(string tagName)
	{
		return squadProperties.squadNameStringTableKey + "." + tagName;
	}

	public string LookupStringIDForObject(string stringID)
	{
		return squadProperties.squadNameStringTableKey + "." + stringID;
	}
	#endregion

	#region partial game state
	enum PGS_MEMBERS
	{
		cellPosition,
		health,
		usedTurn,
		isLocked,
		faction,
		performedAttack,
		invisibleFlags,
		COUNT
	}

	public bool SetValue(int key, string value)
	{
		switch ((PGS_MEMBERS)key)
		{
			case PGS_MEMBERS.cellPosition:
				if (value != string.Empty)
				{
					Vector2 pos = GameStateManager.ParseVector2(value);
					cellPosition = map.GetCell(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y));
				}
				return true;
			case PGS_MEMBERS.health:
				health = GameStateManager.ParseInt(value);
				return true;
			case PGS_MEMBERS.usedTurn:
				usedTurn = GameStateManager.ParseBool(value);
				return true;
			case PGS_MEMBERS.isLocked:
				LoadLocked(value);
				return true;
			case PGS_MEMBERS.faction:
				Faction savedFaction = GameStateManager.GetInstance().FindPartialGameState(value) as Faction;
				if (savedFaction != null && savedFaction != faction)
				{
					SetFaction(savedFaction);
				}
				return true;
			case PGS_MEMBERS.performedAttack:
				performedAttack = GameStateManager.ParseBool(value);
				return true;
			case PGS_MEMBERS.invisibleFlags:
				_invisibleFlags = (INVISIBLE_FLAGS)GameStateManager.ParseInt(value);
				return true;
		}
		return false;
	}

	public string GetValue(int key)
	{
		switch ((PGS_MEMBERS)key)
		{
			case PGS_MEMBERS.cellPosition:
				return cellPosition != null ? cellPosition.ToVector2().ToString() : string.Empty;
			case PGS_MEMBERS.health:
				return health.ToString();
			case PGS_MEMBERS.usedTurn:
				return usedTurn.ToString();
			case PGS_MEMBERS.isLocked:
				return isLocked.ToString();
			case PGS_MEMBERS.faction:
				return faction != null ? faction.GetName() : string.Empty;
			case PGS_MEMBERS.performedAttack:
				return performedAttack.ToString();
			case PGS_MEMBERS.invisibleFlags:
				return ((int)_invisibleFlags).ToString();
		}
		return string.Empty;
	}

	public int GetKeyCount()
	{
		return (int)PGS_MEMBERS.COUNT;
	}

	public void OnPGSKilled(string name)
	{
	}

	public override void BeforeGamestateLoaded()
	{
		base.BeforeGamestateLoaded();
		GameStateManager.GetInstance().AddPartialGameState(this);
	}

	// The cell is taken again now that every squad has moved to its saved cell.
	public override void AfterGamestateLoaded()
	{
		base.AfterGamestateLoaded();
		OccupyCell();
		UpdateLocalFaction();
		RedoInvisibility();
	}
	#endregion
}
