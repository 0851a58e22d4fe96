// Stand-in for UnityEngine.Debug (Unity engine is not available here): prints to standard output
// (Engine.LogWriter).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Engine.Write(Text(message)); }
		public static void LogWarning(object message) { Engine.Write("Warning: " + Text(message)); }

		public static void LogError(object message) { Engine.Write("Error: " + Text(message)); }
		public static void LogException(Exception exception) { Engine.Write("Exception: " + exception); }

		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
	}
}
