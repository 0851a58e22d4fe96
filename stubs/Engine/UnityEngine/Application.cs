// Stand-in for UnityEngine.Application, Screen and SleepTimeout (Unity engine is not available here). The data
// folders are settings that the host and the tests point at their own folders.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage { English = 10, Russian = 30, Unknown = 42 }

	public static class Application
	{
		public static int targetFrameRate = 30;
		public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
		public static string streamingAssetsPath = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		internal static void Reset()
		{
			targetFrameRate = 30;
			persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
			streamingAssetsPath = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
			platform = RuntimePlatform.Android;
			systemLanguage = SystemLanguage.English;
		}

		/// <summary>
		/// Only logs and records the address; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			Engine.OpenedUrls.Add(url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.RequestQuit();
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
