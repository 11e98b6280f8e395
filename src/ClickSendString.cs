using UnityEngine;

/// <summary>
/// A button that sends its string to the target's buttonPressed when clicked.
/// </summary>
public class ClickSendString : MonoBehaviour
{
	public string myString;
	public GameObject target;
	
	void OnClick()
	{
		target.SendMessage("buttonPressed", myString);
	}
}
