// Stand-in for UnityEngine.SceneManagement (Unity engine is not available here): scenes are builders that the
// host registers with Engine.RegisterScene; a load takes effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
		public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName, buildIndex = Engine.sceneIndex }; }
	}
}
