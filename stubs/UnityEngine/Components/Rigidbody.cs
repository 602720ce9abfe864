// Stand-in for Unity's Rigidbody, written from the game's callers.
// There is no physics engine: it keeps the values the scripts set.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		private float m_fAngularDrag = 0.05f;
		private float m_fDrag;
		private bool m_bFreezeRotation;
		private float m_fMass = 1f;
		private bool m_bUseGravity = true;

		public float angularDrag { get { return m_fAngularDrag; } set { m_fAngularDrag = value; } }
		public float drag { get { return m_fDrag; } set { m_fDrag = value; } }
		public bool freezeRotation { get { return m_bFreezeRotation; } set { m_bFreezeRotation = value; } }
		public float mass { get { return m_fMass; } set { m_fMass = value; } }
		public bool useGravity { get { return m_bUseGravity; } set { m_bUseGravity = value; } }
	}
}
