using UnityEngine;

/// <summary>
/// One per vehicle. The garage figures place the garage camera and fill the stat sliders.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour
{
	public static GameObject playerCar;
	public static Motorcycle_Controller self;
	
	public float _garageCameraDistance = 5.0f;
	public float _garageCameraHeight = 1.5f;
	public float _garageCameraTargHeight = 0.5f;
	
	public float _garageSliderSpeed = 0.5f;
	public float _garageSliderAccel = 0.5f;
	public float _garageSliderTraction = 0.5f;
}
