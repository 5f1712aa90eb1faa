// Stand-in for the Unity engine's player loop: Instantiate, Destroy, the messages Awake, Start,
// Update and OnDestroy, coroutines, Invoke, queued input and the trace. The host calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		class Invocation { public MonoBehaviour owner; public string method; public float at; }

		static readonly List<GameObject> liveObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Action> inputQueue = new List<Action>();
		static bool keyQueued;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Where Debug.Log and the trace write.</summary>
		public static TextWriter Out = Console.Out;
		/// <summary>When on, label texts, sprite names and clips that start are written to Out.</summary>
		public static bool Trace;

		public static IEnumerable<GameObject> LiveObjects { get { return liveObjects.Where(g => !g.destroyed).ToArray(); } }

		/// <summary>Input reaches the game after the Updates of the next frame; a tap or key makes
		/// Input.anyKeyDown true through that frame.</summary>
		public static void QueueInput(Action action, bool isKeyDown)
		{
			inputQueue.Add(action);
			keyQueued |= isKeyDown;
		}

		/// <summary>Runs one frame of the given real seconds.</summary>
		public static void Frame(float seconds)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.realtimeSinceStartup += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.anyKeyDown = keyQueued;
			keyQueued = false;
			Action[] input = inputQueue.ToArray();
			inputQueue.Clear();

			MonoBehaviour[] starts = pendingStart.ToArray();
			pendingStart.Clear();
			foreach (MonoBehaviour mb in starts) {
				// Start runs here in the first frame after Awake whether or not the behaviour is
				// enabled, whereas Unity waits until it is enabled.
				if (mb.destroyed) continue;
				mb.started = true;
				Message(mb, "Start");
			}
			foreach (GameObject go in liveObjects.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb && mb.started && mb.enabled && !mb.destroyed) Message(mb, "Update");
				}
			}
			foreach (Action action in input) action();
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.done && IsDue(c)) Step(c);
			}
			foreach (Invocation inv in invocations.ToArray()) {
				// One cancelled by an earlier call in this frame is no longer listed and does not run.
				if (Time.time < inv.at || !invocations.Remove(inv)) continue;
				if (!inv.owner.destroyed) Call(FindMethod(inv.owner.GetType(), inv.method), inv.owner, null);
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.done && c.wait is WaitForEndOfFrame) Step(c);
			}
			foreach (Object obj in destroyQueue.ToArray()) DestroyNow(obj);
			destroyQueue.Clear();
			coroutines.RemoveAll(c => c.done);
			Input.anyKeyDown = false;
		}

		/// <summary>Destroys every live object at once and sets the clocks back, for a new run.</summary>
		public static void Reset()
		{
			foreach (GameObject go in liveObjects.ToArray()) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			liveObjects.Clear(); pendingStart.Clear(); coroutines.Clear(); invocations.Clear();
			destroyQueue.Clear(); inputQueue.Clear(); keyQueued = false;
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
		}

		internal static void TraceChange(string kind, Component c, string value)
		{
			if (Trace && c.go.live) {
				Out.WriteLine("[" + Time.realtimeSinceStartup.ToString("0.00", CultureInfo.InvariantCulture) + "] " + kind + " " + (c is AudioSource ? value : c.name + ": " + value));
			}
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			return methods[(type, name)] = found;
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			// An exception thrown by a script leaves Frame at once and skips the rest of that
			// frame, whereas Unity logs it and goes on with the other scripts.
			return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static void Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m != null) Call(m, mb, null);
		}

		internal static void Awake(MonoBehaviour mb)
		{
			pendingStart.Add(mb);
			Message(mb, "Awake");
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines) if (c.owner == owner && c.name == name) c.done = true;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invocations.RemoveAll(inv => inv.owner == owner && inv.method == method);
		}

		static bool IsDue(Coroutine c)
		{
			switch (c.wait) {
			case Coroutine inner: return inner.done;
			case WaitForEndOfFrame _: return false;
			case WaitForSeconds w: return c.frame < Time.frameCount && Time.time >= c.until;
			// Any other yielded value, a yielded IEnumerator included, only waits one frame here,
			// whereas Unity runs a yielded IEnumerator as a nested coroutine and waits for it to
			// finish.
			default: return c.frame < Time.frameCount;
			}
		}

		static void Step(Coroutine c)
		{
			bool more = c.routine.MoveNext();
			// A coroutine may have been stopped from inside itself.
			if (c.done) return;
			if (!more) { c.done = true; return; }
			c.wait = c.routine.Current;
			c.frame = Time.frameCount;
			if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
		}

		// ---- Destroy ----
		internal static void QueueDestroy(Object obj)
		{
			if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.go);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.destroyed = true;
				go.transform.parent = null;
				liveObjects.Remove(go);
				return;
			}
			var comp = (Component)obj;
			if (comp is MonoBehaviour mb) {
				if (comp.go.live) Message(mb, "OnDestroy");
				foreach (Coroutine c in coroutines) if (c.owner == mb) c.done = true;
			}
			comp.destroyed = true;
			if (!(comp is Transform)) comp.go.components.Remove(comp);
		}

		// ---- Instantiate ----
		/// <summary>Clones the whole object tree with its components' serialized fields, points the
		/// references inside the tree at the clones, then wakes the clones.</summary>
		internal static Object Clone(Object original)
		{
			GameObject srcRoot = original as GameObject ?? ((Component)original).go;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var sources = new List<GameObject>();
			Gather(srcRoot.transform, sources);
			foreach (GameObject src in sources) {
				var dst = new GameObject(src.name);
				map[src] = dst;
				map[src.transform] = dst.transform;
				foreach (Component c in src.components.Skip(1)) {
					var copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.go = dst;
					dst.components.Add(copy);
					map[c] = copy;
				}
				if (src != srcRoot) dst.transform.parent = (Transform)map[src.transform.parent];
			}
			var root = (GameObject)map[srcRoot];
			root.name = srcRoot.name + "(Clone)";
			foreach (GameObject src in sources) {
				foreach (Component c in src.components) CopyFields(c, map[c], typeof(Component), map);
			}
			var clones = sources.Select(s => (GameObject)map[s]).ToArray();
			foreach (GameObject dst in clones) { dst.live = true; liveObjects.Add(dst); }
			foreach (GameObject dst in clones) {
				foreach (Component c in dst.components.ToArray()) if (c is MonoBehaviour mb) Awake(mb);
			}
			return (Object)map[original];
		}

		static void Gather(Transform t, List<GameObject> list)
		{
			list.Add(t.go);
			foreach (Transform child in t.children) Gather(child, list);
		}

		static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != stop && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			switch (value) {
			case null: return null;
			case Object obj: return map.TryGetValue(obj, out object clone) ? clone : obj;
			case Array array:
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			case IList list when value.GetType().IsGenericType:
				var newList = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) newList.Add(CopyValue(item, map));
				return newList;
			}
			Type type = value.GetType();
			if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false)) {
				object copied = Activator.CreateInstance(type, true);
				CopyFields(value, copied, typeof(object), map);
				return copied;
			}
			return value;
		}
	}
}
