using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On-screen log. Keeps what Debug.Log sends and shows the last lines on LogLabel, as Settings say.
/// </summary>
public class DebugLogger : MonoBehaviour
{
	public static DebugLogger self;
	
	public LoggerSettings Settings = new LoggerSettings();
	public UILabel LogLabel;
	public List<LogStorage> Messages = new List<LogStorage>();
	
	bool isOpen;
	
	void Awake()
	{
		self = this;
		Application.logMessageReceived += HandleLog;
	}
	
	void Start()
	{
		isOpen = !Settings.StartHidden;
		refreshLabel();
	}
	
	void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}
	
	void HandleLog(string message, string stackTrace, LogType type)
	{
		// A message already kept RepeatedMessageCutOff times is not kept again.
		int repeats = 0;
		foreach(LogStorage stored in Messages){
			if(stored.VisibleString == message){ repeats++; }
		}
		if(repeats >= Settings.RepeatedMessageCutOff){
			return;
		}
		
		Messages.Add(new LogStorage(message, type, stackTrace));
		if(Settings.AllowReopen){
			isOpen = true;
		}
		refreshLabel();
	}
	
	void refreshLabel()
	{
		int first = Mathf.Max(0, Messages.Count - Settings.MaxLinesVisible);
		List<string> lines = new List<string>();
		for(int i = first; i < Messages.Count; i++){
			lines.Add(Messages[i].VisibleString);
		}
		LogLabel.text = string.Join("\n", lines);
		LogLabel.gameObject.SetActive(isOpen);
	}
	
	public static void forceOpen()
	{
		if(self != null){
			self.isOpen = true;
			self.refreshLabel();
		}
	}
	
	public static void forceHideCameras()
	{
		foreach(Camera cam in Camera.allCameras){
			cam.enabled = false;
		}
	}
}
