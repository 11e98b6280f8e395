/*
 * Wipes saved state and quits. On click it consumes items "bought_car_1" to "bought_car_N" for the
 * N IAB items, deletes all PlayerPrefs and removes prefabs. It then quits after about five seconds
 * of fixed time, while further clicks are ignored.
 */
using UnityEngine;

public class DebugClear : MonoBehaviour {

	/// <summary>
	/// -1 means idle; any higher value means a quit is counting down.
	/// </summary>
	float quitCountdown = -1;

	public void OnClick()
	{
		if(quitCountdown > -1)
		{
			return;
		}
		
		DebugLogger.forceOpen();
		DebugLogger.forceHideCameras();
		
		for(int i = 1; i <= IAB_Manager.Instance.ItemDetailsList.Count; i ++)
		{
			GoogleIAB.Instance().Consume("bought_car_"+i);
		}
		
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		
		Debug.Log("The game will close momentarily.");
		Debug.Log("The game will close momentarily.");
		Debug.Log("The game will close momentarily.");
		Debug.Log("The game will close momentarily.");
		
		GameManager.Instance.removeAllPrefabs();
		
		quitCountdown = 4;
	}
	
	public void FixedUpdate()
	{
		if(quitCountdown > -1)
		{
			quitCountdown -= Time.fixedDeltaTime;
			
			if(quitCountdown <= -1)
			{
				Application.Quit();
			}
		}
	}
}
