using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// In-app billing. ItemDetailsList holds the vehicles' store items in the picker's order.
/// </summary>
public class IAB_Manager : MonoBehaviour
{
	public static IAB_Manager Instance;
	
	public List<ItemDetails> ItemDetailsList = new List<ItemDetails>();
	
	void Awake()
	{
		Instance = this;
	}
	
	public static bool CheckPurchase(string productId)
	{
		return GoogleIAB.Instance().IsPurchased(productId);
	}
}
