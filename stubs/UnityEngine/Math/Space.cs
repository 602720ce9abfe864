// Stand-in for Unity's Space (UnityEngine), written from the game's callers.
namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}
}
