// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJNIHelper, Unity's bridge
// to Java on Android (neither the engine nor a device is available here). A device stand-in: no
// Java runs; calls give empty answers, objects are never null and arrays are empty.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		internal static T Empty<T>()
		{
			Type t = typeof(T);
			if (t == typeof(string)) return (T)(object)"";
			if (t.IsArray) return (T)(object)Array.CreateInstance(t.GetElementType(), 0);
			if (typeof(AndroidJavaObject).IsAssignableFrom(t)) return (T)(object)new AndroidJavaObject("java.lang.Object");
			return default(T);
		}

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Empty<T>(); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Empty<T>(); }
		public T Get<T>(string fieldName) { return Empty<T>(); }
		public T GetStatic<T>(string fieldName) { return Empty<T>(); }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNIHelper
	{
		public static T ConvertFromJNIArray<T>(IntPtr array) { return AndroidJavaObject.Empty<T>(); }
	}
}
