// Stand-in for Unity's SystemLanguage (UnityEngine), written from the game's callers.
// The numbers are Unity's: the config file stores them as ints.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		Japanese = 22,
		ChineseSimplified = 40,
		ChineseTraditional = 41
	}
}
