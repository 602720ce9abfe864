// Stand-in for Unity's Component, Behaviour and MonoBehaviour, written from the game's callers.
// The lifecycle messages (Awake, Start, Update ...) are sent by PlayerLoop.

namespace UnityEngine
{
	/// <summary>
	/// Components forward lookups to their GameObject; changing enabled notifies PlayerLoop.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }

		public Transform transform { get { return m_GameObject.m_Transform; } }

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }

		public T[] GetComponents<T>() where T : Component { return m_GameObject.GetComponents<T>(); }

		/// <summary>
		/// Includes inactive children, unlike Unity's overload without includeInactive.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value) return;
				MonoBehaviour mb = this as MonoBehaviour;
				bool bWasActive = mb != null && PlayerLoop.IsActive(mb);
				m_bEnabled = value;
				if (mb != null) PlayerLoop.EnabledChanged(mb, bWasActive);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bStarted;
	}
}
