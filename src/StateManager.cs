using UnityEngine;

public class StateManager : MonoBehaviour
{
	/* True unless the game is paused. */
	public static bool shouldThingsTick = true;
}
