// Stand-in for the Unity engine: the part of the player that the host program drives. It builds
// the scenes the host registers, runs the frames in game time (not the wall clock) and passes the
// back key; everything is static, as the engine's own state is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building;
		internal static int frameCount;
		internal static double time;
		internal static bool backPressed;
		internal static string pendingScene;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();

		// Where Debug.Log and print write: the engine's player log.
		public static TextWriter Log = Console.Error;

		public static bool QuitRequested { get; internal set; }

		// True while a scene load asked for by Application.LoadLevel waits for the frame's end.
		public static bool LoadPending { get { return pendingScene != null; } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>
		/// A new player: every object is gone, game time is 0 and PlayerPrefs are read again from
		/// dataPath at first use.
		/// </summary>
		public static void Reset(string dataPath)
		{
			foreach (GameObject go in objects)
				Object.Destroy(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			frameCount = 0;
			time = 0;
			backPressed = false;
			pendingScene = null;
			QuitRequested = false;
			Application.persistentDataPath = dataPath;
			PlayerPrefs.Unload();
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes what it
		/// built, since a scene sets its fields before Awake.
		/// </summary>
		public static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject go in objects)
				if (!go.kept)
					Object.Destroy(go);
			Collect();
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.awoken && !b.destroyed && b.gameObject.activeSelf)
					Awake(b);
		}

		public static void PressBack() { backPressed = true; }

		/// <summary>
		/// One frame: Start for what is new, Update for what is active and enabled, then the
		/// coroutines whose wait is over, then a scene load asked for in the frame.
		/// </summary>
		public static void Frame()
		{
			frameCount++;
			time += FrameTime;
			Input.escapeDown = backPressed;
			backPressed = false;
			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour b in list)
				if (Runs(b) && !b.started)
				{
					b.started = true;
					Send(b, 1);
				}
			foreach (MonoBehaviour b in list)
				if (Runs(b) && b.started)
					Send(b, 2);
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.waitingFor == null && (double.IsNaN(co.until) ? co.frame < frameCount : time >= co.until))
					Advance(co);
			Input.escapeDown = false;
			Collect();
			if (pendingScene != null)
				LoadScene(pendingScene);
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
			for (int i = 0; i < frames && !QuitRequested; i++)
				Frame();
		}

		public static T Find<T>() where T : Component
		{
			foreach (GameObject go in objects)
			{
				T c = go.destroyed ? null : go.GetComponent<T>();
				if (c != null)
					return c;
			}
			return null;
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeSelf;
		}

		static void Collect()
		{
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		internal static void AwakeAll(GameObject go)
		{
			if (building)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken && !b.destroyed)
					Awake(b);
			}
		}

		internal static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Send(b, 0);
		}

		internal static void StopCoroutines(GameObject go)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner.gameObject == go)
					co.done = true;
		}

		// Awake, Start and Update, by index; an exception is logged and the frame goes on, as in
		// the engine.
		static void Send(MonoBehaviour b, int message)
		{
			MethodInfo[] m;
			Type t = b.GetType();
			if (!messages.TryGetValue(t, out m))
			{
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				m = new[] { t.GetMethod("Awake", flags, null, Type.EmptyTypes, null), t.GetMethod("Start", flags, null, Type.EmptyTypes, null), t.GetMethod("Update", flags, null, Type.EmptyTypes, null) };
				messages[t] = m;
			}
			if (m[message] == null)
				return;
			try { m[message].Invoke(b, null); }
			catch (TargetInvocationException e) { Log.WriteLine(e.InnerException); }
		}

		/// <summary>
		/// Runs a coroutine up to its next yield: null waits a frame, WaitForSeconds game time, a
		/// Coroutine its end. A coroutine of a destroyed or inactive object ends.
		/// </summary>
		internal static void Advance(Coroutine co)
		{
			while (true)
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeSelf)
				{
					co.done = true;
					return;
				}
				bool more;
				try { more = co.routine.MoveNext(); }
				catch (Exception e)
				{
					Log.WriteLine(e);
					more = false;
				}
				if (!more)
				{
					co.done = true;
					foreach (Coroutine w in co.waiters.ToArray())
					{
						w.waitingFor = null;
						Advance(w);
					}
					co.waiters.Clear();
					return;
				}
				object y = co.routine.Current;
				co.frame = frameCount;
				co.until = double.NaN;
				Coroutine child = y as Coroutine;
				if (child != null)
				{
					if (child.done)
						continue;
					co.waitingFor = child;
					child.waiters.Add(co);
					return;
				}
				WaitForSeconds w2 = y as WaitForSeconds;
				if (w2 != null)
					co.until = time + w2.seconds;
				return;
			}
		}
	}
}
