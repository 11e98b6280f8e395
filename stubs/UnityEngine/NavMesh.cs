// Stand-in for Unity's navigation: no real nav mesh. The walkable mesh is the open ground plane
// y = 0, so a path is the straight line from the agent to its target.
namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}

	public static class NavMesh
	{
		/// <summary>True when the point lies within maxDistance of the ground plane.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
			return Mathf.Abs(sourcePosition.y) <= maxDistance;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public bool autoRepath = true;
		public bool updatePosition = true;
		public bool pathPending;
		public NavMeshPathStatus pathStatus;

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.corners = new Vector3[] { transform.position, targetPosition };
			return true;
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			return true;
		}
	}
}
