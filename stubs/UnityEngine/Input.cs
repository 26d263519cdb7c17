// Stand-in for the Unity engine (a plain one, for this project's console host): input as the host sets it
// through EngineHost (mouse, keys, wheel; no touches); the pressed-this-frame flags last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Tab = 9, Space = 32, A = 97, G = 103 }
	public enum TouchPhase { Began = 0, Ended = 3 }

	public struct Touch
	{
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool held, frameMouseDown, frameMouseUp;
		static bool down, up;
		static readonly HashSet<string> keys = new HashSet<string>();
		static float scroll;

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key.ToString()); }
		public static bool GetKeyDown(string name) { return keys.Contains(name); }
		public static bool anyKeyDown { get { return keys.Count > 0 || down; } }
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0; }
		// The host has no touch screen.
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new System.ArgumentOutOfRangeException("index"); }

		// The rest of this frame sees no presses, releases, keys or wheel.
		public static void ResetInputAxes()
		{
			down = up = false;
			keys.Clear();
			scroll = 0;
		}

		internal static void SetMouse(Vector3 position, bool buttonHeld)
		{
			mouse = position;
			if (buttonHeld && !held) down = frameMouseDown = true;
			if (!buttonHeld && held) up = frameMouseUp = true;
			held = buttonHeld;
		}

		internal static void PressKey(string name) { keys.Add(name); }
		internal static void Scroll(float steps) { scroll = steps * 0.1f; }

		internal static void EndFrame()
		{
			ResetInputAxes();
			frameMouseDown = frameMouseUp = false;
		}

		internal static void Reset()
		{
			EndFrame();
			held = false;
			mouse = Vector3.zero;
		}
	}
}
