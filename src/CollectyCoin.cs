using UnityEngine;

/// <summary>
/// NOS pickup. The highest count collected in one run is kept in PlayerPrefs, over all levels.
/// </summary>
public class CollectyCoin : MonoBehaviour
{
	const string highestNosKey = "highestNos";
	
	public static void setHighestNosCache(int level, int count)
	{
		if(count > getHighestNosCache()){
			PlayerPrefs.SetInt(highestNosKey, count);
		}
	}
	
	public static int getHighestNosCache()
	{
		return PlayerPrefs.GetInt(highestNosKey, 0);
	}
}
