// Stand-in for Unity's Input, written from the game's callers. Nothing reads a device: the host
// holds keys and sets axes through PlayerLoop (PressKey, ReleaseKey, SetAxis, SetMousePosition),
// and the edges (GetKeyDown/GetKeyUp/anyKeyDown) are worked out once per frame.
// GetButton/GetButtonDown(name) count a non-zero axis of that name as the button held.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();          // what the host holds now
		internal static HashSet<KeyCode> s_Frame = new HashSet<KeyCode>();         // held during this frame
		internal static HashSet<KeyCode> s_LastFrame = new HashSet<KeyCode>();     // held during the last frame
		internal static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		internal static HashSet<string> s_ButtonsLastFrame = new HashSet<string>();
		internal static HashSet<string> s_ButtonsFrame = new HashSet<string>();
		internal static Vector3 s_MousePosition;

		// Called by the player loop at the start of each frame.
		internal static void NextFrame()
		{
			s_LastFrame = s_Frame;
			s_Frame = new HashSet<KeyCode>(s_Held);
			s_ButtonsLastFrame = s_ButtonsFrame;
			s_ButtonsFrame = new HashSet<string>();
			foreach (KeyValuePair<string, float> kv in s_Axes)
				if (kv.Value != 0f) s_ButtonsFrame.Add(kv.Key);
		}

		internal static void Clear()
		{
			s_Held.Clear();
			s_Frame = new HashSet<KeyCode>();
			s_LastFrame = new HashSet<KeyCode>();
			s_Axes.Clear();
			s_ButtonsFrame = new HashSet<string>();
			s_ButtonsLastFrame = new HashSet<string>();
			s_MousePosition = Vector3.zero;
		}

		public static bool GetKey(KeyCode key) { return s_Frame.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return s_Frame.Contains(key) && !s_LastFrame.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return !s_Frame.Contains(key) && s_LastFrame.Contains(key); }

		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in s_Frame) if (!s_LastFrame.Contains(k)) return true;
				return false;
			}
		}

		public static float GetAxis(string axisName)
		{
			float f;
			return s_Axes.TryGetValue(axisName, out f) ? f : 0f;
		}

		public static bool GetButton(string buttonName) { return s_ButtonsFrame.Contains(buttonName); }

		public static bool GetButtonDown(string buttonName)
		{
			return s_ButtonsFrame.Contains(buttonName) && !s_ButtonsLastFrame.Contains(buttonName);
		}

		// Mouse buttons are the keys Mouse0.. (KeyCode 323..).
		public static bool GetMouseButtonUp(int button) { return GetKeyUp((KeyCode)(323 + button)); }

		public static Vector3 mousePosition { get { return s_MousePosition; } }
	}
}
