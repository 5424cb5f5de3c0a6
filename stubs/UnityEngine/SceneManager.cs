// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registers (Engine.RegisterScene).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string mName;
		public string name { get { return mName; } }
	}

	public class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { mName = World.sActiveScene }; }

		/// Takes effect at the end of the current frame.
		public static void LoadScene(string sceneName)
		{
			if (World.hasScene(sceneName)) World.sPendingScene = sceneName;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!World.hasScene(sceneName)) return null;
			var op = new AsyncOperation { mScene = sceneName };
			World.sLoads.Add(op);
			return op;
		}
	}
}
