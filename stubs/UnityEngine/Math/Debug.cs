// Stand-in for Unity's Debug (UnityEngine), written from the game's callers.
// Each message is one line on the console; nothing is drawn.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(Text(message)); }
		public static void LogError(object message) { System.Console.WriteLine("Error: " + Text(message)); }

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		private static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
