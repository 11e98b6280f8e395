using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Does Unity's part for the tests: builds scene objects the way a scene load would.</summary>
static class Scene
{
	/// <summary>An object with one component; Awake comes when the object is active.</summary>
	public static T Add<T>(string name, Vector3 position = default(Vector3)) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	public static void Steps(GameObject go, int count, string message = "FixedUpdate")
	{
		for (int i = 0; i < count; i++) go.SendMessage(message);
	}

	/// <summary>What the action logs, each line as "Type: message".</summary>
	public static List<string> Logged(System.Action action)
	{
		List<string> log = new List<string>();
		Application.LogCallback keep = (message, stackTrace, type) => log.Add(type + ": " + message);
		Application.logMessageReceived += keep;
		try { action(); } finally { Application.logMessageReceived -= keep; }
		return log;
	}
}
