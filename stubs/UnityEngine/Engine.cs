// The engine's part of the stand-in: the loaded scene's objects, messages, frames, coroutines,
// scene loading and the assets that the example or a test registers. Not part of the engine's API:
// it is what the example and the tests call to play the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string levelToLoad;
		internal static int frame;
		internal static double time;
		public static readonly List<Exception> exceptions = new List<Exception>();

		/// <summary>Clears the scene, the registered scenes and assets, time, input and the log of exceptions.</summary>
		public static void Reset(string prefsFolder)
		{
			foreach (GameObject go in objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); assets.Clear(); scenes.Clear(); overlaps.Clear();
			exceptions.Clear(); Input.touches.Clear(); Input.keys.Clear(); Gizmos.lines.Clear();
			levelToLoad = null; frame = 0; time = 0; Time.deltaTime = 0;
			Application.loadedLevelName = ""; Application.quitRequested = false;
			PlayerPrefs.Open(prefsFolder);
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Keeps a built object as an asset that Resources.Load returns: out of the scene, as active as it was built.</summary>
		public static void RegisterAsset(string path, Object asset)
		{
			if (asset is GameObject go) SetInScene(go, false);
			assets[path] = asset;
		}

		internal static void SetInScene(GameObject go, bool inScene)
		{
			go.inScene = inScene;
			if (inScene) { if (!objects.Contains(go)) objects.Add(go); } else objects.Remove(go);
			foreach (Transform child in go.transform.children) SetInScene(child.gameObject, inScene);
		}

		/// <summary>Loads a scene now: what LoadLevel does at the end of a frame.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
			Application.loadedLevelName = name;
			if (scenes.TryGetValue(name, out Action build)) build();
			else Debug.Log("Scene " + name + " has nothing registered");
			AwakePending();
		}

		/// <summary>
		/// A frame sends only Start and Update. No FixedUpdate or LateUpdate message is sent,
		/// unlike Unity, and coroutines waiting on WaitForFixedUpdate resume once per frame, before
		/// the trigger pass.
		/// </summary>
		public static void Step(float deltaTime = 1 / 30f)
		{
			frame++;
			time += deltaTime;
			Time.deltaTime = deltaTime;
			AwakePending();
			foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToList())
				if (mb.enabledState && !mb.started) { mb.started = true; Send(mb, "Start"); }
			Resume(c => c.wait is WaitForFixedUpdate);
			Triggers();
			foreach (MonoBehaviour mb in Behaviours().ToList())
				if (mb.started && mb.enabledState && !mb.destroyed) Send(mb, "Update");
			// A coroutine waiting on an AsyncOperation resumes on the next frame whatever the
			// operation's state, whereas Unity waits until the operation is done.
			Resume(c => c.wait == null || c.wait is AsyncOperation || c.wait is WaitForSeconds w && time >= c.until - 1e-6
				|| c.wait is Coroutine other && other.done);
			DestroyQueued();
			Resume(c => c.wait is WaitForEndOfFrame, true);
			DestroyQueued();
			Input.touches.Clear();
			if (levelToLoad != null) { string name = levelToLoad; levelToLoad = null; LoadScene(name); }
		}

		public static void Run(float seconds, float deltaTime = 1 / 30f)
		{
			double end = time + seconds - 1e-6;
			while (time < end) Step(deltaTime);
		}

		/// <summary>Runs frames until the condition holds or the seconds pass; tells which.</summary>
		public static bool RunUntil(Func<bool> condition, float seconds = 60, float deltaTime = 1 / 30f)
		{
			double end = time + seconds;
			while (!condition()) { if (time >= end || Application.quitRequested) return false; Step(deltaTime); }
			return true;
		}

		internal static void LoadLevel(string name) { levelToLoad = name; }

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && g.activeInHierarchy); }

		internal static IEnumerable<Component> FindComponents(Type type)
		{
			return Live().SelectMany(g => g.components).Where(type.IsInstanceOfType);
		}

		static IEnumerable<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.components).OfType<MonoBehaviour>(); }

		static void AwakePending()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) Activate(go);
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy) return;
				if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
				if (c is Behaviour b && b.enabled && !b.enabledState && go.activeInHierarchy) { b.enabledState = true; Send(b, "OnEnable"); }
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf && !child.gameObject.destroyed) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				if (c is Behaviour b && b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
				if (c is MonoBehaviour mb) foreach (Coroutine co in coroutines.Where(co => co.owner == mb)) co.done = true;
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		/// <summary>Calls the message by name, whatever its access; an exception is logged, as the engine does.</summary>
		internal static void Send(Component c, string message, params object[] args)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
				methods[(type, message)] = m;
			}
			if (m == null) return;
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		internal static void LogException(Exception e)
		{
			exceptions.Add(e);
			Console.WriteLine("Exception: " + e);
		}

		internal static void Advance(Coroutine c)
		{
			while (true)
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); c.done = true; return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; return; }
					continue;
				}
				if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = top.Current;
				c.frame = frame;
				if (c.wait is WaitForSeconds w) c.until = time + w.seconds;
				return;
			}
		}

		static void Resume(Func<Coroutine, bool> ready, bool sameFrame = false)
		{
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && (sameFrame || c.frame < frame) && ready(c)) Advance(c);
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>
		/// Only OnTriggerEnter2D is sent, once per new overlapping pair, and no Rigidbody2D is
		/// needed on either object. Unity also sends OnTriggerStay2D and OnTriggerExit2D, and it
		/// needs a Rigidbody2D on one side.
		/// </summary>
		static void Triggers()
		{
			List<Collider2D> colliders = FindComponents(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			foreach (Collider2D trigger in colliders.Where(c => c.isTrigger))
				foreach (Collider2D other in colliders)
					if (other.gameObject != trigger.gameObject && trigger.Overlaps(other)) now.Add((trigger, other));
			foreach ((Collider2D trigger, Collider2D other) in now.Where(p => !overlaps.Contains(p)).ToList())
			{
				foreach (MonoBehaviour mb in trigger.GetComponents<MonoBehaviour>()) Send(mb, "OnTriggerEnter2D", other);
				foreach (MonoBehaviour mb in other.GetComponents<MonoBehaviour>()) Send(mb, "OnTriggerEnter2D", trigger);
			}
			overlaps.Clear();
			overlaps.UnionWith(now);
		}

		static void DestroyQueued()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o.destroyed) continue;
				if (o is GameObject go) DestroyNow(go);
				else if (o is Component c)
				{
					if (c is Behaviour b && b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
					if (c.awoken) Send(c, "OnDestroy");
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
				else o.destroyed = true;
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.inScene && go.activeInHierarchy) Deactivate(go);
			Finish(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		static void Finish(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children.ToList()) Finish(child.gameObject);
		}

		// Instantiate: copies the object with its components and children. Fields that point inside
		// the copied tree point at the copy; delegates and fields that are not public are not copied,
		// as the engine does not serialize them.
		internal static Object Clone(Object original)
		{
			if (original is Component comp)
			{
				GameObject copy = (GameObject)Clone(comp.gameObject);
				return copy.components[comp.gameObject.components.IndexOf(comp)];
			}
			if (!(original is GameObject source)) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CopyTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
			if (clone.activeSelf) Activate(clone);
			return clone;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component n = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (value != null && value.GetType().IsClass && (value.GetType().Attributes & TypeAttributes.Serializable) != 0 && !(value is string))
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, value.GetType(), map);
				return copy;
			}
			return value;
		}
	}
}
