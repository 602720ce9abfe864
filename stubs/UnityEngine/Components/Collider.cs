// Stand-in for Unity's Collider, its shapes, CharacterController and Bounds, written from the
// game's callers. There is no physics engine: a collider is the axis-aligned box around its shape
// in world space, which Physics tests against.
namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 min { get { return m_Center - m_Extents; } }
		public Vector3 max { get { return m_Center + m_Extents; } }
	}

	public class Collider : Component
	{
		private bool m_bEnabled = true;
		private bool m_bIsTrigger;

		public bool enabled
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; }
		}

		// Set where the scene would have ticked "Is Trigger"; Physics.Step sends the trigger
		// messages for it.
		public bool isTrigger
		{
			get { return m_bIsTrigger; }
			set { m_bIsTrigger = value; }
		}

		// The Rigidbody on the collider's object or the nearest parent holding one, else null.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_Parent)
					foreach (Component c in t.m_GameObject.m_Components)
						if (c is Rigidbody && !c.m_bDestroyed) return (Rigidbody)c;
				return null;
			}
		}

		// The world-space axis-aligned box around the collider.
		public Bounds bounds
		{
			get
			{
				Vector3 c, h;
				LocalBox(out c, out h);
				Transform t = transform;
				float fMinX = float.MaxValue, fMinY = float.MaxValue, fMinZ = float.MaxValue;
				float fMaxX = float.MinValue, fMaxY = float.MinValue, fMaxZ = float.MinValue;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = t.TransformPoint(new Vector3(
						c.x + ((i & 1) == 0 ? -h.x : h.x),
						c.y + ((i & 2) == 0 ? -h.y : h.y),
						c.z + ((i & 4) == 0 ? -h.z : h.z)));
					fMinX = System.Math.Min(fMinX, p.x); fMaxX = System.Math.Max(fMaxX, p.x);
					fMinY = System.Math.Min(fMinY, p.y); fMaxY = System.Math.Max(fMaxY, p.y);
					fMinZ = System.Math.Min(fMinZ, p.z); fMaxZ = System.Math.Max(fMaxZ, p.z);
				}
				return new Bounds(
					new Vector3((fMinX + fMaxX) * 0.5f, (fMinY + fMaxY) * 0.5f, (fMinZ + fMaxZ) * 0.5f),
					new Vector3(fMaxX - fMinX, fMaxY - fMinY, fMaxZ - fMinZ));
			}
		}

		// The shape's box in the object's local space: its centre and half size.
		internal virtual void LocalBox(out Vector3 center, out Vector3 halfSize)
		{
			center = Vector3.zero;
			halfSize = new Vector3(0.5f, 0.5f, 0.5f);
		}
	}

	public class BoxCollider : Collider
	{
		private Vector3 m_Center;
		private Vector3 m_Size = new Vector3(1f, 1f, 1f);

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		internal override void LocalBox(out Vector3 center, out Vector3 halfSize)
		{
			center = m_Center;
			halfSize = m_Size * 0.5f;
		}
	}

	public class SphereCollider : Collider
	{
		private float m_fRadius = 0.5f;

		public float radius { get { return m_fRadius; } set { m_fRadius = value; } }

		internal override void LocalBox(out Vector3 center, out Vector3 halfSize)
		{
			center = Vector3.zero;
			halfSize = new Vector3(m_fRadius, m_fRadius, m_fRadius);
		}
	}

	// Upright (Y axis) capsule of Unity's default size: radius 0.5, height 2, centred on the object.
	public class CapsuleCollider : Collider
	{
		internal override void LocalBox(out Vector3 center, out Vector3 halfSize)
		{
			center = Vector3.zero;
			halfSize = new Vector3(0.5f, 1f, 0.5f);
		}
	}

	// There is no mesh data: a mesh collider is the unit box around the object's origin.
	public class MeshCollider : Collider
	{
	}

	// An upright capsule that Move walks through the world: it moves the transform, and a move
	// down stops on the top of a solid collider under it (of another object; a top up to the step
	// offset above its bottom counts as under it). A move sideways stops at a solid collider of
	// another object in its way, above its step offset (another character, a wall), unless it is
	// already in it.
	public class CharacterController : Collider
	{
		private Vector3 m_Center;
		private float m_fRadius = 0.5f;
		private float m_fHeight = 2f;
		private const float c_fStepOffset = 0.3f;   // Unity's default

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_fRadius; } set { m_fRadius = value; } }
		public float height { get { return m_fHeight; } set { m_fHeight = value; } }

		public void Move(Vector3 motion)
		{
			Bounds b = bounds;
			foreach (Collider c in Object.FindLive<Collider>())
			{
				if (!c.enabled || c.isTrigger || Within(c.transform)) continue;
				Bounds o = c.bounds;
				bool bUnder = o.max.y <= b.min.y + c_fStepOffset;
				if (Across(b, o, 0f, 0f))
				{
					// Down onto a top under it, of another root.
					if (motion.y < 0f && bUnder && b.min.y + motion.y < o.max.y && c.transform.root != transform.root) motion.y = o.max.y - b.min.y;
				}
				// Sideways into one in its way, above its step offset.
				else if (!bUnder && o.min.y < b.max.y && Across(b, o, motion.x, motion.z))
				{
					motion.x = 0f;
					motion.z = 0f;
				}
			}
			transform.position = transform.position + motion;
		}

		// t is this object or under it (the characters share a root).
		private bool Within(Transform t)
		{
			for (; t != null; t = t.parent)
				if (t == transform) return true;
			return false;
		}

		// b moved by x, z overlaps o across.
		private static bool Across(Bounds b, Bounds o, float x, float z)
		{
			return o.max.x > b.min.x + x && o.min.x < b.max.x + x && o.max.z > b.min.z + z && o.min.z < b.max.z + z;
		}

		internal override void LocalBox(out Vector3 center, out Vector3 halfSize)
		{
			center = m_Center;
			halfSize = new Vector3(m_fRadius, System.Math.Max(m_fHeight * 0.5f, m_fRadius), m_fRadius);
		}
	}
}
