// Stand-in for the Unity engine (UnityEngine.Input, Touch, TouchPhase, KeyCode): keyboard, mouse and touch
// state, set by the host. A key or button pressed or released since the last frame reads as Down/Up for
// one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F2 = 283, F3, F4, F5, F6, F7, F8, F9, F10, F11,
	}

	/// <summary>
	/// Only Began and Ended exist here; Unity's TouchPhase also has Moved, Stationary and Canceled.
	/// </summary>
	public enum TouchPhase
	{
		Began = 0,
		Ended = 3,
	}

	/// <summary>
	/// Carries only phase and position; Unity's Touch also has fingerId, deltaPosition, tapCount
	/// and more.
	/// </summary>
	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
		static readonly bool[] s_Buttons = new bool[3];
		static readonly bool[] s_ButtonsDown = new bool[3];
		static readonly bool[] s_ButtonsUp = new bool[3];
		static readonly List<Touch> s_Touches = new List<Touch>();

		#region Host side
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && s_Keys.Add(key))
				s_KeysDown.Add(key);
			else if (!pressed && s_Keys.Remove(key))
				s_KeysUp.Add(key);
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && !s_Buttons[button])
				s_ButtonsDown[button] = true;
			else if (!pressed && s_Buttons[button])
				s_ButtonsUp[button] = true;
			s_Buttons[button] = pressed;
		}

		/// <summary>
		/// Has a public setter here; Unity's Input.mousePosition is read-only.
		/// </summary>
		public static Vector3 mousePosition { get; set; }

		// The touches of the next frame (cleared after it).
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches.Clear();
			s_Touches.AddRange(touches);
		}
		#endregion

		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
		public static bool GetMouseButton(int button) { return s_Buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return s_ButtonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return s_ButtonsUp[button]; }

		public static int touchCount
		{
			get { return s_Touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		internal static void EndFrame()
		{
			s_KeysDown.Clear();
			s_KeysUp.Clear();
			for (int i = 0; i < s_Buttons.Length; i++)
				s_ButtonsDown[i] = s_ButtonsUp[i] = false;
			s_Touches.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			s_Keys.Clear();
			for (int i = 0; i < s_Buttons.Length; i++)
				s_Buttons[i] = false;
			mousePosition = Vector3.zero;
		}
	}
}
