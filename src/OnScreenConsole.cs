/*
 * Keeps a rolling queue of colored log messages and draws them over the screen in a scroll view;
 * everything is gated by Constants.ENABLE_CONSOLE_PROFILER, and toggling visibility with the right
 * mouse button works only in the macOS editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnScreenConsole : MonoBehaviour
{
	
	private class Message
	{
		public string text;
		public Color color;	
	}
	
	private int _currentColorIndex = 0;
	private bool _visible = false;
	
	Color[] _msgColors = { new Color(1.0f, 1.0f, 1.0f), new Color(1.0f, 0.8f, 0.8f), new Color(0.8f, 1.0f, 0.8f), new Color(0.8f, 0.8f, 1.0f)}; 
	
	Queue _messages = new Queue();
	
	Vector2 _scrollPos = new Vector2();
	
	public void SetVisible(bool visible) {
		_visible = visible;
		// Showing the console clears GameManager.isGameRunning, which halts PausableBehaviour
		// updates.
		GameManager.isGameRunning = !visible;
	}

	public void Log(string str) {
		if (!Constants.ENABLE_CONSOLE_PROFILER) return;
		// A large y offset scrolls to the newest message at the next draw.
		_scrollPos = new Vector2(0, 100000);
		Message m = new Message();
		m.text = str;
		m.color = _msgColors[_currentColorIndex];
		// After enqueueing, older messages are dropped until fewer than 50 remain, so at most 49
		// are kept.
		_messages.Enqueue( m );
		++_currentColorIndex;
		if (_currentColorIndex > _msgColors.Length-1) _currentColorIndex  = 0;
		while (_messages.Count >= 50) _messages.Dequeue();
	}
	
	void Update() {
		if (!Constants.ENABLE_CONSOLE_PROFILER || Application.platform != RuntimePlatform.OSXEditor) return;
		if (Input.GetMouseButtonDown(1)) {
			SetVisible(!_visible);
		}
	}
	
	void OnGUI() {
		if (!_visible) return;
		Color c = GUI.color;
		Color origBgColor = GUI.backgroundColor;
		GUI.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		GUI.Box( new Rect(0, 0, Screen.width-20, Screen.height-20), "");
		_scrollPos = GUILayout.BeginScrollView(_scrollPos, GUILayout.Width(Screen.width-20), GUILayout.Height(Screen.height-20));
		foreach( Message m in _messages ) {
			GUI.color = m.color;
			// Labels are four screens wide so long lines scroll rather than wrap.
			GUILayout.Label(m.text, GUILayout.Width(Screen.width*4));
		}
		GUILayout.EndScrollView();
		GUI.color = c;
		GUI.backgroundColor = origBgColor;
	}
	
	void OnEnable() {
		if (!Constants.ENABLE_CONSOLE_PROFILER) this.enabled = false;
	}
}
