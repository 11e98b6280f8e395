using UnityEngine;

/// <summary>
/// Bike inputs that AIHandler writes when the vehicle has no CarControl.
/// </summary>
public class BikeControl : MonoBehaviour
{
	public float AI_STEER;
	public float AI_ACCEL;
	public float AI_BRAKE;
	public float AI_HANDBRAKE;
	
	/// <summary>
	/// The road is the nav mesh: the bike is on it when the mesh lies within 1 unit.
	/// </summary>
	public bool isOnRoad()
	{
		NavMeshHit hit;
		return NavMesh.SamplePosition(transform.position, out hit, 1, ~0);
	}
}
