using UnityEngine;

/// <summary>
/// GPS line of an AI vehicle: keeps the destination that its line is drawn to.
/// </summary>
public class AIGPSHandler : MonoBehaviour
{
	public bool DrawLines;
	
	public Vector3 Destination {get; private set;}
	
	public void SetDestination(Vector3 inDestination)
	{
		Destination = inDestination;
	}
}
