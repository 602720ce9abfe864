// Stand-in for Unity's Rect (UnityEngine), written from the game's callers.
namespace UnityEngine
{
	public struct Rect
	{
		private float m_fX;
		private float m_fY;
		private float m_fWidth;
		private float m_fHeight;

		public Rect(Vector2 position, Vector2 size)
		{
			m_fX = position.x;
			m_fY = position.y;
			m_fWidth = size.x;
			m_fHeight = size.y;
		}

		/// <summary>
		/// Getters only, unlike Unity's, which can also be set.
		/// </summary>
		public float xMin { get { return m_fX; } }
		public float yMin { get { return m_fY; } }
		public float xMax { get { return m_fX + m_fWidth; } }
		public float yMax { get { return m_fY + m_fHeight; } }
	}
}
