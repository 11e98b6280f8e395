using UnityEngine;

public class MinimapManager : MonoBehaviour
{
	public static MinimapManager Instance;
	
	/* 1 shows 100 units from the centre to the top edge. */
	public float ZoomLevel = 1;
	
	public enum MarkerStates
	{
		OnScreen,
		OffScreen,
		Hidden
	}
	
	public enum MarkerSprites
	{
		Player,
		Vehicle,
		Target
	}
	
	void Awake()
	{
		Instance = this;
	}
}
