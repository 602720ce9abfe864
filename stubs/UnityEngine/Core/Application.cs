// Stand-in for Unity's Application, written from the game's callers: a data folder the host or a
// test sets, the system language (English unless set) and Quit, which only raises a flag for the host.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string s_DataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");

		public static string dataPath
		{
			get { return s_DataPath; }
			set { s_DataPath = value; PlayerPrefs.s_Values = null; }
		}

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		// Set by Quit; the host ends its run when it sees it.
		public static bool isQuitRequested { get; set; }

		public static void Quit() { isQuitRequested = true; }
	}
}
