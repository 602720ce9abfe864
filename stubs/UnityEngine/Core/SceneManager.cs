// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager and Scene, written from the game's
// callers. A load is handed to PlayerLoop, which switches scenes at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_Name;

		public string name { get { return m_Name; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			Scene s;
			s.m_Name = PlayerLoop.s_ActiveScene;
			return s;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_SceneName = sceneName;
			PlayerLoop.s_PendingLoads.Add(op);
			return op;
		}
	}
}
