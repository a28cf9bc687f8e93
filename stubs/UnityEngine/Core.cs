// Stand-in for the Unity engine: values, time, input, the player's settings and the components
// that would draw or play. Nothing is drawn or heard; an AudioSource only records what it plays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		// The int form leaves out max, the float form keeps it.
		public static int Range(int min, int max) { return min >= max ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts the host's fixed FrameTime in this stub, unlike Unity, where deltaTime
		/// is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return EngineHost.FrameTime; } }
		public static float time { get { return (float)EngineHost.time; } }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Log.WriteLine(message); }
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static bool escapeDown;

		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escapeDown; }
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = Path.GetTempPath();

		[Obsolete("Application.LoadLevel is obsolete. Use SceneManager.LoadScene")]
		public static void LoadLevel(string name) { EngineHost.pendingScene = name; }

		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	/// <summary>
	/// Kept in one file in persistentDataPath: read at first use, written by Save.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						foreach (KeyValuePair<string, JsonElement> e in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
							values[e.Key] = e.Value.ValueKind == JsonValueKind.Number ? (object)e.Value.GetInt32() : e.Value.GetString();
				}
				return values;
			}
		}

		internal static void Unload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : 0; }

		public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : ""; }

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string message) : base(message) { }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The aspect is fixed at 9:16 in this stub; Unity derives it from the screen or target
		/// size.
		/// </summary>
		public float aspect = 9f / 16f;
		public float orthographicSize;

		public static Camera main { get { return EngineHost.Find<Camera>(); } }

		// Nothing is drawn: screen and world coordinates are one.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		// What was played, in order: nothing is heard.
		public readonly List<AudioClip> played = new List<AudioClip>();

		public bool isPlaying { get; private set; }

		public void Play()
		{
			// isPlaying stays true in this stub until Stop is called, even for a clip that does
			// not loop; in Unity it turns false once the clip ends.
			isPlaying = true;
			played.Add(clip);
		}

		public void PlayOneShot(AudioClip c) { played.Add(c); }

		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	public class Canvas : Behaviour { }
}
