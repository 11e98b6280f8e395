using UnityEngine;

/// <summary>
/// Erases the saved settings on the Update after forceClear is set.
/// </summary>
public class ClearSettings : MonoBehaviour
{
	public static bool forceClear;
	
	void Update()
	{
		if(forceClear){
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			forceClear = false;
			Debug.Log("Settings cleared");
		}
	}
}
