/*
 * Represents one side's squad in combat. It holds health clamped to maxHealth and spawns a number
 * of combatant actors proportional to that health. A state machine (NONE, PRE_COMBAT, WAITING,
 * ATTACKING), created in Start and ticked by PausableUpdate, tracks its phase. Initialize must run
 * before InstantiateCombatants, which reads properties.maxHealth. Attack shares out the enemy's
 * living combatants as targets, round-robin. Each combatant then reports through
 * OnAttackRunComplete, and the squad notifies CombatManager once every flag is set.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Combat Mode/Combat Squad")]
public class CombatSquad : PausableBehaviour
{
	// PUBLIC MEMBERS
	public CombatantPlaceholder[] combatantPlaceholders;
	public float maxAttackDelay = .6f;
	public float minAttackDelay = .1f;
	
	// PROTECTED MEMBERS
	protected CombatantActor[] _combatants;
	protected ArrayList _livingCombatants;
	protected CombatManager.SIDE _side;
	protected CombatManager _combatManager;
	
	// PRIVATE MEMBERS
    private bool _hasFinishedPreCombat = false;
    private int _numAttackRuns = 1;
	/// <summary>
	/// One flag per combatant index; true once that combatant has finished attacking or is
	/// incapacitated.
	/// </summary>
	private bool[] _finishedAttack;
	private CombatSquad _enemySquad;
	private SquadProperties _properties;
	private Constants.FACTIONS _faction;
	private int _health;
	private SimpleStateMachine _stateMachine;
    private static Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("CombatSquad::PausableUpdate()");
	
	// NESTED TYPES
	private enum STATE
	{
		NONE,
		PRE_COMBAT,
		WAITING,
		ATTACKING
	}

    public int health
    {
        get
        {
            return _health;
        }
        set
        {
            // For example, with maxHealth 100, assigning 130 stores 100 and assigning -5 stores 0.
            // Initialize writes _health directly and skips this clamp.
            _health = Mathf.Clamp(value, 0, properties.maxHealth);
        }
    }

	public CombatantActor[] combatants
	{
		get
		{
			return _combatants;
		}
	}
	
	public int displayHealth
	{
		get
		{
            int healthIndexToDisplay = MapEntity.CalculateDisplayHealth(_health, properties.maxHealth);
            
            // Forces 0 at zero health, whatever CalculateDisplayHealth returns.
            if (_health == 0)
            {
                healthIndexToDisplay = 0;
            }
			
			return healthIndexToDisplay;
		}
	}

    public bool hasFinishedPreCombat
    {
        get
        {
            return _hasFinishedPreCombat;
        }
    }
	
	public bool isIncapacitated
	{
		get
		{
			// Returns true only when every combatant is incapacitated, which includes an empty
			// array.
			foreach(CombatantActor combatant in combatants)
			{
				if (!combatant.isIncapacitated)
				{
					return false;
				}
			}
			return true;
		}
	}
	
	public SquadProperties properties
	{
		get
		{
			return _properties;
		}
		
		set
		{
			_properties = value;
		}
	}
	
	public Constants.FACTIONS faction
	{
		get
		{
			return _faction;
		}
		
		set
		{
			_faction = value;
		}
	}
    
	public int numAttackRuns
	{
		get
		{
			return _numAttackRuns;
		}
		
		set
		{
			_numAttackRuns = value;
		}
	}
	
	public ArrayList livingCombatants
	{
		get
		{
			// Before InstantiateCombatants runs, a new empty list is returned.
			if (combatants == null)
			{
				return new ArrayList();
			}
			
			if (_livingCombatants == null)
			{
				_livingCombatants = new ArrayList(combatants);
			}
			
			// Iterates backwards so RemoveAt does not shift unvisited entries. The same list
			// instance is pruned and returned each time, so callers share it.
			for (int i = _livingCombatants.Count - 1; i >= 0; i--)
			{
				if (((CombatantActor)_livingCombatants[i]).isDead)
				{
					_livingCombatants.RemoveAt(i);
				}
			}
			
			return _livingCombatants;
		}
	}
	
	public CombatSquad enemySquad
	{
		get
		{
			return _enemySquad;
		}
		
		set
		{
			_enemySquad = value;
		}
	}
	
	// PUBLIC METHODS
	public void PrepareToBeAttacked()
	{
		_stateMachine.SetState((int)STATE.WAITING);
		
		foreach(CombatantActor combatant in livingCombatants)
		{
			combatant.PrepareToBeAttacked();
		}
	}
	
	public void Initialize(SquadProperties properties, Constants.FACTIONS faction, int currentHealth,
        Squad mapSquad)
	{
		_health = currentHealth;
		_faction = faction;
        // The squad works on its own properties instance, parented to it, so the map squad's
        // effective defenses can overwrite values without touching the source.
        _properties = properties.CreateInstance();
        _properties.transform.parent = transform;

        if (mapSquad != null)
        {
            _properties.magicalDefense = mapSquad.effectiveMagicalDefense;
            _properties.physicalDefense = mapSquad.effectivePhysicalDefense;
        }
	}
	
	public virtual void OnAllSquadsInitialized()
	{
	}
	
	public void OnPreCombatBegan()
	{
        _hasFinishedPreCombat = false;
		_stateMachine.SetState((int)STATE.PRE_COMBAT);
	}
	
	public void InstantiateCombatants(CombatManager.SIDE side)
	{		
		int i = 0;

		//determine how many combatants we'll make based on current health
		float ratio = (float)_health/(float)properties.maxHealth;
		ratio = Mathf.Clamp(ratio, 0, 1);
		int combatantCount = (int)(Mathf.Ceil(ratio*combatantPlaceholders.Length));
		
		_side = side;
		_combatants = new CombatantActor[combatantCount];
		
		// Only the first combatantCount placeholders are used, in array order.
		foreach(CombatantPlaceholder placeholder in combatantPlaceholders)
		{
			if(i >= combatantCount)
				break;
			
			_combatants[i] = placeholder.Initialize(side);
			_combatants[i].Initialize(this);
			i++;
		}
		
		_livingCombatants = new ArrayList(_combatants);
	}

	public void Attack(CombatSquad target, ArrayList deathList)
	{
		_stateMachine.SetState((int)STATE.ATTACKING);

		CombatantActor[] targetCombatants = target.combatants;
		ArrayList sourceCombatants = livingCombatants;
		int combatantCount = sourceCombatants.Count;
		int placeholderCount = combatantPlaceholders.Length;
		int runCount = Mathf.CeilToInt((float)deathList.Count / (float)combatantCount) - 1;//the squads run through the for loop at least once, so find how many times they'll go through, subtract one
		
		if (runCount < 1)
		{
			runCount = 1;
		}
		
		_finishedAttack = new bool[combatants.Length];
		
		int attackersCount = 0;
		int targetIndex = 0;
		int totalAttacks = 0;
		
		// find the first non-dead target combatant
		while(targetCombatants[targetIndex].isDead)
		{
			targetIndex = (targetIndex + 1)%targetCombatants.Length;
		}
		
		// Slots stay null for incapacitated combatants, which the loops below skip.
		ArrayList[] attackers = new ArrayList[combatants.Length];
		
		for(int i = 0; i < combatants.Length; i++)
		{
			if (combatants[i].isIncapacitated)
			{
				continue;
			}
			
			attackers[i] = new ArrayList();
			attackersCount++;
		}
		
		// Assigns targets round-robin until the count reaches the larger of deathList.Count and
		// the number of living attackers. For example, with 3 attackers, 4 living targets and 5
		// deaths, the assignments are a0→t0, a1→t1, a2→t2, a0→t3, a1→t0.
		for(int i = 0; totalAttacks < deathList.Count || totalAttacks < combatantCount; i++)
		{
			int combatantIndex = i % combatants.Length;
			CombatantActor attacker = combatants[combatantIndex];
			
			if (attacker.isIncapacitated)
			{
				_finishedAttack[combatantIndex] = true;
				continue;
			}
			
			ArrayList attackerTargets = attackers[combatantIndex];
			
			attackerTargets.Add(targetCombatants[targetIndex]);
			
			// move to the next non-dead target combatant	
			do
			{
				targetIndex = (targetIndex + 1)%targetCombatants.Length;
			}
			while(targetCombatants[targetIndex].isDead);
			totalAttacks++;				
			_finishedAttack[combatantIndex] = false;
		}

		int count = 0;
		for (int i = 0; i < combatants.Length; i++)
		{
			if (combatants[i].isIncapacitated)
			{
				_finishedAttack[i] = true;
				continue;
			}
			
			// Attacks are staggered. With min 0.1, max 0.6 and 5 placeholders, each step adds 0.1,
			// giving delays of 0.1, 0.2, 0.3, and so on.
			float attackDelay = count * (maxAttackDelay - minAttackDelay)/placeholderCount + minAttackDelay;
			combatants[i].Attack((CombatantActor[])attackers[i].ToArray(typeof(CombatantActor)),
				attackDelay);
			_finishedAttack[i] = false;
			count++;
		}
	}

	public void OnAttackRunComplete(CombatantActor attacker)
	{
		for(int i = 0; i < combatants.Length; i++)
		{
			if (attacker == combatants[i])
			{
				_finishedAttack[i] = true;
				break;
			}
		}
		
		// If the enemy has no living combatants left, the squad reports completion at once,
		// without waiting for its other attackers.
		if (enemySquad.livingCombatants.Count != 0) // don't get caught up in an infinite loop!
		{
			for(int i = 0; i < _finishedAttack.Length; i++)
			{
				if (!_finishedAttack[i])
				{
					// don't end this squad's attack state just yet.
					return;
				}
			}
		}
		
		// if we've gotten here, then this squad's entire attack run is complete!
		CombatManager.GetInstance().OnAttackRunComplete(this);
	}
	
	public void OnCombatFinished()
	{
		if (combatants != null)
		{
			foreach(CombatantActor combatant in combatants)
			{
				combatant.Cleanup();
				Destroy(combatant.gameObject);
			}
		}
	}
	
	// EVENT HANDLERS
    void Start()
    {
    	_combatManager = CombatManager.GetInstance();

		// Created in Start, so a state-changing call made before Start would find _stateMachine
		// null.
		_stateMachine = new SimpleStateMachine((int)STATE.NONE);
		_stateMachine.AddKnownState((int)STATE.PRE_COMBAT, Enter_StatePreCombat, Update_StatePreCombat, Exit_StatePreCombat);
		_stateMachine.AddKnownState((int)STATE.WAITING, Enter_StateWaiting, Update_StateWaiting, Exit_StateWaiting);
		_stateMachine.AddKnownState((int)STATE.ATTACKING, Enter_StateAttacking, Update_StateAttacking, Exit_StateAttacking);
    }

	protected override void PausableUpdate()
	{
        _pfPausableUpdate.Start();
		_stateMachine.CycleStateMachine();
        _pfPausableUpdate.End();
	}
	
	//STATE MACHINE METHODS
	
	protected void OnPreCombatFinished()
	{
		// Returns to NONE, sets the flag, and then notifies the manager, so the manager sees
		// hasFinishedPreCombat already true.
		_stateMachine.SetState((int)STATE.NONE);
        _hasFinishedPreCombat = true;
		_combatManager.OnPreCombatFinished(this);
	}
	
	protected virtual void Enter_StatePreCombat()
	{
		// By default pre-combat ends immediately; overriding this lets a subclass delay the step
		// and call OnPreCombatFinished itself.
		OnPreCombatFinished();
	}
	
	protected virtual void Update_StatePreCombat()
	{}
	
	protected virtual void Exit_StatePreCombat()
	{}
	
	private void Enter_StateWaiting()
	{}
	
	private void Update_StateWaiting()
	{}
	
	private void Exit_StateWaiting()
	{}
	
	private void Enter_StateAttacking()
	{}
	private void Update_StateAttacking()
	{
	}
	private void Exit_StateAttacking()
	{}
}
