// Stand-in for Unity's QualitySettings (UnityEngine), written from the game's callers.
// No GPU: the level is only kept.
namespace UnityEngine
{
	public static class QualitySettings
	{
		private static int s_iLevel;

		public static void SetQualityLevel(int index) { s_iLevel = index; }
	}
}
