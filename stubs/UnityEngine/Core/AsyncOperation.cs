// Stand-in for Unity's AsyncOperation, written from the game's callers (a scene load).
// progress reaches 0.9 at the end of the frame that asked for the load; from then on the load
// happens at the end of the first frame where allowSceneActivation is true, and progress becomes 1.
namespace UnityEngine
{
	public class AsyncOperation
	{
		internal string m_SceneName;

		public float progress { get; internal set; }

		public bool allowSceneActivation { get; set; } = true;
	}
}
