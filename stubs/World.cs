// Stand-in for Unity's physics, camera, audio, particles, logging, saved preferences and inspector attributes: plain, only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's physics, audio and saved preferences, doing less: Raycast answers only rays
	/// pointing exactly down and measures from each collider's position height, not its shape;
	/// AudioSource.isPlaying stays true until Stop, even where Unity would end the clip;
	/// PlayerPrefs writes its file on every SetInt rather than on Save or quit.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public float sleepThreshold = 0.005f;
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class Collision { }

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>Plain: a downward ray meets the nearest solid collider below the origin within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			if (direction != Vector3.down) return false;
			foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => !c.isTrigger))
			{
				float d = origin.y - c.transform.position.y;
				if (d > 0 && d <= maxDistance && (hit.collider == null || d < hit.distance))
					hit = new RaycastHit { collider = c, distance = d };
			}
			return hit.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		// Nothing is drawn: there is no renderer.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	/// <summary>Kept in one file, named by the PLAYERPREFS_FILE setting (or by the host through file), written on every change.</summary>
	public static class PlayerPrefs
	{
		static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
		static Dictionary<string, string> data;

		public static string file { get => path; set { path = value; data = null; } }

		static Dictionary<string, string> Data => data ??= File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
		public static void SetInt(string key, int value) { Data[key] = value.ToString(); Save(); }
		public static void Save() => File.WriteAllLines(path, Data.Select(p => p.Key + "=" + p.Value));
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
