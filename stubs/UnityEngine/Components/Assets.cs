// Stand-in for Unity's Sprite and AudioClip assets, written from the game's callers.
// They carry only their name: there is no texture or sound data.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}
}
