/*
 * Places a map token and its companion sprites (pedestal, shadow, selection highlight,
 * invisibility marker and health number) on a grid map, and plays short tint, fade, glow and ring
 * effects on them. Position flows from cellPosition, which snaps to a map cell, moves the
 * transform and calls UpdateSprites. UpdateSprites creates each sprite through the map's sprite
 * manager when it is first needed, sets its draw layer by row, and re-applies alpha and tint when
 * visibility changes. Nothing is drawn until the MAP_STARTED event sets _initialized, which
 * happens after BeforeGamestateLoaded. Effects run on a state machine built in Awake and cycled
 * from PausableUpdate; leaving the idle state saves tint, alpha and scale, and returning to it
 * restores them.
 */
using System;
using System.Collections;
using UnityEngine;

public class MapEntity : PausableBehaviour
{
	[System.Serializable]
	public class CombatSupport
	{
		public POICombatSupport supportPrefab;
		public int range;
	}

	public string normalTokenSpriteName;
	public string selectedTokenSpriteName;
	public bool addPedestal;

	/// <summary>
	/// Component added in Awake, so the offset properties below read it only after Awake has run.
	/// </summary>
	protected EntitySpritePlacement _placement;
	public MapEntity.CombatSupport combatSupport;

	protected bool _isLocked;
	/// <summary>
	/// Length in seconds of the ring burst, and the number of ring sprites it stacks on one object.
	/// </summary>
	private const float EXPLODE_TIME = 0.65f;
	private const int NUM_EXPLODE_SPRITES = 16;
	/// <summary>
	/// Passed by ref to UIAtlasGenRects.Rectangle from the UV getters; ChangeSprites resets them to
	/// default when the sprite name changes.
	/// </summary>
	private Rect _normalSpriteUV;
	private Rect _selectedSpriteUV;
	private bool _isHidden;
	/// <summary>
	/// Colour set by PlayAttackEffect and scaled each frame by the attack pulse.
	/// </summary>
	private Color _attackColor;
	/// <summary>
	/// Fade target and rate set by PlayFadeEffect and read by the fade state.
	/// </summary>
	private float _targetAlpha;
	private float _fadeSpeed;


	public Vector2 pedestalOffset
	{
		get
		{
			return this._placement.pedestalOffset;
		}
	}
	public Vector2 shadowOffset
	{
		get
		{
			return this._placement.shadowOffset;
		}
	}
	public Vector2 centerBottomOffsetPixel
	{
		get
		{
			return this._placement.centerBottomOffsetPixel;
		}
	}
	public Vector2 highlightOffset
	{
		get
		{
			return this._placement.highlightOffset;
		}
	}

	public EntitySpritePlacement placement
	{
		get
		{
			return this._placement;
		}
	}

	protected Sprite _iconSprite;

	protected Sprite _pedestalSprite;

	protected Sprite _shadowSprite;

	protected Sprite _highlightSprite;

	protected Sprite _invisibleSprite;

	protected Sprite _healthSprite;

	protected GameObject _healthClient;

	protected Map.Cell _cellPosition;

	protected bool _selected;

	protected bool _gameStateLoaded;

	protected bool _showInvisibleSprite;

	protected Color _invisibleSpriteColor;

	public bool spawnAtLevelStart = true;

	protected float _spriteAlpha = 1f;

	protected Color _spriteTint = Color.white;

	public bool isLocked
	{
		get
		{
			return this._isLocked;
		}
		set
		{
			// Unlocking an entity that already has a cell moves it to a free cell first. An entity
			// that forces its spawn location keeps its cell and instead moves any squad, and any
			// other POI, off that cell.
			if (!value && this.cellPosition != null)
			{
				if (!this.forceSpawnLocation)
				{
					this.cellPosition = this.map.FindNearestOpenCell(this.cellPosition, this);
				}
				else
				{
					Squad squad = this.cellPosition.squad;
					if (squad != null)
					{
						squad.cellPosition = squad.map.FindNearestOpenCell(this.cellPosition, squad);
					}
					POI poi = this.cellPosition.poi;
					if (poi != null && poi != this)
					{
						poi.cellPosition = poi.map.FindNearestOpenCell(this.cellPosition, poi);
					}
				}
			}
			this._isLocked = value;
			// OnLockedSet hides a locked entity by default; UpdateSprites then redraws with the
			// new state.
			this.OnLockedSet(value);
			this.UpdateSprites();
		}
	}

	/// <summary>
	/// Sets the lock as a save game holds it, without the isLocked setter's search for an open cell,
	/// since the other entities may still be loading.
	/// </summary>
	protected void LoadLocked(string value)
	{
		bool locked = GameStateManager.ParseBool(value);
		if (locked != this._isLocked)
		{
			this._isLocked = locked;
			this.OnLockedSet(locked);
		}
	}

	protected virtual void OnLockedSet(bool locked)
	{
		// Setting isHidden redraws the sprites and, when showing, re-applies the cell so the token
		// is moved back into place.
		this.isHidden = locked;
	}

	public virtual bool forceSpawnLocation
	{
		get
		{
			return false;
		}
	}


	public Rect normalSpriteUV
	{
		get
		{
			// The lookup receives the cached rect by ref, so clearing _normalSpriteUV forces the
			// next read to start again from a default rect.
			return UIAtlasGenRects.Rectangle(this.normalTokenSpriteName, ref this._normalSpriteUV);
		}
	}

	public Rect selectedSpriteUV
	{
		get
		{
			return UIAtlasGenRects.Rectangle(this.selectedTokenSpriteName, ref this._selectedSpriteUV);
		}
	}

	public virtual Vector2 portraitOffset
	{
		get
		{
			return Vector2.zero;
		}
	}
	/// <summary>
	/// Defaults to the ground map. UpdateDrawLayers and the cellPosition setter still use groundMap
	/// for the row count and world position, whatever this returns.
	/// </summary>
	public virtual Map map
	{
		get
		{
			return MapModeManager.GetInstance().groundMap;
		}
	}

	public Vector2 centerBottomOffsetWorld
	{
		get
		{
			// Converts the pixel offset to world units for an orthographic camera. For example,
			// with Screen.height 768 and orthographicSize 5 there are 76.8 pixels per unit, so a
			// 38.4 pixel offset at spriteScale 1 becomes 0.5 units.
			float pixelsPerUnit = (float)Screen.height / (2f * Camera.main.orthographicSize);
			return Platform.GetInstance().spriteScale * this.centerBottomOffsetPixel / pixelsPerUnit;
		}
	}

	public bool isHidden
	{
		get
		{
			return this._isHidden;
		}
		set
		{
			this._isHidden = value;
			this.UpdateSprites();
			if (!value)
			{
				// Re-running the setter recomputes draw layers and sprite position, which may have
				// gone stale while the entity was hidden.
				this.cellPosition = this._cellPosition;
			}
		}
	}

	public virtual int health
	{
		get
		{
			return 0;
		}
		set
		{
		}
	}

	public virtual int maxHealth
	{
		get
		{
			return 1;
		}
		set
		{
		}
	}

	public int displayHealth
	{
		get
		{
			return CalculateDisplayHealth(this.health, this.maxHealth);
		}
	}

	/// <summary>
	/// Maps health to a 0–10 scale. Health is first clamped to 0..max, so a value above max shows
	/// 10. For 3 of 7, 30/7 = 4.29 rounds to 4. For 1 of 100, 0.1 rounds to 0 but is raised to 1,
	/// so any living entity shows at least 1. Only clamped health of 0 shows 0, and a max of 0 also
	/// gives 0.
	/// </summary>
	public static int CalculateDisplayHealth(int actualHealth, int max)
	{
		actualHealth = Mathf.Clamp(actualHealth, 0, max);
		if (actualHealth == 0)
		{
			return 0;
		}
		return Mathf.Clamp(Mathf.RoundToInt((float)actualHealth * 10f / (float)max), 1, 10);
	}

	public float spriteAlpha
	{
		get
		{
			return this._spriteAlpha;
		}
	}


	public virtual bool addShadow
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Each map row owns a band of 10 layers, counted down from the map height, so rows with
	/// smaller y get larger layers. For height 20 and y 5 the band starts at 150: shadow 153,
	/// pedestal 154, invisible 156, highlight 157, and the icon adds baseDrawOrder instead.
	/// </summary>
	public void UpdateDrawLayers(Map.Cell cell)
	{
		// A null cell leaves all layers as they are.
		if (cell == null)
		{
			return;
		}
		int height = MapModeManager.GetInstance().groundMap.height;
		if (this._iconSprite != null)
		{
			this._iconSprite.SetDrawLayer((int)(this.baseDrawOrder + 10 * (height - cell.y)));
		}
		if (this._pedestalSprite != null)
		{
			this._pedestalSprite.SetDrawLayer(4 + 10 * (height - cell.y));
		}
		if (this._shadowSprite != null)
		{
			this._shadowSprite.SetDrawLayer(3 + 10 * (height - cell.y));
		}
		if (this._highlightSprite != null)
		{
			this._highlightSprite.SetDrawLayer(7 + 10 * (height - cell.y));
		}
		if (this._invisibleSprite != null)
		{
			this._invisibleSprite.SetDrawLayer(6 + 10 * (height - this._cellPosition.y));
		}
	}
	public virtual Map.Cell cellPosition
	{
		get
		{
			return this._cellPosition;
		}
		set
		{
			// Null clears the cell without moving the transform or touching sprites.
			if (value == null)
			{
				this._cellPosition = null;
				return;
			}
			// Looks the cell up in this entity's map by coordinates, so the stored cell is that
			// map's own instance rather than the caller's object.
			this._cellPosition = this.map.GetCell(value.x, value.y);
			this.UpdateDrawLayers(this.cellPosition);
			// The sprite's centre-bottom is aligned to the cell: the world x offset is added and
			// the y offset is subtracted from z. SnapToGrid undoes exactly this shift.
			Vector3 world = MapModeManager.GetInstance().groundMap.GetWorld(this._cellPosition);
			world.x += this.centerBottomOffsetWorld.x;
			world.z -= this.centerBottomOffsetWorld.y;
			this.spritePosition = world;
		}
	}
	public virtual Vector3 spritePosition
	{
		get
		{
			return base.transform.position;
		}
		set
		{
			// Only x and z move; the transform keeps its current height.
			value.y = base.transform.position.y;
			base.transform.position = value;
			this.UpdateSprites();
		}
	}
	public void ChangeSprites(string normal, string selection)
	{
		this.normalTokenSpriteName = normal;
		this._normalSpriteUV = default(Rect);
		// An empty selection name keeps the current highlight sprite and its cached rect.
		if (selection != string.Empty)
		{
			this.selectedTokenSpriteName = selection;
			this._selectedSpriteUV = default(Rect);
		}
		// Rebuilds every sprite so the icon picks up the new atlas rect.
		this.RedoSprites();
	}
	/// <summary>
	/// Briefly moves and scales this transform to the given pose so the shadow sprite, whose object
	/// is a child, takes that pose when transformed. The original position and scale are then
	/// restored.
	/// </summary>
	public void SetShadow(Vector3 pos, float scale)
	{
		Vector3 position = base.transform.position;
		Vector3 localScale = base.transform.localScale;
		base.transform.position = pos;
		base.transform.localScale = new Vector3(scale, scale, scale);
		if (this._shadowSprite != null)
		{
			this._shadowSprite.Transform();
		}
		base.transform.position = position;
		base.transform.localScale = localScale;
	}
	public virtual void SnapToGrid()
	{
		// Removes the centre-bottom offset that the cellPosition setter added, so the lookup uses
		// the cell anchor rather than the drawn sprite position. Before any cell is set, the raw
		// position is used.
		Vector3 spritePosition = this.spritePosition;
		if (this.cellPosition != null)
		{
			spritePosition.x -= this.centerBottomOffsetWorld.x;
			spritePosition.z += this.centerBottomOffsetWorld.y;
		}
		Map.Cell cell = this.map.GetCell(spritePosition);
		// A position outside the map yields no cell, and the current cell is kept.
		if (cell != null)
		{
			this.cellPosition = cell;
		}
	}

	
	private static Profiler.ProfiledFunction _pfUpdateSprites = new Profiler.ProfiledFunction("MapEntity::UpdateSprites()");
	/// <summary>
	/// Destroys and recreates all sprites; before the map has started it does nothing.
	/// </summary>
	public void RedoSprites()
	{
		if (!this._initialized)
		{
			return;
		}
		this.DestroySprites();
		this.UpdateSprites();
	}
	
	public float iconAlpha
	{
		get
		{
			return this._spriteAlpha;
		}
	}
	/// <summary>
	/// The alpha is stored even without an icon so the next UpdateSprites applies it. It is
	/// combined with the current tint on icon, pedestal, shadow and highlight; the invisibility
	/// marker keeps its own colour.
	/// </summary>
	public void SetIconAlpha(float alpha)
	{
		this._spriteAlpha = alpha;
		if (this._iconSprite == null)
		{
			return;
		}
		Color color = this._spriteTint;
		color.a = this._spriteAlpha;
		this._iconSprite.SetColor(color);
		if (this._pedestalSprite != null)
		{
			this._pedestalSprite.SetColor(color);
		}
		if (this._shadowSprite != null)
		{
			this._shadowSprite.SetColor(color);
		}
		if (this._highlightSprite != null)
		{
			this._highlightSprite.SetColor(color);
		}
	}
	public Color iconTint
	{
		get
		{
			return this._spriteTint;
		}
	}
	public void SetIconTint(Color color)
	{
		this.SetIconTint(color, true);
	}
	public void StopEffects()
	{
		this._effectState.SetState(0);
	}
    public virtual void RestorePrevTint()
    {
        SetIconTint(_prevColor, false);
    }
	/// <summary>
	/// Stores the tint first, then colours only sprites that exist and are visible. Hidden sprites
	/// get the colour later, because UpdateSprites calls this again whenever a sprite's visibility
	/// changes.
	/// </summary>
	public void SetIconTint(Color color, bool save)
	{
        save = false;
        if (save)
        {
            _prevColor = color;
        }
		this._spriteTint = color;
		if (this._iconSprite == null || this._iconSprite.hidden)
		{
			return;
		}
		Color color2 = this._spriteTint;
		color2.a = this._spriteAlpha;
		this._iconSprite.SetColor(color2);
		if (this._pedestalSprite != null && !this._pedestalSprite.hidden)
		{
			this._pedestalSprite.SetColor(color2);
		}
		if (this._shadowSprite != null && !this._shadowSprite.hidden)
		{
			this._shadowSprite.SetColor(color2);
		}
		if (this._highlightSprite != null && !this._highlightSprite.hidden)
		{
			this._highlightSprite.SetColor(color2);
		}
		if (this._invisibleSprite != null && !this._invisibleSprite.hidden)
		{
			// Dims the invisibility marker by the tint's brightness and alpha. White at alpha 1
			// gives 0.6 + 0.4 × 3 / 3 = 1.0; black at alpha 1 gives 0.6; white at alpha 0.5 gives
			// 0.6 + 0.4 × 1.5 / 3 = 0.8.
			float d = 0.6f + 0.4f * (color2.r + color2.g + color2.b - 3f * (1f - color2.a)) / 3f;
			this._invisibleSprite.SetColor(this._invisibleSpriteColor * d);
		}
	}
	public void SetScale(float percent)
	{
		base.transform.localScale = new Vector3(percent, percent, percent);
	}
	public void SetSelected(bool selected)
	{
		// Repeating the current selection state does nothing, so no duplicate event is sent.
		if (selected != this._selected)
		{
			this._selected = selected;
			if (this._selected)
			{
				this.OnSelected();
				// Reuses the event manager's shared table; the entityRef entry is overwritten on
				// each selection.
				Hashtable tempHashtable = EventManager.GetInstance().tempHashtable;
				tempHashtable["entityRef"] = this;
				Event @event = new Event(EVENT_TYPES.ENTITY_SELECTED, this, tempHashtable);
				@event.Send();
				return;
			}
			// Deselection sends no event, only the local state change.
			this.OnDeselected();
		}
	}
	protected virtual void OnSelected()
	{
		this._selected = true;
		this.UpdateSprites();
		MapModeManager.GetInstance().rotaryActionsProxy.SetSelectedEntity(this, true);
	}
	protected virtual void OnDeselected()
	{
		this._selected = false;
		this.UpdateSprites();
		MapModeManager.GetInstance().rotaryActionsProxy.SetSelectedEntity(this, false);
	}
	public virtual BriefingInfo GetBriefingInfo()
	{
		return null;
	}
	public override string ToString()
	{
		return base.name;
	}
	private void Enter_EffectStateAttack()
	{
		this._timeAtEffect = 0f;
		// A hidden entity is shown for the attack and hidden again in Exit_EffectStateAttack.
		this._wasHidden = this.isHidden;
		this.SetIconAlpha(1f);
		if (this._wasHidden)
		{
			this.isHidden = false;
		}
	}
	private void Update_EffectStateAttack()
	{
		this._timeAtEffect += Time.deltaTime;
		// The pulse stays between 0.4 and 1.0, since the sine is scaled by 0.3 and shifted by 0.7.
		float brightness = Mathf.Sin(18.849556f * this._timeAtEffect / this.maxTimeAtEffect) * 0.3f + 0.7f;
		// If the tint was changed from outside since the last frame, that new tint is kept as the
		// colour to restore when the effect ends.
		if (this._spriteTint.r != this._curColor.r || this._spriteTint.g != this._curColor.g || this._spriteTint.b != this._curColor.b || this._spriteTint.a != this._curColor.a)
		{
			this._prevColor = this._spriteTint;
		}
		this._curColor = brightness * this._attackColor;
		this.SetIconTint(this._curColor, false);
		// Ends after maxTimeAtEffect, 1 second by default.
		if (this._timeAtEffect > this.maxTimeAtEffect)
		{
			this._effectState.SetState(0);
		}
	}
	private void Exit_EffectStateAttack()
	{
		if (this._wasHidden)
		{
			this.isHidden = true;
		}
		this.UpdateSprites();
		if (this._onEffectComplete != null)
		{
			this._onEffectComplete.Invoke();
		}
	}

	private void Enter_EffectStateDefend()
	{
		this._timeAtEffect = 0f;
	}
	private void Update_EffectStateDefend()
	{
		this._timeAtEffect += Time.deltaTime;
		// The sine is scaled to ±1/3, so the red channel swings between about 0.17 and 0.83 over a
		// fixed dark green and blue.
		float redOffset = Mathf.Sin(18.849556f * (this._timeAtEffect / this.maxTimeAtEffect + 1f)) * 0.5f / 1.5f;
		this.SetIconTint(new Color(0.5f + redOffset, 0.25f, 0.25f), false);
		this.UpdateSprites();
		if (this._timeAtEffect > this.maxTimeAtEffect)
		{
			this._effectState.SetState(0);
		}
	}

	private void Exit_EffectStateDefend()
	{
		this.UpdateSprites();
		if (this._onEffectComplete != null)
		{
			this._onEffectComplete.Invoke();
		}
	}

	private void Enter_EffectStateFade()
	{
		this._elapsedFadeTime = 0f;
		this.SetIconAlpha(this._startForestAlpha);
	}
	private void Update_EffectStateFade()
	{
		// Elapsed time is scaled by the requested speed, so speed 1 fades over _fadeTime (1.5 s)
		// and speed 2 over 0.75 s.
		this._elapsedFadeTime += Time.deltaTime * this._fadeSpeed;
		float progress = this._elapsedFadeTime / this._fadeTime;
		if (progress >= 1f)
		{
			this._effectState.SetState(0);
		}
		// Mathf.Lerp clamps progress to 1, so an overshoot on the last frame still lands on the
		// target alpha.
		float alpha = Mathf.Lerp(this._startForestAlpha, this._targetAlpha, progress);
		this.SetIconAlpha(alpha);
	}
	private void Exit_EffectStateFade()
	{
		if (this._onEffectComplete != null)
		{
			this._onEffectComplete.Invoke();
		}
		// Sets the exact target so frame timing leaves no partial alpha.
		this.SetIconAlpha(this._targetAlpha);
	}

	/// <summary>
	/// Logs only when the GameObject name contains the given text; for example, "Orc" matches
	/// "OrcSquad2".
	/// </summary>
	protected void DebugLogIfEntity(string entity, string msg)
	{
		if (base.name.IndexOf(entity) != -1)
		{
			Debug.Log(msg);
		}
	}


	public delegate void EffectCompleteCallback();

	/// <summary>
	/// The integer states match EFFECT_STATE: 1 attack, 2 defend, 3 fade, 4 heal, 5 explode, 0
	/// none. Only the attack, defend, fade and explode effects invoke the stored callback when they
	/// exit.
	/// </summary>
	public void PlayAttackEffect(MapEntity.EffectCompleteCallback onEffectComplete, Color color)
	{
		this._attackColor = color;
		this._effectState.SetState(1);
		this._onEffectComplete = onEffectComplete;
	}
	public void PlayDefendEffect(MapEntity.EffectCompleteCallback onEffectComplete)
	{
		this._effectState.SetState(2);
		this._onEffectComplete = onEffectComplete;
	}

	public void PlayDamagedEffect(int damageDone, int maxHealth)
	{
		Color red = Color.red;
		// Healing, given as negative damage, is coloured green in this overload.
		if (damageDone < 0)
		{
			red = Color.green;
		}
		this.PlayDamagedEffect(damageDone, maxHealth, red);
	}

	public void PlayDamagedEffect(int damageDone, int maxHealth, Color color)
	{
		// Damage is shown in tenths of max health. For example, 3 of 7 gives round(4.29) = 4 and
		// floats "-4". Results that round to 0 or to 10 show no number.
		int damageTenths = Mathf.RoundToInt((float)damageDone * 10f / (float)maxHealth);
		damageTenths = Mathf.Clamp(damageTenths, 0, 10);
		if (damageTenths >= 1 && damageTenths <= 9)
		{
			HitpointManager.GetInstance().PlaceHitpoint(base.transform.position, color, (-1 * damageTenths).ToString(), HitpointManager.ANIM_TYPE.FLOATING, 2);
		}
	}
	public void PlaySpellcastEffect(eSpell spell)
	{
		Spell spellForID = SpellDictionary.GetSpellForID(spell);
		if (spellForID != null)
		{
			HitpointManager.GetInstance().PlaceHitpoint(base.transform.position, Color.white, spellForID.spriteNameEnabled, HitpointManager.ANIM_TYPE.FLOATING, 1);
		}
		else
		{
			// An unknown spell only logs a warning and shows nothing.
			Debug.LogWarning("PlaySpellcastEffect - could not find spell in dictionary with ID " + spell);
		}
	}
	public void PlayFadeEffect(float startAlpha, float endAlpha, float speed, MapEntity.EffectCompleteCallback onComplete)
	{
		this._targetAlpha = endAlpha;
		this._startForestAlpha = startAlpha;
		this._fadeSpeed = speed;
		this._effectState.SetState(3);
		this._elapsedFadeTime = 0f;
		this._onEffectComplete = onComplete;
		// Unhides the entity so the fade is visible.
		this.isHidden = false;
	}
	/// <summary>
	/// The heal glow invokes no completion callback.
	/// </summary>
	public void PlayHealEffect()
	{
		this._effectState.SetState(4);
	}
	public void PlayExplodeEffect(MapEntity.EffectCompleteCallback onComplete)
	{
		this._onEffectComplete = onComplete;
		this._effectState.SetState(5);
	}

	protected virtual void Awake()
	{
		// Registers each effect's enter, update and exit callbacks. The machine starts in state 0,
		// the idle state.
		this._effectState = new SimpleStateMachine(0);
		this._effectState.AddKnownState(1, new SimpleStateMachine.StateMachineCallback(this.Enter_EffectStateAttack), new SimpleStateMachine.StateMachineCallback(this.Update_EffectStateAttack), new SimpleStateMachine.StateMachineCallback(this.Exit_EffectStateAttack));
		this._effectState.AddKnownState(2, new SimpleStateMachine.StateMachineCallback(this.Enter_EffectStateDefend), new SimpleStateMachine.StateMachineCallback(this.Update_EffectStateDefend), new SimpleStateMachine.StateMachineCallback(this.Exit_EffectStateDefend));
		this._effectState.AddKnownState(3, new SimpleStateMachine.StateMachineCallback(this.Enter_EffectStateFade), new SimpleStateMachine.StateMachineCallback(this.Update_EffectStateFade), new SimpleStateMachine.StateMachineCallback(this.Exit_EffectStateFade));
		this._effectState.AddKnownState(4, new SimpleStateMachine.StateMachineCallback(this.Enter_EffectStateHeal), new SimpleStateMachine.StateMachineCallback(this.Update_EffectStateHeal), new SimpleStateMachine.StateMachineCallback(this.Exit_EffectStateHeal));
		this._effectState.AddKnownState(0, new SimpleStateMachine.StateMachineCallback(this.Enter_EffectStateNone), new SimpleStateMachine.StateMachineCallback(this.Update_EffectStateNone), new SimpleStateMachine.StateMachineCallback(this.Exit_EffectStateNone));
		this._effectState.AddKnownState(5, new SimpleStateMachine.StateMachineCallback(this.Enter_EffectStateExplode), new SimpleStateMachine.StateMachineCallback(this.Update_EffectStateExplode), new SimpleStateMachine.StateMachineCallback(this.Exit_EffectStateExplode));
		this._placement = (EntitySpritePlacement)base.gameObject.AddComponent(typeof(EntitySpritePlacement));
	}
	protected virtual void Start()
	{
	}
	private bool _initialized;
	private Camera _mainCamera;
	protected SpriteManagerProxy _spriteMgr;

	/// <summary>
	/// Requires a parent transform. A child of another MapEntity is not rotated, since it already
	/// inherits the parent's 180° turn. The mesh renderer and filter are removed because the token
	/// is drawn only through the sprite manager.
	/// </summary>
	public virtual void BeforeGamestateLoaded()
	{
		this._mainCamera = Camera.main;
		if (base.transform.parent.gameObject.GetComponent(typeof(MapEntity)) == null)
		{
			base.gameObject.transform.Rotate(0f, 180f, 0f);
		}
		base.transform.localScale = new Vector3(1f, 1f, 1f);
		UnityEngine.Object.Destroy(base.gameObject.renderer);
		UnityEngine.Object.Destroy(base.gameObject.GetComponent(typeof(MeshFilter)));


		this._spriteMgr = MapModeManager.GetInstance().spriteManager;
		this.SnapToGrid();
		// Entities that do not spawn at level start begin locked, which hides them by default.
		if (!this.spawnAtLevelStart)
		{
			this.isLocked = true;
		}
		this._prevColor = Color.white;
		// Sprites are built only once the map starts. Until then, UpdateSprites, DestroySprites
		// and RedoSprites return early.
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.MAP_STARTED, new EventManager.EventCallback(this.OnMapStartedFirstTime));
	}
	private bool OnMapStartedFirstTime(Event evt)
	{
		// Unregisters itself so the first-start setup runs once.
		this._initialized = true;
		EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.MAP_STARTED, new EventManager.EventCallback(this.OnMapStartedFirstTime));
		this.UpdateSprites();
		return false;
	}
	public virtual void AfterGamestateLoaded()
	{
	}
	public virtual bool IsVisibleTo(Faction canISeeHim)
	{
		return true;
	}
	public virtual bool ShouldDrawHealth()
	{
		// Subclasses that override health and maxHealth decide this; the base values (0 of 1) make
		// it true.
		return this.health < this.maxHealth;
	}
	protected virtual Constants.MapMode.DRAW_ORDER baseDrawOrder
	{
		get
        {
            return Constants.MapMode.DRAW_ORDER.SQUAD;
        }
	}

	/// <summary>
	/// Pedestal and shadow sprites sit on their own GameObjects, which are destroyed unless the
	/// client is this object. The icon shares this object, so it is only removed from the manager.
	/// </summary>
	protected void DestroySprites()
	{
		if (!this._initialized)
		{
			return;
		}
		if (this._iconSprite != null)
		{
			this._spriteMgr.RemoveSprite(this._iconSprite);
			this._iconSprite = null;
		}
		if (this._pedestalSprite != null)
		{
			if (this._pedestalSprite.client != base.gameObject)
			{
				UnityEngine.Object.Destroy(this._pedestalSprite.client);
			}
			this._spriteMgr.RemoveSprite(this._pedestalSprite);
			this._pedestalSprite = null;
		}
		if (this._shadowSprite != null)
		{
			if (this._shadowSprite.client != base.gameObject)
			{
				UnityEngine.Object.Destroy(this._shadowSprite.client);
			}
			this._spriteMgr.RemoveSprite(this._shadowSprite);
			this._shadowSprite = null;
		}
		if (this._highlightSprite != null)
		{
			this._spriteMgr.RemoveSprite(this._highlightSprite);
			this._highlightSprite = null;
		}
		if (this._invisibleSprite != null)
		{
			this._spriteMgr.RemoveSprite(this._invisibleSprite);
			this._invisibleSprite = null;
		}
	}
	protected void UpdateHealthSprite()
	{
		this.UpdateSprites();
	}
	public void UpdateSprites()
	{
		if (!this._initialized)
		{
			return;
		}
		MapEntity._pfUpdateSprites.Start();


		// A change of facing tears all sprites down so they are rebuilt from scratch and then
		// mirrored below.
		bool reflect = this.ShouldReflectToken();
		if (reflect != this._oldShouldReflect)
		{
			this.DestroySprites();
		}
		this._oldShouldReflect = reflect;
		int height = MapModeManager.GetInstance().groundMap.height;
		Vector2 pos = Platform.GetInstance().RelativeScreenPos(this.NormalizeScaleForSprite(this.normalSpriteUV));
		SpriteManagerProxy spriteMgr = MapModeManager.GetInstance().spriteManager;
		bool hidden = false;
		int rowLayer = 0;
		if (this.cellPosition != null)
		{
			// Row band as in UpdateDrawLayers; it stays 0 while no cell is set.
			rowLayer = 10 * (height - this._cellPosition.y);
		}
		bool spritesChanged = false;
		bool spriteCreated = false;
		// Ratios between the real screen and the platform's reference size; only the pedestal
		// offset uses them.
		float xScale = (float)Screen.width / Platform.GetInstance().screenWidth;
		float yScale = (float)Screen.height / Platform.GetInstance().screenHeight;
		if (this._iconSprite == null)
		{
			this._iconSprite = spriteMgr.AddSprite(base.gameObject, pos.x, pos.y, (int)this.normalSpriteUV.x, (int)this.normalSpriteUV.yMax, (int)this.normalSpriteUV.width, (int)this.normalSpriteUV.height, false);
			spriteCreated = true;
		}
		hidden = this._isHidden;
		// A layer is set only when it differs and a cell exists, and a sprite is transformed only
		// while it is visible.
		if (!hidden)
		{
			int iconLayer = (int)this.baseDrawOrder + rowLayer;
			if (this._iconSprite.drawLayer != (int)this.baseDrawOrder + rowLayer && this.cellPosition != null)
			{
				this._iconSprite.SetDrawLayer(iconLayer);
			}
			this._iconSprite.Transform();
		}
		// Any visibility flip is recorded so alpha and tint are re-applied at the end, once hidden
		// flags are final.
		spritesChanged = (spritesChanged || this._iconSprite.hidden != hidden);
		this._iconSprite.hidden = hidden;
		if (this.ShouldDrawHealth() && !this._isHidden && this.cellPosition != null && this.map != null)
		{
			// The health number is removed and re-added on every call, so it always matches
			// displayHealth.
			if (this._healthSprite != null)
			{
				spriteMgr.RemoveSprite(this._healthSprite);
			}
			if (this._healthClient == null)
			{
				Vector3 world = this.map.GetWorld(this.cellPosition);
				this._healthClient = new GameObject("Health");
				this._healthClient.transform.position = new Vector3(world.x - 0.1375f, base.transform.position.y, world.z);
				this._healthClient.transform.Rotate(0f, 180f, 0f);
				this._healthClient.transform.parent = base.transform;
			}
			Rect normalizedUV = UIAtlasGenRects.Rectangle("NUMBER_" + this.displayHealth.ToString());
			// The number is drawn at half the size the atlas rect would give.
			Vector2 healthPos = Platform.GetInstance().RelativeScreenPos(this.NormalizeScaleForSprite(normalizedUV)) / 2f;
			this._healthSprite = this._spriteMgr.AddSprite(this._healthClient, healthPos.x, healthPos.y, (int)normalizedUV.x, (int)normalizedUV.yMax, (int)normalizedUV.width, (int)normalizedUV.height, false);
			this._healthSprite.SetDrawLayer(3110);
			this._healthSprite.Transform();
		}
		else if (this._healthSprite != null)
		{
			this._healthSprite.hidden = true;
		}
		if (this.addPedestal)
		{
			if (this._pedestalSprite == null)
			{
				Rect pedestalCoords = this.GetPedestalCoords();
				GameObject pedestalObject = new GameObject(base.name + "Pedestal");
				pedestalObject.transform.parent = base.transform;
				pedestalObject.transform.Rotate(0f, 180f, 0f);
				// The pixel offset is converted to world units the same way as
				// centerBottomOffsetWorld, then scaled by screen ratio. For example, 10 px at
				// spriteScale 1, orthographicSize 5 and Screen.height 768 gives 10 × 10 / 768 ≈
				// 0.13 units.
				Vector2 pedestalOffsetWorld = this.pedestalOffset * Platform.GetInstance().spriteScale * Camera.main.orthographicSize * 2f / (float)Screen.height;
				pedestalOffsetWorld.x *= xScale;
				pedestalOffsetWorld.y *= yScale;
				// The sprite object is turned 180°, so for an unreflected token the x offset is
				// negated to land on the intended side.
				if (!this.ShouldReflectToken())
				{
					pedestalOffsetWorld.x *= -1f;
				}
				pedestalObject.transform.position = new Vector3(base.transform.position.x + pedestalOffsetWorld.x, base.transform.position.y, base.transform.position.z + pedestalOffsetWorld.y);
				Vector2 pedestalPos = Platform.GetInstance().RelativeScreenPos(this.NormalizeScaleForSprite(pedestalCoords));
				this._pedestalSprite = spriteMgr.AddSprite(pedestalObject, pedestalPos.x, pedestalPos.y, (int)pedestalCoords.x, (int)pedestalCoords.yMax, (int)pedestalCoords.width, (int)pedestalCoords.height, false);
				spriteCreated = true;
			}
			hidden = this._isHidden;
			if (!hidden)
			{
				int pedestalLayer = 4 + rowLayer;
				if (this._pedestalSprite.drawLayer != 4 + rowLayer && this.cellPosition != null)
				{
					this._pedestalSprite.SetDrawLayer(pedestalLayer);
				}
				this._pedestalSprite.Transform();
			}
			spritesChanged = (spritesChanged || this._pedestalSprite.hidden != hidden);
			this._pedestalSprite.hidden = hidden;
		}
		// The shadow is placed relative to the pedestal's object, so it is only created together
		// with a pedestal.
		if (this.addShadow && this.addPedestal)
		{
			if (this._shadowSprite == null)
			{
				GameObject shadowObject = new GameObject(base.name + "Shadow");
				shadowObject.transform.parent = base.transform;
				shadowObject.transform.Rotate(0f, 180f, 0f);
				Vector2 shadowOffsetWorld = Platform.GetInstance().spriteScale * new Vector2(4f, 6.5f) * Camera.main.orthographicSize * 2f / (float)Screen.height;
				shadowObject.transform.position = this._pedestalSprite.client.transform.position + new Vector3(shadowOffsetWorld.x, 0f, shadowOffsetWorld.y);
				Rect shadowRect = Constants.MapMode.SQUAD_SHADOW_RECT;
				Vector2 shadowPos = Platform.GetInstance().RelativeScreenPos(this.NormalizeScaleForSprite(shadowRect));
				this._shadowSprite = spriteMgr.AddSprite(shadowObject, shadowPos.x, shadowPos.y, (int)shadowRect.x, (int)shadowRect.yMax, (int)shadowRect.width, (int)shadowRect.height, false);
				spriteCreated = true;
			}
			hidden = this._isHidden;
			if (!hidden)
			{
				int shadowLayer = 3 + rowLayer;
				if (this._shadowSprite.drawLayer != shadowLayer && this.cellPosition != null)
				{
					this._shadowSprite.SetDrawLayer(shadowLayer);
				}
				this._shadowSprite.Transform();
			}
			spritesChanged = (spritesChanged || this._shadowSprite.hidden != hidden);
			this._shadowSprite.hidden = hidden;
		}
		if (this._highlightSprite == null)
		{
			Vector2 highlightPos = Platform.GetInstance().RelativeScreenPos(this.NormalizeScaleForSprite(this.selectedSpriteUV));
			GameObject highlightObject = new GameObject("highlight");
			highlightObject.transform.Rotate(0f, 180f, 0f);
			Vector2 highlightOffsetWorld = Platform.GetInstance().spriteScale * this.highlightOffset * Camera.main.orthographicSize * 2f / (float)Screen.height;
			if (!this.ShouldReflectToken())
			{
				highlightOffsetWorld.x *= -1f;
			}
			highlightObject.transform.position = new Vector3(base.transform.position.x - highlightOffsetWorld.x, base.transform.position.y, base.transform.position.z - highlightOffsetWorld.y);
			highlightObject.transform.parent = base.gameObject.transform;
			this._highlightSprite = this._spriteMgr.AddSprite(highlightObject, highlightPos.x, highlightPos.y, (int)this.selectedSpriteUV.x, (int)this.selectedSpriteUV.yMax, (int)this.selectedSpriteUV.width, (int)this.selectedSpriteUV.height, false);
			spriteCreated = true;
		}
		// The highlight shows only for a visible, selected entity.
		hidden = (this._isHidden || !this._selected);
		if (!hidden)
		{
			int highlightLayer = 7 + rowLayer;
			if (this._highlightSprite.drawLayer != highlightLayer && this.cellPosition != null)
			{
				this._highlightSprite.SetDrawLayer(highlightLayer);
			}
			this._highlightSprite.Transform();
		}
		spritesChanged = (spritesChanged || this._highlightSprite.hidden != hidden);
		this._highlightSprite.hidden = hidden;
		if (this._invisibleSprite == null)
		{
			Vector2 invisiblePos = Platform.GetInstance().RelativeScreenPos(this.NormalizeScaleForSprite(this.selectedSpriteUV));
			GameObject invisibleObject = new GameObject("invisible");
			invisibleObject.transform.Rotate(0f, 180f, 0f);
			Vector2 invisibleOffsetWorld = Platform.GetInstance().spriteScale * this.highlightOffset * Camera.main.orthographicSize * 2f / (float)Screen.height;
			if (!this.ShouldReflectToken())
			{
				invisibleOffsetWorld.x *= -1f;
			}
			invisibleObject.transform.position = new Vector3(base.transform.position.x - invisibleOffsetWorld.x, base.transform.position.y, base.transform.position.z - invisibleOffsetWorld.y);
			invisibleObject.transform.parent = base.gameObject.transform;
			this._invisibleSprite = this._spriteMgr.AddSprite(invisibleObject, invisiblePos.x, invisiblePos.y, (int)this.selectedSpriteUV.x, (int)this.selectedSpriteUV.yMax, (int)this.selectedSpriteUV.width, (int)this.selectedSpriteUV.height, false);
			this._invisibleSprite.SetColor(this._invisibleSpriteColor);
			spriteCreated = true;
		}
		// The invisibility marker shares the highlight's atlas rect and offset, but appears only
		// when it is enabled and the entity is not selected, so the two never show at once.
		hidden = (this._isHidden || !this._showInvisibleSprite || this._selected);
		if (!hidden)
		{
			int invisibleLayer = 6 + rowLayer;
			if (this._invisibleSprite.drawLayer != invisibleLayer && this.cellPosition != null)
			{
				this._invisibleSprite.SetDrawLayer(invisibleLayer);
			}
			this._invisibleSprite.Transform();
		}
		spritesChanged = (spritesChanged || this._invisibleSprite.hidden != hidden);
		this._invisibleSprite.hidden = hidden;
		spritesChanged = (spritesChanged || spriteCreated);
		// Mirrors the icon, highlight and marker horizontally by starting the UVs at the rect's
		// right edge and giving them a negative width. Pedestal and shadow are not mirrored.
		if (this.ShouldReflectToken())
		{
			if (this._iconSprite != null)
			{
				Vector2 iconLowerLeft = this._spriteMgr.PixelCoordToUVCoord((int)this.normalSpriteUV.xMax, (int)this.normalSpriteUV.yMax);
				if (this._iconSprite.lowerLeftUV != iconLowerLeft)
				{
					this._iconSprite.lowerLeftUV = iconLowerLeft;
				}
				this._iconSprite.uvDimensions = this._spriteMgr.PixelSpaceToUVSpace((int)(-this.normalSpriteUV.width), (int)this.normalSpriteUV.height);
			}
			if (this._highlightSprite != null)
			{
				Vector2 highlightLowerLeft = this._spriteMgr.PixelCoordToUVCoord((int)this.selectedSpriteUV.xMax, (int)this.selectedSpriteUV.yMax);
				if (this._highlightSprite.lowerLeftUV != highlightLowerLeft)
				{
					this._highlightSprite.lowerLeftUV = highlightLowerLeft;
				}
				this._highlightSprite.uvDimensions = this._spriteMgr.PixelSpaceToUVSpace((int)(-this.selectedSpriteUV.width), (int)this.selectedSpriteUV.height);
			}
			if (this._invisibleSprite != null)
			{
				Vector2 invisibleLowerLeft = this._spriteMgr.PixelCoordToUVCoord((int)this.selectedSpriteUV.xMax, (int)this.selectedSpriteUV.yMax);
				if (this._invisibleSprite.lowerLeftUV != invisibleLowerLeft)
				{
					this._invisibleSprite.lowerLeftUV = invisibleLowerLeft;
				}
				this._invisibleSprite.uvDimensions = this._spriteMgr.PixelSpaceToUVSpace((int)(-this.selectedSpriteUV.width), (int)this.selectedSpriteUV.height);
			}
		}
		// Re-applies alpha and tint after any creation or visibility change, or if the icon's
		// colour has drifted from the stored values.
		if (spritesChanged || this._spriteAlpha != this._iconSprite.color.a)
		{
			this.SetIconAlpha(this._spriteAlpha);
		}
		if (spritesChanged || this._iconSprite.color.r != this._spriteTint.r || this._iconSprite.color.g != this._spriteTint.g || this._iconSprite.color.b != this._spriteTint.b)
		{
			this.SetIconTint(this._spriteTint);
		}
		MapEntity._pfUpdateSprites.End();
	}
	protected virtual Rect GetPedestalCoords()
	{
		return default(Rect);
	}
	public virtual bool ShouldReflectToken()
	{
		return false;
	}

	/// <summary>
	/// Converts an atlas rect's pixel size to world units. For a 64×32 rect at 76.8 pixels per unit
	/// this gives about (0.83, 0.42). The camera cached in BeforeGamestateLoaded is used when
	/// present.
	/// </summary>
	public Vector2 NormalizeScaleForSprite(Rect spriteUVs)
	{
		Camera camera = this._mainCamera;
		if (camera == null)
		{
			camera = Camera.main;
		}
		float pixelsPerUnit = (float)Screen.height / (2f * camera.orthographicSize);
		return new Vector2(spriteUVs.width / pixelsPerUnit, spriteUVs.height / pixelsPerUnit);
	}

	private bool _oldShouldReflect;

	/// <summary>
	/// Drives the current effect's update callback once per unpaused frame.
	/// </summary>
	protected override void PausableUpdate()
	{
		MapEntity._pfPausableUpdate.Start();
		this._effectState.CycleStateMachine();
		MapEntity._pfPausableUpdate.End();
	}
	private void TransformAllSprites()
	{
		if (this._iconSprite != null)
		{
			this._iconSprite.Transform();
		}
		if (this._pedestalSprite != null)
		{
			this._pedestalSprite.Transform();
		}
		if (this._shadowSprite != null)
		{
			this._shadowSprite.Transform();
		}
		if (this._highlightSprite != null)
		{
			this._highlightSprite.Transform();
		}
		if (this._invisibleSprite != null)
		{
			this._invisibleSprite.Transform();
		}
	}

	/// <summary>
	/// Order matches the integer states passed to SetState.
	/// </summary>
	private enum EFFECT_STATE
	{
		NONE,
		ATTACK,
		DEFEND,
		FOREST_FADE,
		HEAL,
		EXPLODE
	}
	private static Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("MapEntity::PausableUpdate()");


	private SimpleStateMachine _effectState;
	private Vector3 _prevScale;
	private Color _prevColor;
	private float _timeAtEffect;
	private float maxTimeAtEffect = 1f;
	private MapEntity.EffectCompleteCallback _onEffectComplete;
	private bool _wasHidden;
	private float _prevAlpha;
	private Color _curColor;
	private float _elapsedFadeTime;
	private float _fadeTime = 1.5f;
	private float _startForestAlpha = 1f;
	private Sprite _healSprite;
	private float _healTime = 0.5f;
	private float _elapsedHealTime;
	private Sprite[] _explodeSprites;
	private float _explodeTimeRemaining;
	/// <summary>
	/// The glow sits on its own child object at the sprite position, drawn on fixed layer 310 and
	/// tinted yellow.
	/// </summary>
	private void Enter_EffectStateHeal()
	{
		GameObject glowObject = new GameObject("RADIANT_GLOW");
		glowObject.transform.parent = base.transform;
		glowObject.transform.position = this.spritePosition;
		Rect normalizedUV = UIAtlasGenRects.Rectangle("EFFECT_RADIANT_GLOW");
		this._healSprite = MapModeManager.GetInstance().spriteManager.AddSprite(glowObject, 0f, 0f, (int)normalizedUV.x, (int)normalizedUV.yMax, (int)normalizedUV.width, (int)normalizedUV.height, false);
		this._healSprite.SetDrawLayer(310);
		this._healSprite.SetColor(Color.yellow);
		this._elapsedHealTime = 0f;
	}
	private void Update_EffectStateHeal()
	{
		this._elapsedHealTime += Time.deltaTime;
		// After _healTime = 0.5 s, progress reaches 1. The glow then reaches twice its size and its
		// alpha falls from 1.4 to 0.4.
		float progress = this._elapsedHealTime / this._healTime;
		this._healSprite.SetSizeXZ(progress * 2f, progress * 2f);
		this._healSprite.SetColor(new Color(1f, 1f, 0f, 1f - progress + 0.4f));
		if (progress >= 1f)
		{
			this._effectState.SetState(0);
		}
	}
	private void Exit_EffectStateHeal()
	{
		// Removes the glow sprite and destroys its object, so each heal builds a fresh one.
		MapModeManager.GetInstance().spriteManager.RemoveSprite(this._healSprite);
		UnityEngine.Object.Destroy(this._healSprite.client);
	}

	private void Enter_EffectStateNone()
	{
		// Restores the tint, alpha and scale that Exit_EffectStateNone saved when the effect
		// began.
		this.SetIconTint(this._prevColor);
		this.SetIconAlpha(this._prevAlpha);
		base.transform.localScale = this._prevScale;
		this.UpdateSprites();
	}
	private void Update_EffectStateNone()
	{
	}
	private void Exit_EffectStateNone()
	{
		// Snapshot taken as an effect starts, restored by Enter_EffectStateNone.
		this._prevColor = this._spriteTint;
		this._prevAlpha = this._spriteAlpha;
		this._prevScale = base.transform.localScale;
	}
	private void Enter_EffectStateExplode()
	{
		GameObject ringObject = new GameObject("EFFECT_RING");
		ringObject.transform.parent = base.transform;
		// All 16 rings share one object placed at the cell's world position, so the entity needs a
		// cell before it explodes.
		ringObject.transform.position = this.cellPosition.world;
		Rect normalizedUV = UIAtlasGenRects.Rectangle("EFFECT_RING");
		this._explodeSprites = new Sprite[16];
		for (int i = 0; i < NUM_EXPLODE_SPRITES; i++)
		{
			this._explodeSprites[i] = MapModeManager.GetInstance().spriteManager.AddSprite(ringObject, 0f, 0f, (int)normalizedUV.x, (int)normalizedUV.yMax, (int)normalizedUV.width, (int)normalizedUV.height, false);
			this._explodeSprites[i].SetColor(Color.red);
			this._explodeSprites[i].SetDrawLayer(310);
			this._explodeTimeRemaining = EXPLODE_TIME;
		}
	}
	private void Update_EffectStateExplode()
	{
		this._explodeTimeRemaining -= Time.deltaTime;
		// Progress runs from 0 to 1 over 0.65 s, and alpha falls as 1 − progress.
		float progress = (EXPLODE_TIME - this._explodeTimeRemaining) / EXPLODE_TIME;
		float r = 1f - progress;
		for (int i = 0; i < 16; i++)
		{
			float sizeJitter = (float)UnityEngine.Random.Range(0, 1) * Time.deltaTime / 16f;
			float redJitter = (float)UnityEngine.Random.Range(0, 1) * Time.deltaTime / 16f;
			float greenJitter = UnityEngine.Random.Range(0f, 0.25f) * Time.deltaTime / 16f;
			float blueJitter = UnityEngine.Random.Range(0f, 0.1f) * Time.deltaTime / 16f;
			float d = (float)UnityEngine.Random.Range(0, 360);
			// Ring i grows to 3 × (16 − i) / 16 at full progress: ring 0 reaches 3 and ring 15
			// reaches 0.1875.
			float ringSize = progress * 3f * (float)(16 - i) / 16f + sizeJitter;
			this._explodeSprites[i].SetSizeXZ(ringSize, ringSize);
			this._explodeSprites[i].SetColor(new Color(redJitter + this._explodeSprites[i].color.r - progress / (float)(16 * i / 16) + (float)i * 0.1f / 16f, greenJitter + this._explodeSprites[i].color.g - progress / (float)(16 * i / 16), blueJitter + this._explodeSprites[i].color.b - progress / (float)(16 * i / 16), r));
			// Turns the shared ring object by a random angle about the up axis, once per ring, on
			// every frame.
			this._explodeSprites[i].client.transform.RotateAround(Vector3.up, d);
		}
		if (progress >= 1f)
		{
			this._effectState.SetState(0);
		}
	}
	private void Exit_EffectStateExplode()
	{
		for (int i = 0; i < 16; i++)
		{
			// Removes the ring sprites from the manager before the completion callback runs.
			MapModeManager.GetInstance().spriteManager.RemoveSprite(this._explodeSprites[i]);
		}
		if (this._onEffectComplete != null)
		{
			this._onEffectComplete.Invoke();
		}
	}

}
