/*
 * Keeps a top-down minimap camera 200 units above the current game camera, optionally matching its
 * yaw, and sizes it from MinimapManager's zoom each frame while ticking is enabled.
 */
using UnityEngine;

public class MinimapCamera : MonoBehaviour
{
	public static MinimapCamera Instance;
	
	public Camera SelfCamera;
	
	private bool _DoRotate = true;
	
	public bool DoRotate
	{
		get { return _DoRotate; }
		set { _DoRotate = value; }
	}
	
	// Use this for initialization
	void Awake()
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (MinimapManager.Instance == null)
		{
			return;
		}
		
		if(!StateManager.shouldThingsTick){ return; }
		
		// Toggling every frame makes the camera render only on alternate frames.
		SelfCamera.enabled = !SelfCamera.enabled;			
		Vector3 camPos = CamEffects.currentCamera.transform.position;
		transform.position = new Vector3(camPos.x, 200, camPos.z);
		
		if (DoRotate)
		{
			transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, CamEffects.currentCamera.transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));
		}
		
		SelfCamera.orthographicSize = 100 * MinimapManager.Instance.ZoomLevel;
		
	}
}
