using UnityEngine;

/// <summary>
/// A target that AI vehicles drive to. It is carried by a vehicle, or stands fixed when
/// _targetController is null.
/// </summary>
public class MissionTarget : MonoBehaviour
{
	public Motorcycle_Controller _targetController;
}
