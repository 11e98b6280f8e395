using UnityEngine;

/// <summary>
/// Progress rules. Vehicle n unlocks when the highest NOS count collected reaches nosForCar[n];
/// vehicles past the end of the list need its last value.
/// </summary>
public class Instructor : MonoBehaviour
{
	/* Metres driven. */
	public static float distanceDriven;
	
	static int[] nosForCar = { 0, 25, 50, 100, 150 };
	
	static int nosRequired(int carID)
	{
		return nosForCar[carID < nosForCar.Length ? carID : nosForCar.Length - 1];
	}
	
	public static bool carUnlocked(int carID)
	{
		return CollectyCoin.getHighestNosCache() >= nosRequired(carID);
	}
	
	public static string getErrorForCar(int carID)
	{
		return "Collect " + nosRequired(carID) + " NOS in one run to unlock";
	}
}
