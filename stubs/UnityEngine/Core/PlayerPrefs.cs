// Stand-in for Unity's PlayerPrefs, written from the game's callers: ints and floats kept in
// Application.dataPath/PlayerPrefs.txt (one "key=type:value" a line), read lazily, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> s_Values;   // null: not read yet

		static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int i = line.IndexOf('=');
							if (i > 0) s_Values[line.Substring(0, i)] = line.Substring(i + 1);
						}
				}
				return s_Values;
			}
		}

		/// <summary>
		/// Private here, unlike Unity's public PlayerPrefs.Save; it rewrites the whole file from
		/// the Values dictionary, which loads the file first if nothing has read it yet.
		/// </summary>
		static void Save()
		{
			Directory.CreateDirectory(Application.dataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}

		public static int GetInt(string key)
		{
			string s;
			int i;
			if (Values.TryGetValue(key, out s) && s.StartsWith("int:") && int.TryParse(s.Substring(4), NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
			return 0;
		}

		public static float GetFloat(string key)
		{
			string s;
			float f;
			if (Values.TryGetValue(key, out s) && s.StartsWith("float:") && float.TryParse(s.Substring(6), NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
			return 0f;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = "int:" + value.ToString(CultureInfo.InvariantCulture);
			Save();
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = "float:" + value.ToString("R", CultureInfo.InvariantCulture);
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}
}
