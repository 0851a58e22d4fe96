// Stand-in for UnityEngine.Input (Unity engine is not available here): a key pressed through Engine.PressKey
// is down, held and released during the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static HashSet<KeyCode> s_Pending = new HashSet<KeyCode>(), s_Frame = new HashSet<KeyCode>();

		internal static void Press(KeyCode key) { s_Pending.Add(key); }
		internal static void NextFrame() { s_Frame = s_Pending; s_Pending = new HashSet<KeyCode>(); }
		internal static void Reset() { s_Pending.Clear(); s_Frame.Clear(); }

		public static bool GetKeyUp(KeyCode key) { return s_Frame.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Frame.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_Frame.Contains(key); }
	}
}
