// Stand-in for the Sycoforge Easy Decal plug-in's EasyDecal component, written from the game's
// callers (LightningFloorAim.cs, ch/sycoforge/Decal/Demo/BasicBulletHoles.cs).
// Nothing is projected onto meshes: a decal is its object, placed at the point and turned to the
// surface, with its material.
using UnityEngine;

namespace ch.sycoforge.Decal
{
	public class EasyDecal : MonoBehaviour
	{
		public Material DecalMaterial;

		private bool m_bFade = true;

		// Places a copy of the decal prefab at position, its up axis along normal, as a child of
		// receiver, and returns its EasyDecal.
		public static EasyDecal ProjectAt(GameObject decalPrefab, GameObject receiver, Vector3 position, Vector3 normal)
		{
			GameObject decal = (GameObject)Object.Instantiate(decalPrefab, position, UpTo(normal.normalized), receiver.transform);
			return decal.GetComponent<EasyDecal>();
		}

		// Stops the decal fading out: it stays.
		public void CancelFade()
		{
			m_bFade = false;
		}

		// The rotation taking the up axis (0,1,0) onto n (unit length).
		private static Quaternion UpTo(Vector3 n)
		{
			float w = 1f + n.y;
			if (w < 1e-6f)
			{
				return new Quaternion(1f, 0f, 0f, 0f);
			}
			// Axis up x n = (n.z, 0, -n.x); the half-angle quaternion is (axis, 1 + cos) normalised.
			float len = (float)System.Math.Sqrt(n.z * n.z + n.x * n.x + w * w);
			return new Quaternion(n.z / len, 0f, -n.x / len, w / len);
		}
	}
}
