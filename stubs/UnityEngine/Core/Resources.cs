// Stand-in for Unity's Resources, written from the game's callers. Load(path) gives a TextAsset of
// <AppContext.BaseDirectory>/Resources/<path>.txt when that file exists (the build copies the game's
// src/Resources/ there), else a blank placeholder prefab named after the last part of the path:
// an asset outside the scene, tagged as PlayerLoop.SetPlaceholderTag says for that path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// One object per path, as Unity gives the same asset each time.
		internal static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object o;
			if (s_Loaded.TryGetValue(path, out o) && o) return o;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (File.Exists(file))
			{
				TextAsset ta = new TextAsset();
				ta.text = File.ReadAllText(file);
				ta.m_Name = Path.GetFileName(path);
				o = ta;
			}
			else
			{
				GameObject go = Placeholders.NewAsset(path.Substring(path.LastIndexOf('/') + 1));
				Placeholders.ApplyTag(go, path);
				o = go;
			}
			s_Loaded[path] = o;
			return o;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}
}
