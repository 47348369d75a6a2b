/*
 * Holds a boolean for scripted events, saved and restored as partial game state under one key.
 * Setting value announces nothing. NotifyChanged sends COUNTER_VALUE_CHANGED with the bool under
 * the "counter" key, the same key integer counters use.
 */
using System;
using System.Collections;
using UnityEngine;

public class EventBool : MonoBehaviour, IPartialGameState
{
	private enum PGS_MEMBERS
	{
		value = 0,
		COUNT
	}
	
	public bool _value;
	
	public bool value
	{
		get
		{
			return _value;
		}
		set
		{
			_value = value;
		}
	}
	
	public void NotifyChanged()
	{
		Hashtable table = EventManager.GetInstance().tempHashtable;
		table["counter"] = this;
		table["value"] = _value;
		Event evt = new Event(EVENT_TYPES.COUNTER_VALUE_CHANGED, this, table);
		evt.Send();
	}
	
	/// <summary>
	/// Key 0 restores the value, and any other key is rejected with false.
	/// </summary>
	public bool SetValue(int key, string value)
	{
		PGS_MEMBERS member = (PGS_MEMBERS)key;
		
		switch (member)
		{
		case PGS_MEMBERS.value:
			{
				this._value = GameStateManager.ParseBool(value);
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
		case PGS_MEMBERS.value:
			{
				return _value.ToString();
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
		// The object's ToString plus its name forms the save key.
		return this.ToString() + base.name;
	}

	public void OnPGSKilled(string name)
	{
		
	}
	
	/// <summary>
	/// Registers with the game state manager before loading, so a saved value can be applied.
	/// </summary>
	public void BeforeGamestateLoaded()
	{
		GameStateManager.GetInstance().AddPartialGameState(this);
	}
	
	public void AfterGamestateLoaded()
	{
		
	}
}
