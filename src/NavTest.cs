/*
 * Walks this object along a NavMesh path to target, recalculating it about once a second and
 * drawing it in red.
 */
using UnityEngine;

public class NavTest : MonoBehaviour {
	public Transform target;
	UnityEngine.AI.NavMeshPath path;
	float elapsed = 0.0f;
	private float g_fSpeed = 5;
	/// <summary>
	/// Corner being walked to; it stays -1 until the first path is calculated, which blocks
	/// movement.
	/// </summary>
	private int g_iPathIndex = -1;
	//use this for initialization
	void Start()
	{
		path = new UnityEngine.AI.NavMeshPath();
		elapsed = 0.0f;
		g_iPathIndex = -1;
	}
	//update is called once per frame
	void Update()
	{
		var fTempMove = g_fSpeed * Time.deltaTime;
		elapsed += Time.deltaTime;
		if (elapsed > 1.0f) {
			// Subtracting keeps a steady one-second cadence: an elapsed time of 1.02 leaves 0.02.
			elapsed -= 1.0f;
			UnityEngine.AI.NavMesh.CalculatePath(transform.position, target.position, UnityEngine.AI.NavMesh.AllAreas, path);
			g_iPathIndex = 0;
		}
		for (int i = 0; i < path.corners.Length - 1; i++)
			Debug.DrawLine(path.corners[i], path.corners[i + 1], Color.red);

		if (path.corners.Length > 1 && g_iPathIndex >=0 && g_iPathIndex < path.corners.Length)
		{
			if (path.corners[g_iPathIndex] != transform.position)
			{
				Vector3 t_v3Dir = path.corners[g_iPathIndex] - transform.position;
				float t_fMag = t_v3Dir.magnitude;
				t_v3Dir.Normalize();
				if (t_fMag> fTempMove)
				{
					transform.Translate(t_v3Dir * fTempMove, Space.World);
				}
				else
				{
					// Snapping exactly onto the corner makes the equality check true next frame,
					// which advances the index.
					transform.position = path.corners[g_iPathIndex];
				}
			}
			else
			{
				g_iPathIndex++;
			}
		}
	}
}
