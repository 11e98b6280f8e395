using UnityEngine;

/// <summary>
/// On the game camera; currentCamera is the camera that the game is seen through.
/// </summary>
public class CamEffects : MonoBehaviour
{
	public static Camera currentCamera;
	
	void Awake()
	{
		currentCamera = GetComponent<Camera>();
	}
}
