// Stand-in for Unity's Sprite and AudioClip assets, written from the game's callers.
// They carry only their name (and a clip its length): there is no texture or sound data.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
		// Seconds; a blank clip lasts 0 s unless a test gives it a length.
		public float length { get; set; }
	}
}
