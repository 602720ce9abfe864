// Stand-in for Unity's TextAsset, written from the game's callers: the text of a data file.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
	}
}
