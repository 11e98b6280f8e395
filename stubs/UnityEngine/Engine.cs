// Stand-in for Unity's engine services and plain components: Time (set by the host), Debug,
// Application, PlayerPrefs (in memory), Rigidbody (no physics), Collider, Camera (no rendering), TextMesh.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float time;
		public static int frameCount;
	}

	public enum LogType { Error, Log }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogError(object message) { Write(message, LogType.Error); }

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(text);
			Application.Raise(text, Environment.StackTrace, type);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		/// <summary>Set once the game asks to quit; nothing here ends the host.</summary>
		public static bool quitRequested;

		public static void Quit() { quitRequested = true; }

		internal static void Raise(string condition, string stackTrace, LogType type)
		{
			LogCallback handlers = logMessageReceived;
			if (handlers != null) handlers(condition, stackTrace, type);
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
		/// <summary>The values live in memory only, so there is nothing to write.</summary>
		public static void Save() { }
	}

	public enum RigidbodyConstraints { None }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class Camera : Behaviour
	{
		static readonly List<Camera> cameras = new List<Camera>();
		public float orthographicSize = 5;

		public Camera() { cameras.Add(this); }

		/// <summary>The enabled cameras on active objects.</summary>
		public static Camera[] allCameras
		{
			get { return cameras.Where(c => c && c.enabled && c.gameObject.activeSelf).ToArray(); }
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
