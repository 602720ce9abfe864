// Stand-in for Unity's Renderer, MeshRenderer and MeshFilter, written from the game's callers.
// There is no GPU: a renderer keeps its enabled flag and its materials, nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_bEnabled = true;
		private Material[] m_Materials;
		// Instance id of the renderer that made m_Materials its own. A copy made by Instantiate still
		// holds the original's id here, so its first .material access gives it its own instances, as
		// in Unity.
		private int m_iMaterialsOwner;

		public bool enabled
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; }
		}

		// The first material of this renderer, its own instance.
		public Material material
		{
			get { return OwnMaterials()[0]; }
		}

		// A blank renderer (no art) has two material slots, the most any script indexes.
		public Material[] materials
		{
			get { return (Material[])OwnMaterials().Clone(); }
		}

		private Material[] OwnMaterials()
		{
			if (m_Materials == null)
			{
				m_Materials = new Material[] { new Material(), new Material() };
				m_iMaterialsOwner = GetInstanceID();
			}
			else if (m_iMaterialsOwner != GetInstanceID())
			{
				Material[] own = new Material[m_Materials.Length];
				for (int i = 0; i < own.Length; i++)
				{
					own[i] = m_Materials[i] == null ? null : new Material(m_Materials[i]);
				}
				m_Materials = own;
				m_iMaterialsOwner = GetInstanceID();
			}
			return m_Materials;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
	}
}
