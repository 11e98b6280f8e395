using System;

/// <summary>
/// One store item of IAB_Manager.
/// </summary>
[Serializable]
public class ItemDetails
{
	public string ProductID;
}
