// Stand-in for Unity's GL (UnityEngine), written from the game's callers.
// No GPU: drawing does nothing.
namespace UnityEngine
{
	public static class GL
	{
		public const int LINES = 1;
		public const int QUADS = 7;

		public static void Begin(int mode) { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
		public static void End() { }
	}
}
