// Plain stand-in for the Unity engine: animation, audio, attributes and ScriptableObject (state only, no playback).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationClip : Object
	{
		public float length;
		public float frameRate = 30f;
		public WrapMode wrapMode;
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	// An animation's play state; its time runs with Time.time while enabled (playing).
	public class AnimationState
	{
		internal Animation _owner;
		internal double _start;
		internal float _speed = 1f, _pausedTime;
		bool _enabled;
		public AnimationClip clip;
		public string name;
		public float weight = 1f;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float length { get { return clip == null ? 0f : clip.length; } }
		public bool enabled
		{
			get { return _enabled; }
			set { if (value == _enabled) return; if (value) _start = EngineHost._time - _pausedTime / Math.Max(1e-6f, Math.Abs(_speed)); else _pausedTime = time; _enabled = value; }
		}
		public float speed { get { return _speed; } set { float t = time; _speed = value; time = t; } }
		public float time
		{
			get { return _enabled ? (float)((EngineHost._time - _start) * _speed) : _pausedTime; }
			set { _pausedTime = value; _start = EngineHost._time - (_speed != 0 ? value / _speed : 0); }
		}
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
		internal WrapMode EffectiveWrap { get { return wrapMode != WrapMode.Default ? wrapMode : _owner != null && _owner.wrapMode != WrapMode.Default ? _owner.wrapMode : clip != null ? clip.wrapMode : WrapMode.Default; } }
		// Once/Clamp/Default stop at the end of the clip; Loop, PingPong and ClampForever keep playing.
		internal bool Playing
		{
			get
			{
				if (!_enabled) return false;
				WrapMode w = EffectiveWrap;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				return Math.Abs(time) < length;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> _states = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public bool animatePhysics;
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { return _states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return _states.ToArray().GetEnumerator(); }
		public int GetClipCount() { return _states.Count; }
		public bool isPlaying { get { return _states.Exists(s => s.Playing); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.Playing; }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			_states.Add(new AnimationState { _owner = this, clip = clip, name = newName });
			if (this.clip == null) this.clip = clip;
		}
		/// <summary>
		/// firstFrame and lastFrame are ignored, so the whole clip is added under the new name;
		/// Unity builds the state from just that frame range.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
		public void RemoveClip(string clipName) { _states.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { _states.RemoveAll(s => s.clip == clip); }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }

		public bool Play() { return clip != null && Play(StateOf(clip).name, PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return clip != null && Play(StateOf(clip).name, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in _states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0; }
			if (!s.Playing) { s.enabled = false; s.time = 0; }
			s.enabled = true;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// fadeLength is ignored and the animation starts at once with no fade; Unity fades it in
		/// over fadeLength seconds while fading the others out.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
		public void Blend(string animation, float targetWeight, float fadeLength) { AnimationState s = this[animation]; if (s != null) { s.weight = targetWeight; s.enabled = true; } }
		/// <summary>
		/// The animation is played at once rather than queued, and the named state itself is
		/// returned; Unity waits for the others to finish and returns a new copy of the state.
		/// </summary>
		public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
		public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return this[animation]; }
		public void Stop() { foreach (AnimationState s in _states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
		public void Rewind() { foreach (AnimationState s in _states) s.time = 0; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0; }
		/// <summary>
		/// Does nothing here; Unity samples the current states and applies them to the animated
		/// objects.
		/// </summary>
		public void Sample() { }
		AnimationState StateOf(AnimationClip c)
		{
			AnimationState s = _states.Find(x => x.clip == c);
			if (s == null) { AddClip(c, c.name); s = this[c.name]; }
			return s;
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public int samples, channels = 1, frequency = 44100;
		public bool isReadyToPlay { get { return true; } }
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	// Playing lasts the clip's length / pitch in game time (Loop: until stopped); PlayOneShot counts too.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f, panLevel = 1f, pan, dopplerLevel = 1f, spread;
		public bool loop, mute, playOnAwake = true, ignoreListenerVolume, bypassEffects;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		double _playStart = -1, _oneShotEnd = -1;
		float _pausedAt = -1;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public bool isPlaying
		{
			get
			{
				if (_oneShotEnd > EngineHost._time) return true;
				if (_playStart < 0 || _pausedAt >= 0 || clip == null) return false;
				return loop || EngineHost._time - _playStart < clip.length / Math.Max(0.01f, Math.Abs(pitch));
			}
		}
		public float time
		{
			get { return _playStart < 0 ? 0f : _pausedAt >= 0 ? _pausedAt : (float)(EngineHost._time - _playStart) * pitch; }
			set { _playStart = EngineHost._time - value / Math.Max(0.01f, pitch); }
		}
		public void Play() { _playStart = EngineHost._time; _pausedAt = -1; }
		public void Play(ulong delay) { _playStart = EngineHost._time + delay / 44100.0; _pausedAt = -1; }
		public void Stop() { _playStart = -1; _pausedAt = -1; _oneShotEnd = -1; }
		public void Pause() { if (_playStart >= 0) _pausedAt = time; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			oneShots.Add(clip);
			_oneShotEnd = Math.Max(_oneShotEnd, EngineHost._time + clip.length / Math.Max(0.01f, Math.Abs(pitch)));
		}
		/// <summary>
		/// Nothing is played here; Unity creates a temporary object with an audio source at
		/// position, plays the clip and destroys the object afterwards.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
