using UnityEngine;
using System.Collections;

//This is the EventCounter that is used in the EventBoard
public class EventCounter : MonoBehaviour, IPartialGameState
{
	// PGS interface //
	private enum PGS_MEMBERS
	{
		value
	,	COUNT
	}
	// Called to set the pgs member of the given key
	// Returns true if it was set
	// the key passed in should be cast to the enum of members of the game state. cast it with (int) YourState.YOUR_ENUM
	public bool SetValue(int key, string value)
	{
		PGS_MEMBERS attr = (PGS_MEMBERS)key;
		switch(attr)
		{
		case PGS_MEMBERS.value:
			{
				// Sets the field directly without NotifyChanged, so loading a save fires no
				// counter events.
				_value = GameStateManager.ParseInt(value);
				return true;
			}
		}	
		return false;
	}
	
	//Called to grab the value of the requested member
	public string GetValue(int key)
	{
		PGS_MEMBERS	attr = (PGS_MEMBERS)key;
		switch(attr)
		{
		case PGS_MEMBERS.value:
			return value.ToString();
		}
		return string.Empty;
	}

	//total number of keys being stored.  This can change with each version of the game, but only be added to, not removed from, unless you are sure that nothing else is dependent on the order.
	public int GetKeyCount()
	{
		return (int)PGS_MEMBERS.COUNT;
	}

	public string GetName()
	{
		// The type name plus the object name forms the state key, so two counters with the same
		// name collide.
		return this.ToString() + name;
	}

	
	//Tells the object to release any resources used by the game state
	public void OnPGSKilled(string name)
	{
		
	}
	
	// Called whenever we are about to load a game state
	public void BeforeGamestateLoaded()
	{
		// Registers before each load so the saved value can be restored into this counter.
		GameStateManager.GetInstance().AddPartialGameState(this);
	}
	
	public void AfterGamestateLoaded()
	{

	}
	
	
	
	//value of the counter
	public int _value;

	//function to just increment the value by modifier(could be negative)
	public void IncrementValue(int modifier)
	{
		// A zero change and setting the same value both skip the notification, so listeners only
		// see real changes.
		if(modifier == 0)
			return;

		_value += modifier;

		NotifyChanged();
	}

	//function to set the value to our newValue
	public void SetValue(int newValue)
	{
		if(newValue == _value)
			return;

		_value = newValue;
		
		NotifyChanged();
	}

	public int value {
		get {
			return _value;
		}
	}

	public void NotifyChanged()
	{
		// Borrows the shared table for the current depth. DispatchEvent clears it afterwards, so
		// listeners must copy any data they want to keep.
		Hashtable t = EventManager.GetInstance().tempHashtable;
		t["counter"] = this;
		t["value"] = _value;
		Event evt = new Event (EVENT_TYPES.COUNTER_VALUE_CHANGED, this, t);
		evt.Send();
	}		
}
