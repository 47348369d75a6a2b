using UnityEngine;
using System.Collections;

/// <summary>
/// A capturable point of interest on the map. Its captor owns it. A squad that enters a POI it does
/// not control captures it at once, unless the owner keeps a defender there (captureObstacle); then
/// the squad fights that defender, and the POI falls when the defender is defeated. The POI keeps
/// the garrison's health between fights. Capturing hands the captureEffects to the new owner and
/// takes them from the old one. The cell it stands on knows it (Map.Cell.poi) while it is unlocked.
/// </summary>
public class POI : MapEntity, IPartialGameState, IDetailedInfoReference
{
	public enum POI_TYPE
	{
		STANDARD,	// captured by entering it, fought for while defended
		FREE_POI,	// captured by entering it, never defended
		TRAVEL,		// carries squads somewhere else (Port, Teleporter)
		SWITCH,		// a lever that is used rather than fought for
		BLOCKER,	// cannot be targeted at all
	}

	/// <summary>
	/// What the owner gets for holding the POI: a spell (with this POI as its giver, so it is only
	/// available while the POI is unlocked), an idol, and a locked helper squad that joins the
	/// captor next to the POI the first time it is captured.
	/// </summary>
	[System.Serializable]
	public class CaptureEffect
	{
		public Spell spell;
		public IDOL_TYPES idol = IDOL_TYPES.NONE;
		public Squad helperUnit;
	}

	/// <summary>
	/// Which of the owning faction's POI defenders holds the POI.
	/// </summary>
	[System.Serializable]
	public class CaptureObstacle
	{
		public enum DEFENDER { NONE, NORMAL, ELITE }
		public DEFENDER defender = DEFENDER.NORMAL;

		public Squad GetDefender(Faction owningFaction, POI poi)
		{
			if (owningFaction == null || poi.poiType == POI_TYPE.FREE_POI)
			{
				return null;
			}
			switch (defender)
			{
				case DEFENDER.NORMAL: return owningFaction.poiDefender;
				case DEFENDER.ELITE: return owningFaction.elitePOIDefender;
			}
			return null;
		}
	}

	public POI_TYPE poiType = POI_TYPE.STANDARD;
	public Constants.MapMode.POI_TYPE specificType = Constants.MapMode.POI_TYPE.NONE;
	public Faction captor;
	public CaptureObstacle captureObstacle = new CaptureObstacle();
	public CaptureEffect[] captureEffects = new CaptureEffect[0];
	public string nameStringID = string.Empty;
	public string portraitSpriteName = string.Empty;
	public string captureStringTableKey = string.Empty;
	public string useEffectStringTableKey = string.Empty;

	private int _damage;			// damage the garrison has taken; 0 is full health
	private bool _switchState;
	private Squad _defender;		// the defender fighting for this POI right now

	public Faction owningFaction
	{
		get { return captor; }
	}

	public override int maxHealth
	{
		get
		{
			Squad defender = captureObstacle.GetDefender(owningFaction, this);
			return defender != null ? defender.maxHealth : 0;
		}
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

	protected override Constants.MapMode.DRAW_ORDER baseDrawOrder
	{
		get { return Constants.MapMode.DRAW_ORDER.POI; }
	}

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

	// A locked POI is off the map, so it gives its cell up.
	protected override void OnLockedSet(bool locked)
	{
		base.OnLockedSet(locked);
		if (locked) LeaveCell();
		else OccupyCell();
	}

	private void OccupyCell()
	{
		if (_cellPosition != null && !isLocked && _cellPosition.poi == null)
		{
			_cellPosition.poi = this;
		}
	}

	private void LeaveCell()
	{
		if (_cellPosition != null && _cellPosition.poi == this)
		{
			_cellPosition.poi = null;
		}
	}

	public virtual bool IsUnderTheControlOf(Faction faction)
	{
		return captor != null && captor.IsAlliedWith(faction);
	}

	/// <summary>
	/// Returns true when the squad's action is over at once (nothing to take, or captured), false
	/// when a fight with the defender has begun; the capture then follows the defender's defeat.
	/// </summary>
	public virtual bool OnSquadEntered(Squad s)
	{
		if (IsUnderTheControlOf(s.faction))
		{
			return true;
		}

		Squad defender = captureObstacle.GetDefender(owningFaction, this);
		if (defender != null)
		{
			_defender = defender;
			defender.cellPosition = cellPosition;
			defender.health = health;
			MapModeManager.GetInstance().TransitionToAttack(s, defender, cellPosition);
			return false;
		}

		OnCaptured(s.faction, s);
		return true;
	}

	/// <summary>
	/// The POI changes hands. squad is the capturing squad, or null when a script captures it.
	/// </summary>
	public void OnCaptured(Faction faction, Squad squad)
	{
		Faction oldFaction = captor;
		if (faction == oldFaction)
		{
			return;
		}

		captor = faction;
		_damage = 0;
		UpdateLocalFaction();

		Hashtable data = EventManager.GetInstance().tempHashtable;
		if (oldFaction != null)
		{
			data.Clear();
			data["factionRef"] = oldFaction;
			data["poiRef"] = this;
			data["squadRef"] = squad;
			new Event(EVENT_TYPES.POI_LOST, this, data).Send();
		}
		data.Clear();
		data["factionRef"] = faction;
		data["poiRef"] = this;
		data["squadRef"] = squad;
		data["oldFaction"] = oldFaction;
		new Event(EVENT_TYPES.POI_CAPTURED, this, data).Send();

		if (oldFaction != null)
		{
			RevokeCaptureEffects(oldFaction);
		}
		if (faction != null)
		{
			GrantCaptureEffects(faction, true);
		}
	}

	/// <summary>
	/// Gives the effects to the faction. onCapture is false when a level start or a loaded game
	/// restores what the owner already had; then nothing is announced and no helper joins.
	/// </summary>
	private void GrantCaptureEffects(Faction faction, bool onCapture)
	{
		foreach (CaptureEffect effect in captureEffects)
		{
			if (effect.spell != null)
			{
				effect.spell.giver = this;
				faction.AddSpell(effect.spell);
				if (onCapture)
				{
					Hashtable data = EventManager.GetInstance().tempHashtable;
					data["spell"] = effect.spell;
					data["faction"] = faction;
					new Event(EVENT_TYPES.SPELL_ACQUIRED, this, data).Send();
				}
			}
			if (effect.idol != IDOL_TYPES.NONE)
			{
				SetIdol(faction, effect.idol, onCapture);
			}
			if (onCapture && effect.helperUnit != null && effect.helperUnit.isLocked)
			{
				AwardHelperUnit(effect.helperUnit, faction);
			}
		}
	}

	private void RevokeCaptureEffects(Faction faction)
	{
		foreach (CaptureEffect effect in captureEffects)
		{
			if (effect.spell != null)
			{
				faction.RemoveSpell(effect.spell);
			}
			if (effect.idol != IDOL_TYPES.NONE && faction.idol == effect.idol)
			{
				SetIdol(faction, IDOL_TYPES.NONE, true);
			}
		}
	}

	private void SetIdol(Faction faction, IDOL_TYPES idol, bool announce)
	{
		IDOL_TYPES prevIdol = faction.idol;
		faction.idol = idol;
		foreach (Squad squad in faction.squads)
		{
			squad.idol = idol;
		}
		if (announce)
		{
			Hashtable data = EventManager.GetInstance().tempHashtable;
			data["idol"] = idol;
			data["prevIdol"] = prevIdol;
			data["faction"] = faction;
			new Event(EVENT_TYPES.IDOL_AWARDED, this, data).Send();
		}
	}

	// The helper joins the captor at full health on the open cell nearest to this POI.
	private void AwardHelperUnit(Squad unit, Faction faction)
	{
		Faction oldFaction = unit.faction;
		bool wasLocked = unit.isLocked;
		Map.Cell oldCell = unit.cellPosition;

		unit.SetFaction(faction);
		unit.health = unit.maxHealth;
		unit.isLocked = false;
		unit.cellPosition = unit.map.FindNearestOpenCell(cellPosition, unit);
		MapModeManager.GetInstance().forestManager.DetermineVisibility(unit.cellPosition.forest);

		Hashtable data = EventManager.GetInstance().tempHashtable;
		data["helperSquadRef"] = unit;
		data["oldFaction"] = oldFaction;
		data["wasLocked"] = wasLocked;
		data["oldCell"] = oldCell;
		new Event(EVENT_TYPES.HELPER_UNIT_AWARDED, this, data).Send();
	}

	// The garrison keeps the health it fought down to.
	private bool OnCombatFinished(Event evt)
	{
		if (_defender == null || evt.data["defender"] as Squad != _defender)
		{
			return false;
		}
		health = _defender.health;
		if (_defender.health > 0)
		{
			_defender = null;
		}
		return false;
	}

	private bool OnSquadDefeated(Event evt)
	{
		if (_defender == null || evt.data["loser"] as Squad != _defender)
		{
			return false;
		}
		_defender = null;
		Squad winner = evt.data["winner"] as Squad;
		if (winner != null && winner.health > 0)
		{
			OnCaptured(winner.faction, winner);
		}
		return false;
	}

	/// <summary>
	/// Using a POI throws its switch.
	/// </summary>
	public void Use(Squad squad)
	{
		SetSwitchState(!_switchState);
	}

	public void SetSwitchState(bool state)
	{
		if (state == _switchState)
		{
			return;
		}
		_switchState = state;
		Hashtable data = EventManager.GetInstance().tempHashtable;
		data["poiRef"] = this;
		data["state"] = state;
		new Event(EVENT_TYPES.SWITCH_CHANGED, this, data).Send();
	}

	// The owner decides the garrison, and so the health shown.
	public void UpdateLocalFaction()
	{
		UpdateSprites();
	}

	public override BriefingInfo GetBriefingInfo()
	{
		BriefingInfo info = new BriefingInfo();
		Faction localFaction = MapModeManager.GetInstance().localPlayerFaction;
		info.type = BriefingInfo.eInfoType.POI;
		info.factionType = owningFaction == null ? BriefingInfo.eFactionType.NEUTRAL :
			(owningFaction == localFaction ? BriefingInfo.eFactionType.LOCAL : BriefingInfo.eFactionType.ENEMY);
		info.heading = StringTable.GetString(nameStringID);
		Squad defender = captureObstacle.GetDefender(owningFaction, this);
		info.hasHealth = defender != null;
		info.health = displayHealth;
		info.hasDefense = defender != null;
		if (defender != null)
		{
			info.minRange = defender.squadProperties.minAttackRange;
			info.range = defender.squadProperties.maxAttackRange;
		}
		else
		{
			info.customString = StringTable.GetString(nameStringID + ".REWARD");
		}
		info.hasSupport = combatSupport != null && combatSupport.supportPrefab != null;
		if (info.hasSupport)
		{
			info.supportRange = combatSupport.range;
		}
		info.objectRef = gameObject;
		return info;
	}

	public string GetName()
	{
		return gameObject.name;
	}

	#region IDetailedInfoReference
	public string LookupTagForObject(string tagName)
	{
		return nameStringID + "." + tagName;
	}

	public string LookupStringIDForObject(string stringID)
	{
		return nameStringID + "." + stringID;
	}
	#endregion

	#region partial game state
	enum PGS_MEMBERS
	{
		captor,
		damage,
		switchState,
		isLocked,
		COUNT
	}

	public bool SetValue(int key, string value)
	{
		switch ((PGS_MEMBERS)key)
		{
			case PGS_MEMBERS.captor:
				captor = value == string.Empty ? null : GameStateManager.GetInstance().FindPartialGameState(value) as Faction;
				return true;
			case PGS_MEMBERS.damage:
				_damage = GameStateManager.ParseInt(value);
				return true;
			case PGS_MEMBERS.switchState:
				_switchState = GameStateManager.ParseBool(value);
				return true;
			case PGS_MEMBERS.isLocked:
				LoadLocked(value);
				return true;
		}
		return false;
	}

	public string GetValue(int key)
	{
		switch ((PGS_MEMBERS)key)
		{
			case PGS_MEMBERS.captor:
				return captor != null ? captor.GetName() : string.Empty;
			case PGS_MEMBERS.damage:
				return _damage.ToString();
			case PGS_MEMBERS.switchState:
				return _switchState.ToString();
			case PGS_MEMBERS.isLocked:
				return isLocked.ToString();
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
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.COMBAT_FINISHED, OnCombatFinished);
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.SQUAD_DEFEATED, OnSquadDefeated);
	}

	/// <summary>
	/// The owner (from the level or the save) gets back the spells and idol this POI gives, since
	/// factions do not save them. The cell is taken again now that everyone has moved.
	/// </summary>
	public override void AfterGamestateLoaded()
	{
		base.AfterGamestateLoaded();
		OccupyCell();
		if (captor != null)
		{
			GrantCaptureEffects(captor, false);
		}
		UpdateLocalFaction();
	}
	#endregion
}
