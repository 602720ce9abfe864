// Stand-in for Unity's NavMesh and NavMeshPath (UnityEngine.AI), written from the game's callers.
// No baked navigation mesh: every path is the straight line from start to end.
namespace UnityEngine.AI
{
	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new Vector3[] { sourcePosition, targetPosition };
			return true;
		}
	}
}
