// Stand-in for Unity's Transform, written from the game's callers: a real hierarchy
// (world = parent world * local, with rotation and scale), children, Find/FindChild/GetChild.
// Under a placeholder object, Find/FindChild/GetChild answer with blank placeholder children,
// except where the host stated the layout (Placeholders.cs).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		//===== local =====
		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		//===== world =====
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// Local point -> world point.
		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
			return m_Parent == null ? v : m_Parent.TransformPoint(v);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 v = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
			v = Quaternion.Inverse(m_LocalRotation) * (v - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		//===== moving =====
		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
		}

		// Euler angles in degrees, about the object's own axes.
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		// About an axis of the object's own space.
		public void Rotate(Vector3 axis, float angle)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.World ? translation : rotation * translation);
		}

		//===== hierarchy =====
		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}

		internal Transform root
		{
			get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; }
		}

		// Keeps the world position, rotation and scale, as Unity's default does.
		public void SetParent(Transform newParent)
		{
			if (newParent == m_Parent) return;
			List<MonoBehaviour> before = PlayerLoop.ActiveBehaviours(m_GameObject);
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			SetParentLocal(newParent);
			Vector3 parentScale = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
			position = pos;
			rotation = rot;
			m_LocalScale = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
			PlayerLoop.ActivationChanged(m_GameObject, before);
		}

		// Re-parents keeping the local values (the cloner and placeholders use it).
		internal void SetParentLocal(Transform newParent)
		{
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null) newParent.m_Children.Add(this);
		}

		// Scale in world space, ignoring rotation (enough for keeping the scale on re-parenting).
		internal Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			// A placeholder has as many children as asked for.
			while (m_GameObject.m_bPlaceholder && index >= m_Children.Count)
				Placeholders.NewChild(this, "Child" + m_Children.Count);
			return m_Children[index];
		}

		// A child by name, or a path "a/b". A placeholder makes the missing levels.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t.m_Children)
					if (child.m_GameObject.m_Name == part && !child.m_bDestroyed) { found = child; break; }
				if (found == null)
				{
					if (!t.m_GameObject.m_bPlaceholder || Placeholders.IsAbsent(t, part)) return null;
					found = Placeholders.NewChild(t, part);
				}
				t = found;
			}
			return t;
		}

		// Unity 5's name for Find.
		public Transform FindChild(string name) { return Find(name); }
	}
}
