/*
 * On click, sends GameManager.Instance a message named after each delegate's method, ignoring
 * missing receivers.
 */
using UnityEngine;
using System.Collections.Generic;

public class Click_Handler : MonoBehaviour {
	
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		foreach(EventDelegate e in onClick)
		{
			GameManager.Instance.SendMessage(e.methodName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
