// Stand-in for Unity's Light and LineRenderer, written from the game's callers.
// Nothing is lit or drawn: they keep the values the scripts set.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		private float m_fIntensity = 1f;
		private float m_fRange = 10f;

		public float intensity { get { return m_fIntensity; } set { m_fIntensity = value; } }
		public float range { get { return m_fRange; } set { m_fRange = value; } }
	}

	public class LineRenderer : Renderer
	{
		private Vector3[] m_Positions = new Vector3[2];
		// Instantiate copies fields one by one: a copy still sharing the original's positions
		// (another instance id here) takes its own before writing.
		private int m_iPositionsOwner;
		private float m_fWidthMultiplier = 1f;

		public int positionCount
		{
			get { return m_Positions.Length; }
			set
			{
				Vector3[] positions = new Vector3[value];
				for (int i = 0; i < value && i < m_Positions.Length; i++)
				{
					positions[i] = m_Positions[i];
				}
				m_Positions = positions;
				m_iPositionsOwner = GetInstanceID();
			}
		}

		public float widthMultiplier { get { return m_fWidthMultiplier; } set { m_fWidthMultiplier = value; } }

		public void SetPosition(int index, Vector3 position)
		{
			if (m_iPositionsOwner != GetInstanceID())
			{
				m_Positions = (Vector3[])m_Positions.Clone();
				m_iPositionsOwner = GetInstanceID();
			}
			m_Positions[index] = position;
		}
	}
}
