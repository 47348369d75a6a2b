using System.Diagnostics;

/// <summary>
/// Light timing of named functions: Start and End bracket one call, and each End is reported to the
/// log while Constants.ENABLE_CONSOLE_PROFILER is on.
/// </summary>
public class Profiler
{
	public class ProfiledFunction
	{
		private string _name;
		private long _startTicks = -1;
		private int _calls;
		private double _totalMs;

		public ProfiledFunction(string name)
		{
			_name = name;
		}

		public void Start()
		{
			_startTicks = Stopwatch.GetTimestamp();
		}

		/// <summary>
		/// An End with no Start before it counts as a call taking no time.
		/// </summary>
		public void End()
		{
			double ms = 0.0;
			if (_startTicks >= 0)
			{
				ms = (Stopwatch.GetTimestamp() - _startTicks) * 1000.0 / Stopwatch.Frequency;
				_startTicks = -1;
			}
			_calls++;
			_totalMs += ms;
			if (Constants.ENABLE_CONSOLE_PROFILER)
			{
				UnityEngine.Debug.Log(string.Format("{0}: {1:0.000} ms (calls {2}, total {3:0.000} ms)", _name, ms, _calls, _totalMs));
			}
		}
	}
}
