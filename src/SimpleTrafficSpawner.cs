using UnityEngine;

/// <summary>
/// Holds the traffic waypoints: each child of this transform is a group, and each child of a
/// group is a waypoint.
/// </summary>
public class SimpleTrafficSpawner : MonoBehaviour
{
	static SimpleTrafficSpawner self;
	
	void Awake()
	{
		self = this;
	}
	
	/// <summary>
	/// The index wraps round the group, since AI vehicles count their waypoint up without end.
	/// </summary>
	public static Vector3 posForWaypoint(int group, int waypoint)
	{
		Transform groupTransform = self.transform.GetChild(group);
		return groupTransform.GetChild(waypoint % groupTransform.childCount).position;
	}
}
