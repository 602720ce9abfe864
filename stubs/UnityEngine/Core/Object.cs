// Stand-in for Unity's UnityEngine.Object, written from the game's callers:
// name, GetInstanceID, Destroy, Instantiate, and Unity's "a destroyed object equals null".
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_iNextID;

		internal string m_Name = "";
		internal int m_iID = ++s_iNextID;
		internal bool m_bDestroyed;          // Destroy took effect: the object now equals null
		internal bool m_bDestroyPending;     // Destroy was called this frame

		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.m_Name : m_Name; }
			set { Component c = this as Component; if (c != null) c.gameObject.m_Name = value; else m_Name = value; }
		}

		public int GetInstanceID() { return m_iID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		//===== Destroy (takes effect at the end of the frame) =====
		public static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.m_bDestroyed || obj.m_bDestroyPending) return;
			obj.m_bDestroyPending = true;
			PlayerLoop.s_PendingDestroy.Add(obj);
		}

		//===== Instantiate =====
		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Clone(original, parent, false, default(Vector3), default(Quaternion));
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, false, default(Vector3), default(Quaternion));
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Clone(original, parent, false, default(Vector3), default(Quaternion));
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Cloner.Clone(original, parent, true, position, rotation);
		}

		//===== Unity's null: a destroyed object compares equal to null =====
		static bool IsNull(Object o) { return (object)o == null || o.m_bDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && (object)o == null) return false;
			return this == o;
		}

		public override int GetHashCode() { return m_iID; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		//===== for the components helper (Physics) =====
		// Live components (in the running scene, not destroyed) whose GameObject is activeInHierarchy.
		internal static IEnumerable<T> FindLive<T>() where T : Component
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (go.m_bDestroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					T t = c as T;
					if ((object)t != null && !t.m_bDestroyed) yield return t;
				}
			}
		}

		// MemberwiseClone for the cloner (it is protected on System.Object).
		internal Object ShallowCopy()
		{
			Object o = (Object)MemberwiseClone();
			o.m_iID = ++s_iNextID;
			o.m_bDestroyed = false;
			o.m_bDestroyPending = false;
			return o;
		}
	}
}
