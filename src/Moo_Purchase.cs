using UnityEngine;

/// <summary>
/// The shop screen. Its vehicle panel is driven by CarDisplay, and loadCar hands the chosen
/// vehicle to the player.
/// </summary>
public class Moo_Purchase : MonoBehaviour
{
	public GameObject sub_cars;
	public CarDisplay carDisplay;
	
	/// <summary>
	/// Shows the panel. Opening the vehicle panel starts the picker from the cached vehicle.
	/// </summary>
	public void setPanel(GameObject panel)
	{
		if(panel == sub_cars && !sub_cars.activeSelf){
			carDisplay.ManualEnable();
		}
		panel.SetActive(true);
	}
	
	void Update()
	{
		if(sub_cars.activeSelf){
			carDisplay.tick();
		}
	}
	
	/// <summary>
	/// Builds carID from GameManager's vehicles, makes it the player's and leaves the garage.
	/// Every caller passes false for the flag, and nothing here reads it.
	/// </summary>
	public void loadCar(int carID, bool flag)
	{
		GameManager.cachedVehicleID = carID;
		
		GameObject car = (GameObject)Instantiate(GameManager.self.availableVehicles[carID]);
		car.SetActive(true);
		GameManager.self.builtVehicles.Add(car);
		
		Motorcycle_Controller.self = car.GetComponent<Motorcycle_Controller>();
		Motorcycle_Controller.playerCar = car;
		GameManager.self.playerInGarage = false;
	}
}
