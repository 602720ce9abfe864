// Stand-in for Unity's Time, written from the game's callers: the player loop's fixed frame step.
namespace UnityEngine
{
	public static class Time
	{
		internal const float c_fFrameStep = 1f / 60f;

		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }
	}
}
