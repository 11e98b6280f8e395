/*
 * Handles debug button strings: "clear_settings" sets ClearSettings.forceClear, "unlock_all" calls
 * CollectyCoin.setHighestNosCache(0, 150), and the distance strings add or subtract 5000 from
 * Instructor.distanceDriven. Each opens the debug log.
 */
using UnityEngine;

public class DebugHandler : MonoBehaviour
{

	public void buttonPressed(string inString)
	{
		if(inString == "clear_settings")
		{
			ClearSettings.forceClear = true;
		}
		
		if(inString == "unlock_all")
		{
			CollectyCoin.setHighestNosCache(0, 150);
			
			DebugLogger.forceOpen();
			Debug.Log("Got 150 NOS");
		}
		
		if(inString == "add_distance") {
			Instructor.distanceDriven += 5000;
			
			DebugLogger.forceOpen();
			Debug.Log("Added 5km. Distance is now "+Instructor.distanceDriven);
		}
		
		if(inString == "sub_distance") {
			Instructor.distanceDriven -= 5000;
			
			DebugLogger.forceOpen();
			Debug.Log("Removed 5km. Distance is now "+Instructor.distanceDriven);
		}
	}
}
