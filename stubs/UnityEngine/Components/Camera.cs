// Stand-in for Unity's Camera, written from the game's callers.
// Nothing is rendered; the screen conversions use a plain perspective projection from the camera's
// transform, its vertical field of view and Screen.width/height.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private const float NearClipPlane = 0.3f;
		private float m_fFieldOfView = 60f;

		public float fieldOfView
		{
			get { return m_fFieldOfView; }
			set { m_fFieldOfView = value; }
		}

		// The enabled camera on an active object tagged "MainCamera", else the first live camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera cam in Object.FindLive<Camera>())
				{
					if (!cam.enabled)
					{
						continue;
					}
					if (cam.gameObject.tag == "MainCamera")
					{
						return cam;
					}
					if (first == null)
					{
						first = cam;
					}
				}
				return first;
			}
		}

		//===== Screen conversions =====
		// Half the view's height and width at a distance of one unit in front of the camera.
		private float HalfHeight()
		{
			return (float)System.Math.Tan(m_fFieldOfView * 0.5f * System.Math.PI / 180.0);
		}

		private float HalfWidth()
		{
			return HalfHeight() * Screen.width / (float)Screen.height;
		}

		// The view direction through a screen point, with depth 1 along the camera's forward.
		private Vector3 ViewDirection(Vector3 position)
		{
			float fX = (position.x / Screen.width * 2f - 1f) * HalfWidth();
			float fY = (position.y / Screen.height * 2f - 1f) * HalfHeight();
			Transform t = transform;
			return t.forward + t.right * fX + t.up * fY;
		}

		// A ray from the near plane through the screen point (z is ignored).
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 dir = ViewDirection(position);
			return new Ray(transform.position + dir * NearClipPlane, dir.normalized);
		}

		// position.z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + ViewDirection(position) * position.z;
		}

		// Pixels from the bottom left, and z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 d = position - t.position;
			float fZ = Vector3.Dot(d, t.forward);
			float fX = Vector3.Dot(d, t.right) / (fZ * HalfWidth());
			float fY = Vector3.Dot(d, t.up) / (fZ * HalfHeight());
			return new Vector3((fX + 1f) * 0.5f * Screen.width, (fY + 1f) * 0.5f * Screen.height, fZ);
		}
	}
}
