// Stand-in for the Unity engine: not the engine. Objects, components and their life cycle run as
// the engine runs them (see EngineHost); nothing is drawn, and there is no hierarchy maths.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }

		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				// The object counts as destroyed, and equal to null, as soon as Destroy returns.
				// In Unity, destruction waits until after the current Update loop. Child objects
				// are not destroyed here, because this stub has no hierarchy.
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
				EngineHost.StopCoroutines(go);
			}
			else if (!(obj is null))
				obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			Component c = obj as Component;
			GameObject go = c != null ? c.gameObject : obj as GameObject;
			go.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			EngineHost.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			if (value)
				EngineHost.AwakeAll(this);
			else
				EngineHost.StopCoroutines(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				EngineHost.behaviours.Add(b);
				if (!EngineHost.building && active)
					EngineHost.Awake(b);
			}
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T)
					return c as T;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject != null ? gameObject.name : base.name; }
			set { if (gameObject != null) gameObject.name = value; else base.name = value; }
		}

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so changing it sends no OnEnable or OnDisable message, unlike Unity's
		/// enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			EngineHost.coroutines.Add(co);
			EngineHost.Advance(co);
			return co;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		// Nothing is drawn, so local and world positions are one.
		public Vector3 localPosition { get { return position; } set { position = value; } }

		public Transform parent { get; private set; }

		/// <summary>
		/// Only records the parent. Unlike Unity, it neither moves nor reorders anything.
		/// </summary>
		public void SetParent(Transform p) { parent = p; }
	}

	public class RectTransform : Transform { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal bool done;
		internal Coroutine waitingFor;
		internal int frame;
		internal double until = double.NaN;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}
}
