using UnityEngine;

/// <summary>
/// Car inputs, written by the player's controls or by AIHandler.
/// </summary>
public class CarControl : MonoBehaviour
{
	public int gearInput;
	public float motorInput;
	public float steerInput;
	public float brakeInput;
	public float handbrakeInput;
	
	/// <summary>
	/// The road is the nav mesh: the car is on it when the mesh lies within 1 unit.
	/// </summary>
	public bool isOnRoad()
	{
		NavMeshHit hit;
		return NavMesh.SamplePosition(transform.position, out hit, 1, ~0);
	}
}
