// Plain stand-in for the Unity engine: Input (fed by EngineHost), Touch, KeyCode, iPhoneKeyboard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Mimics Unity input from state pushed in by EngineHost: internal setters record mouse buttons
	/// and keys, EndFrame clears the per-frame down and up edges, and BeginFrame, when
	/// touch-to-mouse simulation is on, copies the first touch into the mouse position and button
	/// 0.
	/// </summary>
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	// Mouse/key "Down"/"Up" are true during the frame after EngineHost.SetMouseButton/SetKey changed the state
	// (a press and release given before one frame show both edges in that frame). Touches are EngineHost.touches.
	public static class Input
	{
		static readonly bool[] _buttons = new bool[7], _down = new bool[7], _up = new bool[7];
		static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _keysDown = new HashSet<KeyCode>(), _keysUp = new HashSet<KeyCode>();
		internal static string _inputString = "";
		public static bool multiTouchEnabled = true;

		public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
		public static bool GetMouseButton(int button) { return _buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return _down[button]; }
		public static bool GetMouseButtonUp(int button) { return _up[button]; }
		public static bool GetKey(KeyCode key) { return _keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _keysUp.Contains(key); }
		public static bool anyKey { get { return _keys.Count > 0 || Array.IndexOf(_buttons, true) >= 0; } }
		public static bool anyKeyDown { get { return _keysDown.Count > 0 || Array.IndexOf(_down, true) >= 0; } }
		public static string inputString { get { return _inputString; } }
		public static int touchCount { get { return EngineHost.touches.Count; } }
		public static Touch[] touches { get { return EngineHost.touches.ToArray(); } }
		public static Touch GetTouch(int index) { return EngineHost.touches[index]; }
		/// <summary>
		/// A writable field fixed at (0, 0, -1) here, whereas Unity's read-only property reports
		/// the device accelerometer.
		/// </summary>
		public static Vector3 acceleration = new Vector3(0, 0, -1);

		internal static void SetButton(int i, bool d)
		{
			if (d && !_buttons[i]) _down[i] = true;
			if (!d && _buttons[i]) _up[i] = true;
			_buttons[i] = d;
			KeyCode k = KeyCode.Mouse0 + i;
			if (d) _keys.Add(k); else _keys.Remove(k);
		}
		internal static void SetKey(KeyCode k, bool d)
		{
			if (d && _keys.Add(k)) _keysDown.Add(k);
			if (!d && _keys.Remove(k)) _keysUp.Add(k);
		}
		internal static void BeginFrame()
		{
			if (!EngineHost.simulateMouseWithTouches || EngineHost.touches.Count == 0) return;
			Touch t = EngineHost.touches[0];
			EngineHost.mousePosition = t.position;
			if (t.phase == TouchPhase.Began) SetButton(0, true);
			else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) SetButton(0, false);
		}
		internal static void EndFrame()
		{
			Array.Clear(_down, 0, _down.Length); Array.Clear(_up, 0, _up.Length);
			_keysDown.Clear(); _keysUp.Clear(); _inputString = "";
		}
		internal static bool AnyEdge(bool[] a) { return Array.IndexOf(a, true) >= 0; }
		internal static int DownButton() { return Array.IndexOf(_down, true); }
		internal static int UpButton() { return Array.IndexOf(_up, true); }
		internal static IEnumerable<KeyCode> KeysDown() { return _keysDown; }
		internal static void ResetAll()
		{
			Array.Clear(_buttons, 0, _buttons.Length); _keys.Clear(); EndFrame();
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public enum iPhoneKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

	// On-screen keyboard: EngineHost.TypeText goes into the open keyboard; "\n" closes it (done), "\b" deletes.
	public class iPhoneKeyboard
	{
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
		public static bool hideInput;
		internal static iPhoneKeyboard _open;
		public string text;
		public bool active;
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }
		public static bool visible { get { return _open != null && _open.active; } }
		/// <summary>
		/// A fixed lower half of the screen here, whereas Unity reports the area the device
		/// keyboard covers.
		/// </summary>
		public static Rect area { get { return visible ? new Rect(0, Screen.height / 2, Screen.width, Screen.height / 2) : new Rect(0, 0, 0, 0); } }

		public static iPhoneKeyboard Open(string text) { return Open(text, iPhoneKeyboardType.Default, true, false, false, false, ""); }
		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type) { return Open(text, type, true, false, false, false, ""); }
		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type, bool autocorrection) { return Open(text, type, autocorrection, false, false, false, ""); }
		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type, bool autocorrection, bool multiline) { return Open(text, type, autocorrection, multiline, false, false, ""); }
		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type, bool autocorrection, bool multiline, bool secure) { return Open(text, type, autocorrection, multiline, secure, false, ""); }
		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert) { return Open(text, type, autocorrection, multiline, secure, alert, ""); }
		/// <summary>
		/// Every argument after text is ignored here, so a newline closes even a multiline
		/// keyboard; Unity passes these options to the device keyboard.
		/// </summary>
		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			if (_open != null) _open.active = false;
			_open = new iPhoneKeyboard { text = text ?? "", active = true };
			return _open;
		}
		internal static void Type(string s)
		{
			iPhoneKeyboard k = _open;
			if (k == null || !k.active) return;
			foreach (char c in s)
			{
				if (c == '\n' || c == '\r') { k.done = true; k.active = false; return; }
				if (c == '\b') { if (k.text.Length > 0) k.text = k.text.Substring(0, k.text.Length - 1); }
				else k.text += c;
			}
		}
		internal static void ResetState() { _open = null; }
	}
}
