using UnityEngine;

public class CarDamage : MonoBehaviour
{
	public float bounceSpeed = 5.0f;
	
	/// <summary>
	/// Kicks the vehicle's rigidbody upward.
	/// </summary>
	public void DoBounce()
	{
		rigidbody.velocity += Vector3.up * bounceSpeed;
	}
}
