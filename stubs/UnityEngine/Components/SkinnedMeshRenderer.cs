// Stand-in for Unity's SkinnedMeshRenderer and Mesh, written from the game's callers.
// Blend shape weights are kept by index; nothing is skinned or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		private Dictionary<string, int> m_BlendShapes = new Dictionary<string, int>();

		// A blank mesh stands for art that had the shapes the scripts ask for: each new name gets
		// the next index.
		public int GetBlendShapeIndex(string blendShapeName)
		{
			int i;
			if (!m_BlendShapes.TryGetValue(blendShapeName, out i))
			{
				i = m_BlendShapes.Count;
				m_BlendShapes[blendShapeName] = i;
			}
			return i;
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		private Mesh m_SharedMesh;
		private Dictionary<int, float> m_Weights = new Dictionary<int, float>();
		// Instantiate copies fields one by one: a copy still sharing the original's weights (another
		// instance id here) takes its own before writing.
		private int m_iWeightsOwner;

		public Mesh sharedMesh
		{
			get
			{
				if (m_SharedMesh == null)
				{
					m_SharedMesh = new Mesh();
				}
				return m_SharedMesh;
			}
		}

		public float GetBlendShapeWeight(int index)
		{
			float w;
			m_Weights.TryGetValue(index, out w);
			return w;
		}

		// A negative index (no such shape) changes nothing.
		public void SetBlendShapeWeight(int index, float value)
		{
			if (index < 0)
			{
				return;
			}
			if (m_iWeightsOwner != GetInstanceID())
			{
				m_Weights = new Dictionary<int, float>(m_Weights);
				m_iWeightsOwner = GetInstanceID();
			}
			m_Weights[index] = value;
		}
	}
}
