// Stand-in for the Unity engine's player loop: the life cycle (Awake when an object is first active, OnEnable/OnDisable,
// Start before the first Update, Update each frame), coroutines, Invoke, SendMessage, Instantiate's cloning, Destroy,
// scene loading (SceneManager) and Time. HostLoop.RunFrame is the one entry point through which the host runs a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	// The host's entry point (the example program and the tests play Unity's part): runs one frame of deltaTime seconds.
	public static class HostLoop
	{
		public static void RunFrame(float deltaTime) { Engine.RunFrame(deltaTime); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// No code here reads timeScale: RunFrame advances Time.time and deltaTime, and with them
		/// WaitForSeconds and Invoke delays, by the host's full deltaTime whatever this holds,
		/// whereas Unity scales them by it.
		/// </summary>
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
	}

	internal static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public float resumeAt;
			public int frame;
			public Coroutine handle = new Coroutine();
			public Coroutine waitFor;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float at;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool building;
		internal static string pendingScene;
		static List<Routine> routines = new List<Routine>();
		static List<Invocation> invocations = new List<Invocation>();
		static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		// ---- life cycle ----

		internal static void Refresh(GameObject go)
		{
			bool active = !building && !go.destroyed && go.activeInHierarchy;
			if (active != go.lifeActive)
			{
				go.lifeActive = active;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (active)
					{
						if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
						if (mb.enabled && go.lifeActive) Call(mb, "OnEnable");
					}
					else
					{
						if (mb.enabled) Call(mb, "OnDisable");
						StopCoroutines(mb, null);
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && c.gameObject.lifeActive)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.enabled && c.gameObject.lifeActive) Call(mb, "OnEnable");
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				DestroyTree(go);
				return;
			}
			Component c = (Component)obj;
			DestroyComponent(c, c.gameObject.lifeActive);
			c.gameObject.components.Remove(c);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c, go.lifeActive);
			go.lifeActive = false;
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c, bool active)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.destroyed)
			{
				if (active && mb.enabled) Call(mb, "OnDisable");
				if (mb.awoken) Call(mb, "OnDestroy");
				routines.RemoveAll(r => r.owner == mb);
				invocations.RemoveAll(i => i.owner == mb);
			}
			c.destroyed = true;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.lifeActive) continue;
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabled) list.Add(mb);
				}
			}
			return list;
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.lifeActive && mb.enabled; }

		internal static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;

			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour mb in live)
			{
				if (!mb.started && Live(mb))
				{
					mb.started = true;
					IEnumerator routine = Call(mb, "Start") as IEnumerator;
					if (routine != null) StartCoroutine(mb, routine, null);
				}
			}
			foreach (MonoBehaviour mb in live)
			{
				// Only Start and Update reach scripts in a frame: LateUpdate and FixedUpdate are
				// never sent, though Unity calls both.
				if (mb.started && Live(mb)) Call(mb, "Update");
			}

			foreach (Invocation inv in invocations.ToArray())
			{
				if (inv.at <= Time.time && inv.frame < Time.frameCount && invocations.Remove(inv)) Call(inv.owner, inv.name);
			}

			foreach (Routine r in routines.ToArray())
			{
				if (routines.Contains(r) && r.frame < Time.frameCount && Time.time >= r.resumeAt && (r.waitFor == null || r.waitFor.done))
					Step(r);
			}

			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
				}
			}
			methodCache[key] = found;
			return found;
		}

		internal static object Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void SendMessage(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !go.lifeActive) continue;
				if (value != null && FindMethod(mb.GetType(), name, 1) != null) { Call(mb, name, value); received = true; }
				else if (FindMethod(mb.GetType(), name, 0) != null) { Call(mb, name); received = true; }
			}
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver on " + go.name);
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Routine r = new Routine { owner = owner, name = name };
			if (routine == null) return r.handle;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				r.handle.done = true;
				return r.handle;
			}
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		static void Step(Routine r)
		{
			r.frame = Time.frameCount;
			r.waitFor = null;
			r.resumeAt = 0f;
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					break;
				}
				if (!more) { r.stack.Pop(); continue; }
				object current = top.Current;
				if (current is WaitForSeconds) { r.resumeAt = Time.time + ((WaitForSeconds)current).seconds; return; }
				if (current is Coroutine) { r.waitFor = (Coroutine)current; return; }
				if (current is IEnumerator) { r.stack.Push((IEnumerator)current); continue; }
				// Any other value, null or an AsyncOperation alike, resumes the routine in the
				// next frame, whereas Unity holds a routine that yields an AsyncOperation until
				// that operation is done.
				return;
			}
			r.handle.done = true;
			routines.Remove(r);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner == owner && (name == null || r.name == name)) { r.handle.done = true; routines.Remove(r); }
			}
		}

		internal static void Invoke(MonoBehaviour owner, string name, float delay)
		{
			invocations.Add(new Invocation { owner = owner, name = name, at = Time.time + delay, frame = Time.frameCount });
		}

		// ---- Instantiate ----

		// Clones the tree under source; references inside the tree point at the clones. Returns original -> clone.
		internal static Dictionary<Object, Object> Clone(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (IsSerialized(f)) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
					}
				}
				if (pair.Key is Behaviour) ((Behaviour)pair.Value).enabled = ((Behaviour)pair.Key).enabled;
			}
			Refresh(root);
			return map;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject clone = new GameObject(source.name);
			clone.lifeActive = false;
			clone.activeFlag = source.activeFlag;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			if (parent != null) clone.transform.LinkParent(parent);
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, clone.transform, map, pairs);
			return clone;
		}

		// Unity copies public and [SerializeField] fields of serializable types; delegates and plain classes are not copied.
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) return false;
			return IsSerializable(f.FieldType);
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsArray) return IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			// A field holding a [Serializable] class or struct declared outside UnityEngine keeps
			// its default value in the clone, whereas Unity's Instantiate copies such fields.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Namespace == "UnityEngine") || typeof(Object).IsAssignableFrom(t);
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out mapped) ? mapped : o;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		// ---- scenes ----

		internal static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) Destroy(go);
			}
			SceneManager.activeScene = name;
			Action build;
			if (!SceneManager.builders.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: the host registered no builder for it");
				return;
			}
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null) Refresh(go);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }

		public GameObject[] GetRootGameObjects()
		{
			// Every root object is returned, including those marked by DontDestroyOnLoad, whereas
			// Unity keeps those in a scene of their own and leaves them out of this list.
			return Engine.objects.FindAll(go => go.transform.parent == null).ToArray();
		}
	}

	public static class SceneManager
	{
		internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static string activeScene = string.Empty;

		// The host registers how each scene's objects are built (Unity would load them from the scene file).
		public static void RegisterSceneBuilder(string sceneName, Action build) { builders[sceneName] = build; }

		public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

		/// <summary>
		/// The old scene is torn down and the new one built before this call returns, whereas
		/// Unity's LoadScene completes in the next frame.
		/// </summary>
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

		// Loads at the end of the current frame.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Engine.pendingScene = sceneName;
			return new AsyncOperation();
		}
	}
}
