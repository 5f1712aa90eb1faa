// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). No engine is rebuilt: objects keep their state, and EngineLoop runs
// their messages, coroutines and destroys frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original) { return EngineLoop.Clone(original); }
		public static void Destroy(Object obj) { if ((object)obj != null) EngineLoop.QueueDestroy(obj); }
		/// <summary>
		/// Does nothing here because there are no scene loads, whereas Unity would keep the object
		/// alive through one.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		// Objects that the host builds are assets until instantiated.
		internal bool live;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { go = this });
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) if (c is T found) return found;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { go = this };
			components.Add(c);
			if (live && c is MonoBehaviour mb) EngineLoop.Awake(mb);
			return c;
		}

		/// <summary>Calls the method on every component that has it, private ones too.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// When no component has the method this returns silently, whereas Unity's default
			// SendMessage logs an error for a missing receiver.
			foreach (Component c in components.ToArray()) {
				var m = EngineLoop.FindMethod(c.GetType(), methodName);
				if (m != null) EngineLoop.Call(m, c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public AudioSource audio { get { return go.audio; } }
		public Collider collider { get { return go.collider; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, List<T> found) where T : Component
		{
			foreach (Component c in t.go.components) if (c is T match) found.Add(match);
			foreach (Transform child in t.children) Collect(child, found);
		}
		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			var routine = (IEnumerator)EngineLoop.Call(EngineLoop.FindMethod(GetType(), methodName), this, null);
			return EngineLoop.StartCoroutine(this, routine, methodName);
		}
		/// <summary>Stops only the coroutines started by this name.</summary>
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, methodName); }
		public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
	}

	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 position;
		[SerializeField] Vector3 scale = Vector3.one;
		[SerializeField] Vector3 angles;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		/// <summary>Keeps the local values, unlike the engine: the scripts set them right after.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}
		public Vector3 localPosition { get { return position; } set { position = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		/// <summary>Read back within 0..360, as the engine does.</summary>
		public Vector3 eulerAngles
		{
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}
		static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
