using System.Collections.Generic;

/// <summary>
/// States keyed by int, each with optional Enter/Update/Exit callbacks. SetState leaves the current
/// state (its Exit) and enters the new one (its Enter) at once, even when the state is the same;
/// CycleStateMachine runs the current state's Update. States never added have no callbacks.
/// </summary>
public class SimpleStateMachine
{
	public delegate void StateMachineCallback();

	private class KnownState
	{
		public StateMachineCallback enter;
		public StateMachineCallback update;
		public StateMachineCallback exit;
	}

	private Dictionary<int, KnownState> _states = new Dictionary<int, KnownState>();
	private int _currentState;
	private int _previousState;
	// True while the current state is entered and its Exit still owed; false mid-change.
	private bool _inState = true;
	private int _changeCount;

	/// <summary>
	/// The machine starts in initialState without running its Enter.
	/// </summary>
	public SimpleStateMachine(int initialState)
	{
		_currentState = initialState;
		_previousState = initialState;
	}

	public int CurrentState
	{
		get { return _currentState; }
	}

	/// <summary>
	/// The state that was current before the last SetState.
	/// </summary>
	public int PreviousState
	{
		get { return _previousState; }
	}

	public void AddKnownState(int state, StateMachineCallback enter, StateMachineCallback update, StateMachineCallback exit)
	{
		KnownState known = new KnownState();
		known.enter = enter;
		known.update = update;
		known.exit = exit;
		_states[state] = known;
	}

	/// <summary>
	/// If an Exit or Enter callback sets another state, that later change wins and this one stops.
	/// </summary>
	public void SetState(int state)
	{
		int leaving = _currentState;
		_previousState = leaving;
		_currentState = state;
		int change = ++_changeCount;

		if (_inState)
		{
			_inState = false;
			KnownState old;
			if (_states.TryGetValue(leaving, out old) && old.exit != null)
				old.exit();
			if (change != _changeCount)
				return;
		}

		_inState = true;
		KnownState next;
		if (_states.TryGetValue(state, out next) && next.enter != null)
			next.enter();
	}

	public void CycleStateMachine()
	{
		KnownState known;
		if (_states.TryGetValue(_currentState, out known) && known.update != null)
			known.update();
	}
}
