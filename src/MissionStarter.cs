using UnityEngine;

public class MissionStarter : MonoBehaviour
{
	public static MissionStarter self;
	
	/// <summary>
	/// True while a mission's result is being evaluated.
	/// </summary>
	public bool doingEval;
	
	void Awake()
	{
		self = this;
	}
}
