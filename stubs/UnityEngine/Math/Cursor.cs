// Stand-in for Unity's Cursor and CursorLockMode (UnityEngine), written from the game's callers.
// No real pointer: the state is only kept.
namespace UnityEngine
{
	public enum CursorLockMode
	{
		Confined = 2
	}

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}
}
