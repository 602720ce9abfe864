// Stand-in for Unity's Screen and Resolution (UnityEngine), written from the game's callers.
// No real display: a fixed list of modes, and SetResolution keeps the size it is given.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		private static bool s_bFullScreen = true;

		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		// Lowest first, as Unity lists them.
		public static Resolution[] resolutions
		{
			get
			{
				return new Resolution[] {
					new Resolution { width = 1024, height = 768 },
					new Resolution { width = 1280, height = 720 },
					new Resolution { width = 1366, height = 768 },
					new Resolution { width = 1600, height = 900 },
					new Resolution { width = 1920, height = 1080 },
				};
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			s_bFullScreen = fullscreen;
		}
	}
}
