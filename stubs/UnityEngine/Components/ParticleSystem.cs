// Stand-in for Unity's ParticleSystem and ParticleSystemRenderer, written from the game's callers.
// No particles are simulated: a system keeps its play flag and its main module's simulation speed.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// Systems play on awake, as Unity's default has it.
		private bool m_bStopped;
		private float m_fSimulationSpeed = 1f;

		// The main module: a view that reads and writes its system.
		public struct MainModule
		{
			private ParticleSystem m_System;

			internal MainModule(ParticleSystem system)
			{
				m_System = system;
			}

			public float simulationSpeed
			{
				get { return m_System.m_fSimulationSpeed; }
				set { m_System.m_fSimulationSpeed = value; }
			}
		}

		public MainModule main
		{
			get { return new MainModule(this); }
		}

		public bool isStopped
		{
			get { return m_bStopped; }
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.m_bStopped = false;
			}
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.m_bStopped = true;
			}
		}

		private ParticleSystem[] Systems(bool withChildren)
		{
			if (withChildren)
			{
				return GetComponentsInChildren<ParticleSystem>();
			}
			return new ParticleSystem[] { this };
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
	}
}
