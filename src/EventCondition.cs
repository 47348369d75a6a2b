/*
 * Base for scripted triggers: subclasses register event callbacks through AddEvent and call
 * TriggerResult when an event matches. TriggerResult checks every test, then runs either the
 * result actions or the fail actions, and logs the outcome to the on-screen console. A used-up
 * trigger sets a flag that deactivates its game object on the next Update, which removes its
 * callbacks through OnDisable. Whether the game object is active is the one value saved as partial
 * game state.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class EventCondition : MonoBehaviour, IPartialGameState
{
	public enum TriggerType
	{
		REPEATING,
		ONCE_IN_LEVEL,
		ONCE_EVER,
	}
	
	protected enum PGS_MEMBERS
	{
		enabled = 0,
		COUNT
	}
	
	/// <summary>
	/// REPEATING can fire any number of times, and ONCE_IN_LEVEL stops after firing once. ONCE_EVER
	/// also records _onceEverTag, and stops as soon as that tag already exists.
	/// </summary>
	public TriggerType _triggerType = TriggerType.REPEATING;
	public string _onceEverTag;
	public bool _disableOnTestFail = false;
	public bool _startInactive = false;
	public EventTest[] _tests;
	public EventAction[] _results;
	public EventAction[] _testFailResults;
	
	protected Event _lastEvent;
	/// <summary>
	/// These are parallel lists, with entry i of _callbacks handling entry i of _eventTypes. They
	/// are kept so OnEnable and OnDisable can add and remove the same pairs.
	/// </summary>
	private ArrayList _eventTypes;
	private ArrayList _callbacks;
	
	// this an efficiency thing.  go ahead and disable the
	// gameobject the next update so Start() can be called
	// once before this object goes away.
	// http://answers.unity3d.com/questions/854/calling-start-on-gameobject-enabled-from-script
	private bool _disableMe;

	public Event lastEvent
	{
		get
		{
			return _lastEvent;
		}
	}
	
	protected void AddEvent(EVENT_TYPES eventType, EventManager.EventCallback function)
	{
		if (_eventTypes == null)
		{
			_eventTypes = new ArrayList();
			_callbacks = new ArrayList();
		}
		
		_eventTypes.Add(eventType);
		_callbacks.Add(function);
		
		// Registers at once only when enabled and the manager exists. Otherwise OnEnable registers
		// the pair later from the stored lists.
		if (enabled && EventManager.GetInstance() != null)
		{
			EventManager.GetInstance().AddDelegate(eventType, function);
		}
	}
	
	protected void TriggerResult()
	{
		Debug.Log(name + ".TriggerResult()");
		
		// A pending disable blocks further firings until SetEnabled clears it.
		if (_disableMe)
		{
			return;
		}
		
		// When the tag is already recorded, the trigger disables itself without running any
		// action.
		if (_triggerType == TriggerType.ONCE_EVER && TagCollection.GetInstance().HasTag(_onceEverTag))
		{
			_disableMe = true;
			return;
		}
		
		OnScreenConsole c = MapModeManager.GetInstance().console;
		string str = name + " TriggerResult():\n";
		
		bool performResults = true;
		
		foreach (EventTest test in _tests)
		{
			// Every test is evaluated rather than stopping at the first failure, so each failing
			// test appears in the log.
			if (!test.MeetsConditions())
			{
				str += "\tFailed test " + test.name + ".\n";
				performResults = false;
			}
		}
		
		if (performResults)
		{
			str += "\tDoing test results.\n";
			
			foreach (EventAction result in _results)
			{	
				str += "\t\t" + result.name + "\n";
				result.DoAction(this);
			}
		}
		else
		{
			str += "\tDoing test fail results.\n";
			
			foreach (EventAction failResult in _testFailResults)
			{
				str += "\t\t" + failResult.name + "\n";
				failResult.DoAction(this);
			}
		}
		
		// A one-shot trigger is used up after a pass, or after a failure when _disableOnTestFail
		// is set. For example, ONCE_IN_LEVEL with a failing test and the flag off stays armed.
		if (performResults || _disableOnTestFail)
		{
			if (_triggerType == TriggerType.ONCE_IN_LEVEL)
			{
				_disableMe = true;
			}
			else if (_triggerType == TriggerType.ONCE_EVER)
			{
				TagCollection.GetInstance().AddTag(_onceEverTag);
				_disableMe = true;
			}
		}
		
		c.Log(str);
	}

	public void SetDisabled()
	{
		_disableMe = true;
	}
	
	public void SetEnabled()
	{
		// Reactivates the object first, so OnEnable registers its callbacks again.
		gameObject.SetActiveRecursively(true);
		_disableMe = false;
	}
	
	protected virtual void Start()
	{

	}
	
	protected void Update()
	{
		if (_disableMe)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
	
	private void OnEnable()
	{
		if (_eventTypes == null)
		{
			return;
		}
		
		for (int i=0; i<_eventTypes.Count; i++)
		{
			EventManager.GetInstance().AddDelegate((EVENT_TYPES)_eventTypes[i], (EventManager.EventCallback)_callbacks[i]);
		}
	}
	
	private void OnDisable()
	{
		if (_eventTypes == null || EventManager.GetInstance() == null)
		{
			return;
		}
		
		for (int i=0; i<_eventTypes.Count; i++)
		{
			EventManager.GetInstance().RemoveDelegate((EVENT_TYPES)_eventTypes[i], (EventManager.EventCallback)_callbacks[i]);
		}
	}

	public bool SetValue(int key, string value)
	{
		PGS_MEMBERS member = (PGS_MEMBERS)key;
		
		switch (member)
		{
		case PGS_MEMBERS.enabled:
			{
				// Restoring false deactivates the object, which removes its callbacks through
				// OnDisable.
				gameObject.active = GameStateManager.ParseBool(value);
				return true;
			}
		}

		return false;
	}

	public string GetValue(int key)
	{
		PGS_MEMBERS member = (PGS_MEMBERS)key;

		switch (member)
		{
		case PGS_MEMBERS.enabled:
			{
				return gameObject.active.ToString();
			}
		}

		return String.Empty;
	}

	public int GetKeyCount()
	{
		return (int)PGS_MEMBERS.COUNT;
	}
	
	// should always return a unique name
	public string GetName()
	{
		return this.ToString() + base.name;
	}

	public void OnPGSKilled(string name)
	{
		
	}
	
	public void BeforeGamestateLoaded()
	{
		// Deactivates the object before loading. A saved enabled value may then switch it back on.
		if (_startInactive)
		{
			gameObject.active = false;
		}
		
		GameStateManager.GetInstance().AddPartialGameState(this);
	}
	
	public void AfterGamestateLoaded()
	{
		
	}
}
