// Stand-in for Unity's Physics and RaycastHit, written from the game's callers.
// There is no physics engine: queries are plain geometric checks against the world boxes
// (Collider.bounds) of the live, enabled colliders whose layer is in the mask; a cast sweeps the
// point through each box grown by the cast shape's own box. Step sends the trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		private Collider m_Collider;
		private float m_fDistance;
		private Vector3 m_Normal;
		private Vector3 m_Point;

		internal RaycastHit(Collider collider, float distance, Vector3 normal, Vector3 point)
		{
			m_Collider = collider;
			m_fDistance = distance;
			m_Normal = normal;
			m_Point = point;
		}

		public Collider collider { get { return m_Collider; } }
		public float distance { get { return m_fDistance; } }
		public Vector3 normal { get { return m_Normal; } }
		public Vector3 point { get { return m_Point; } }
		// The attached Rigidbody's transform where there is one (a hit on a bone is the body's), else the collider's.
		public Transform transform
		{
			get
			{
				if (m_Collider == null) return null;
				Rigidbody body = m_Collider.attachedRigidbody;
				return body != null ? body.transform : m_Collider.transform;
			}
		}
	}

	public static class Physics
	{
		// Every layer but "Ignore Raycast" (2), the mask Unity uses when none is given.
		private const int DefaultRaycastLayers = ~(1 << 2);

		private static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);

		public static Vector3 gravity
		{
			get { return s_Gravity; }
			set { s_Gravity = value; }
		}

		//===== Raycasts =====
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// A ray starting inside a collider does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return First(Sweep(origin, direction, new Vector3(0f, 0f, 0f), maxDistance, layerMask, false), out hitInfo);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return Sweep(origin, direction, new Vector3(0f, 0f, 0f), maxDistance, layerMask, false).ToArray();
		}

		//===== Shape casts =====
		// The single casts miss colliders the shape already overlaps at its start; the *All casts
		// report them at distance 0, with point zero and the normal against the sweep, as Unity does.
		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask)
		{
			return First(Sweep(center, direction, BoxHalfSize(halfExtents, orientation), maxDistance, layerMask, false), out hitInfo);
		}

		public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask)
		{
			return Sweep(center, direction, BoxHalfSize(halfExtents, orientation), maxDistance, layerMask, true).ToArray();
		}

		public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance)
		{
			return BoxCastAll(center, halfExtents, direction, orientation, maxDistance, DefaultRaycastLayers);
		}

		// The capsule is swept as the box around it.
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			Vector3 half = new Vector3(
				System.Math.Abs(point2.x - point1.x) * 0.5f + radius,
				System.Math.Abs(point2.y - point1.y) * 0.5f + radius,
				System.Math.Abs(point2.z - point1.z) * 0.5f + radius);
			return First(Sweep((point1 + point2) * 0.5f, direction, half, maxDistance, layerMask, false), out hitInfo);
		}

		// The sphere is swept as the box around it.
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return First(Sweep(origin, direction, new Vector3(radius, radius, radius), maxDistance, layerMask, false), out hitInfo);
		}

		//===== Overlaps =====
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in LiveColliders())
			{
				if (!InMask(c, layerMask))
				{
					continue;
				}
				Bounds b = c.bounds;
				Vector3 d = ClosestPoint(b, position) - position;
				if (Vector3.Dot(d, d) <= radius * radius)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		//===== Geometry =====
		private static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindLive<Collider>())
			{
				if (c.enabled)
				{
					list.Add(c);
				}
			}
			return list;
		}

		private static bool InMask(Collider c, int layerMask)
		{
			return ((1 << c.gameObject.layer) & layerMask) != 0;
		}

		private static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			if (hits.Count == 0)
			{
				return false;
			}
			hitInfo = hits[0];
			return true;
		}

		// Half size of the world box around a box turned by orientation.
		private static Vector3 BoxHalfSize(Vector3 halfExtents, Quaternion orientation)
		{
			Vector3 ax = orientation * new Vector3(halfExtents.x, 0f, 0f);
			Vector3 ay = orientation * new Vector3(0f, halfExtents.y, 0f);
			Vector3 az = orientation * new Vector3(0f, 0f, halfExtents.z);
			return new Vector3(
				System.Math.Abs(ax.x) + System.Math.Abs(ay.x) + System.Math.Abs(az.x),
				System.Math.Abs(ax.y) + System.Math.Abs(ay.y) + System.Math.Abs(az.y),
				System.Math.Abs(ax.z) + System.Math.Abs(ay.z) + System.Math.Abs(az.z));
		}

		private static Vector3 ClosestPoint(Bounds b, Vector3 p)
		{
			Vector3 min = b.min, max = b.max;
			return new Vector3(
				System.Math.Clamp(p.x, min.x, max.x),
				System.Math.Clamp(p.y, min.y, max.y),
				System.Math.Clamp(p.z, min.z, max.z));
		}

		private static float Axis(Vector3 v, int a)
		{
			return a == 0 ? v.x : (a == 1 ? v.y : v.z);
		}

		// Sweeps a box of half size `grow` (zero for a ray) from origin along direction, up to
		// maxDistance: slab test of the centre against each collider box grown by `grow`.
		// Hits come back nearest first.
		private static List<RaycastHit> Sweep(Vector3 origin, Vector3 direction, Vector3 grow, float maxDistance, int layerMask, bool startInside)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in LiveColliders())
			{
				if (!InMask(c, layerMask))
				{
					continue;
				}
				Bounds b = c.bounds;
				Vector3 min = b.min - grow, max = b.max + grow;
				float fEnter = float.NegativeInfinity, fExit = float.PositiveInfinity;
				int iAxis = -1;
				bool bMiss = false;
				for (int a = 0; a < 3 && !bMiss; a++)
				{
					float o = Axis(origin, a), d = Axis(dir, a), lo = Axis(min, a), hi = Axis(max, a);
					if (System.Math.Abs(d) < 1e-8f)
					{
						bMiss = o < lo || o > hi;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2)
					{
						float t = t1; t1 = t2; t2 = t;
					}
					if (t1 > fEnter)
					{
						fEnter = t1;
						iAxis = a;
					}
					fExit = System.Math.Min(fExit, t2);
					bMiss = fEnter > fExit;
				}
				if (bMiss || fExit < 0f || fEnter > maxDistance)
				{
					continue;
				}
				if (fEnter < 0f)
				{
					// Already inside at the start.
					if (startInside)
					{
						hits.Add(new RaycastHit(c, 0f, dir * -1f, Vector3.zero));
					}
					continue;
				}
				Vector3 normal = new Vector3(
					iAxis == 0 ? -System.Math.Sign(dir.x) : 0f,
					iAxis == 1 ? -System.Math.Sign(dir.y) : 0f,
					iAxis == 2 ? -System.Math.Sign(dir.z) : 0f);
				Vector3 point = ClosestPoint(b, origin + dir * fEnter);
				hits.Add(new RaycastHit(c, fEnter, normal, point));
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		//===== Triggers =====
		// A pair of colliders whose boxes overlapped at the last step, in either order.
		private sealed class Pair
		{
			public readonly Collider A, B;

			public Pair(Collider a, Collider b)
			{
				A = a;
				B = b;
			}

			public override bool Equals(object obj)
			{
				Pair p = obj as Pair;
				return p != null && ((ReferenceEquals(A, p.A) && ReferenceEquals(B, p.B)) || (ReferenceEquals(A, p.B) && ReferenceEquals(B, p.A)));
			}

			public override int GetHashCode()
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(A) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(B);
			}
		}

		private static HashSet<Pair> s_Touching = new HashSet<Pair>();

		// Called by the player loop once a frame. A pair of live colliders of different objects, at
		// least one a trigger, gets OnTriggerEnter on both sides when their boxes start overlapping
		// and OnTriggerExit when they stop. A pair whose collider was destroyed, deactivated or
		// disabled is dropped without a message, as Unity does.
		internal static void Step()
		{
			List<Collider> live = LiveColliders();
			Bounds[] bounds = new Bounds[live.Count];
			for (int i = 0; i < live.Count; i++)
			{
				bounds[i] = live[i].bounds;
			}

			HashSet<Pair> touching = new HashSet<Pair>();
			List<Pair> entered = new List<Pair>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					if (!live[i].isTrigger && !live[j].isTrigger)
					{
						continue;
					}
					if (ReferenceEquals(live[i].gameObject, live[j].gameObject) || !Overlap(bounds[i], bounds[j]))
					{
						continue;
					}
					Pair p = new Pair(live[i], live[j]);
					touching.Add(p);
					if (!s_Touching.Contains(p))
					{
						entered.Add(p);
					}
				}
			}

			HashSet<Collider> liveSet = new HashSet<Collider>(live, ReferenceComparer.Instance);
			List<Pair> exited = new List<Pair>();
			foreach (Pair p in s_Touching)
			{
				if (!touching.Contains(p) && liveSet.Contains(p.A) && liveSet.Contains(p.B))
				{
					exited.Add(p);
				}
			}
			s_Touching = touching;

			foreach (Pair p in entered)
			{
				Send(p.A, p.B, "OnTriggerEnter");
				Send(p.B, p.A, "OnTriggerEnter");
			}
			foreach (Pair p in exited)
			{
				Send(p.A, p.B, "OnTriggerExit");
				Send(p.B, p.A, "OnTriggerExit");
			}
		}

		private static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
			return aMin.x <= bMax.x && bMin.x <= aMax.x
				&& aMin.y <= bMax.y && bMin.y <= aMax.y
				&& aMin.z <= bMax.z && bMin.z <= aMax.z;
		}

		// Sends message(other) to every script on the receiver's object, enabled or not, as Unity
		// sends trigger messages.
		private static void Send(Collider receiver, Collider other, string message)
		{
			if (receiver == null || other == null)
			{
				return;
			}
			receiver.gameObject.SendMessageToScripts(message, other);
		}

		private sealed class ReferenceComparer : IEqualityComparer<Collider>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();

			public bool Equals(Collider x, Collider y)
			{
				return ReferenceEquals(x, y);
			}

			public int GetHashCode(Collider c)
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(c);
			}
		}
	}
}
