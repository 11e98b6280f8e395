using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's hub. Instance and self are the same object, under the two names its callers use.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;
	public static GameManager self;
	
	public static int cachedVehicleID;
	
	public bool playerInGarage;
	/* Vehicle prefabs, in the picker's order. */
	public List<GameObject> availableVehicles = new List<GameObject>();
	/* Vehicles built from availableVehicles. */
	public List<GameObject> builtVehicles = new List<GameObject>();
	
	public float playerHealth;
	
	void Awake()
	{
		Instance = this;
		self = this;
	}
	
	public void updateHealth(float health)
	{
		playerHealth = health;
	}
	
	public void removeAllPrefabs()
	{
		foreach(GameObject vehicle in builtVehicles){
			DestroyImmediate(vehicle);
		}
		builtVehicles.Clear();
	}
}
