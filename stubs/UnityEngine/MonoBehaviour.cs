// Plain stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public static void print(object message) { Debug.Log(message); }

		// Runs the routine at once up to its first yield (as Unity), then on following frames, after Update.
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)EngineHost.Invoke(this, m, value);
			return e == null ? null : StartCoroutine(e, methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new ArgumentNullException("routine");
			if (_go == null || !_go._active)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine, methodName);
			EngineHost._coroutines.Add(co);
			co.Step();
			return co;
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineHost._coroutines) if (c._owner == this && c._methodName == methodName) c._done = true;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineHost._coroutines) if (c._owner == this) c._done = true;
		}

		// Invoke: calls the method (any visibility, no arguments) after `time` seconds of game time.
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost._invokes.Add(new EngineHost.InvokeTimer { owner = this, method = methodName, due = EngineHost._time + Math.Max(0f, time), repeat = repeatRate });
		}
		public void CancelInvoke() { EngineHost._invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { EngineHost._invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking() { return EngineHost._invokes.Exists(i => i.owner == this); }
		public bool IsInvoking(string methodName) { return EngineHost._invokes.Exists(i => i.owner == this && i.method == methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly string _methodName;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal bool _done;
		object _wait;
		int _resumeFrame;
		double _resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			_owner = owner; _methodName = methodName; _stack.Push(routine);
		}

		internal bool Ready
		{
			get
			{
				if (Time.frameCount < _resumeFrame) return false;
				if (_wait is WaitForSeconds) return EngineHost._time >= _resumeTime;
				if (_wait is WWW) return ((WWW)_wait).isDone;
				if (_wait is Coroutine) return ((Coroutine)_wait)._done;
				return true;
			}
		}

		internal void Step()
		{
			while (!_done)
			{
				IEnumerator top = _stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { EngineHost.Report(e); _done = true; return; }
				if (!more)
				{
					_stack.Pop();
					if (_stack.Count == 0) { _done = true; return; }
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator) { _stack.Push((IEnumerator)cur); continue; }
				_wait = cur;
				// Every yielded value resumes no earlier than the next frame. So WaitForEndOfFrame
				// resumes a frame later, not at the end of the current frame as in Unity, and
				// WaitForFixedUpdate waits for the next frame rather than the next physics step.
				_resumeFrame = Time.frameCount + 1;
				if (cur is WaitForSeconds) _resumeTime = EngineHost._time + ((WaitForSeconds)cur)._seconds;
				return;
			}
		}
	}
}
