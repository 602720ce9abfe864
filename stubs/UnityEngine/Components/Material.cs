// Stand-in for Unity's Material, written from the game's callers.
// Shader properties are kept by name; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private Dictionary<string, Vector2> m_TextureOffsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> m_TextureScales = new Dictionary<string, Vector2>();

		public Material()
		{
		}

		// A copy with the same property values, as renderer.material makes.
		public Material(Material source)
		{
			name = source.name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_TextureOffsets = new Dictionary<string, Vector2>(source.m_TextureOffsets);
			m_TextureScales = new Dictionary<string, Vector2>(source.m_TextureScales);
		}

		public void SetColor(string name, Color value)
		{
			m_Colors[name] = value;
		}

		// An unset colour reads as white.
		public Color GetColor(string name)
		{
			Color c;
			if (m_Colors.TryGetValue(name, out c))
			{
				return c;
			}
			return Color.white;
		}

		public void SetFloat(string name, float value)
		{
			m_Floats[name] = value;
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			m_TextureOffsets[name] = value;
		}

		public void SetTextureScale(string name, Vector2 value)
		{
			m_TextureScales[name] = value;
		}

		// Activates a pass for the GL calls that follow; there is nothing to draw with.
		public bool SetPass(int pass)
		{
			return true;
		}
	}
}
