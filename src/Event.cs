/*
 * Carries an event type, its sender and a key/value table, and hands itself to EventManager for
 * dispatch when sent.
 */
using System.Collections;

public class Event
{
	private object _sender;
	private Hashtable _data;
	private EVENT_TYPES _eventType;
	
	public Event()
	{
		
	}

	public Event(EVENT_TYPES type, object from, Hashtable info)
	{
		eventType = type;
		sender = from;
		// The table reference is stored as given. Senders in these files pass EventManager's
		// shared tempHashtable.
		data = info;
	}
	
	public EVENT_TYPES eventType
	{
		set
		{
			_eventType = value;
		}
		
		get
		{
			return _eventType;
		}
	}
	
	public object sender
	{
		set
		{
			_sender = value;
		}
		
		get
		{
			return _sender;
		}
	}
	
	public Hashtable data
	{
		set
		{
			_data = value;
		}
		
		get
		{
			return _data;
		}
	}
	
	public void Send()
	{
		EventManager.GetInstance().DispatchEvent(this);
	}

	/// <summary>
	/// Formats as the type followed by key=value pairs, each ending in "; ", for console and log
	/// output.
	/// </summary>
	public override string ToString()
	{
		string output = _eventType + "; ";
		
		if (_data != null)
		{
			foreach (DictionaryEntry entry in _data)
			{
				output += entry.Key + "=" + entry.Value + "; ";
			}
		}
		
		return output;
	}
}
