// Stand-in for Unity's Ray (UnityEngine), written from the game's callers.
namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_v3Origin;
		private Vector3 m_v3Direction;

		// The direction is kept normalized.
		public Ray(Vector3 origin, Vector3 direction)
		{
			m_v3Origin = origin;
			m_v3Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_v3Origin; } }
		public Vector3 direction { get { return m_v3Direction; } }

		public Vector3 GetPoint(float distance) { return m_v3Origin + m_v3Direction * distance; }
	}
}
