// Stand-in for the RootMotion Final IK plug-in's LookAtIK, AimIK and CCDIK components and their
// solvers, written from the game's callers (IKController.cs, NPC.cs, AI_NPC.cs).
// No IK is solved: each solver keeps the weights and target the scripts set.
using UnityEngine;

namespace RootMotion.FinalIK
{
	// A solver's state: how much IK is blended in, and what it works towards.
	public class IKSolver
	{
		private float m_fIKPositionWeight = 1f;
		private Transform m_Target;

		public Transform target
		{
			get { return m_Target; }
			set { m_Target = value; }
		}

		public float IKPositionWeight
		{
			get { return m_fIKPositionWeight; }
		}

		public void SetIKPositionWeight(float weight)
		{
			m_fIKPositionWeight = Mathf.Clamp01(weight);
		}

		// Look-at solvers name their master weight this way.
		public void SetLookAtWeight(float weight)
		{
			SetIKPositionWeight(weight);
		}
	}

	// The IK components: each owns one solver.
	public class IKComponent : MonoBehaviour
	{
		private IKSolver m_Solver = new IKSolver();

		public IKSolver solver
		{
			get { return m_Solver; }
		}
	}

	public class LookAtIK : IKComponent
	{
	}

	public class AimIK : IKComponent
	{
	}

	public class CCDIK : IKComponent
	{
	}
}
