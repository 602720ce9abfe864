// Stand-in for Unity's RenderSettings (UnityEngine), written from the game's callers.
// No GPU: the fog values are only kept.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
	}
}
