// Stand-in for the Unity engine's object model: Object (with Unity's "destroyed equals null"), GameObject, Component,
// Transform, Behaviour and MonoBehaviour. The life cycle behind them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = Alive(a), aliveB = Alive(b);
			return (aliveA && aliveB) ? ReferenceEquals(a, b) : aliveA == aliveB;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>
		/// The object and its children are destroyed at once, with OnDisable and OnDestroy called
		/// inside this call, whereas Unity's Destroy waits until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		/// <summary>
		/// The delay is ignored and the object destroyed at once, where Unity would wait that many
		/// seconds first.
		/// </summary>
		public static void Destroy(Object obj, float delay) { Engine.Destroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.keepOnLoad = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
			t.localPosition = position;
			t.localRotation = rotation;
			return clone;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original is Component ? ((Component)(Object)original).gameObject : original as GameObject;
			Dictionary<Object, Object> map = Engine.Clone(source);
			return (T)map[original];
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool lifeActive; // Awake/OnEnable have been delivered for the current activation
		internal bool keepOnLoad;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			transform = t;
			lifeActive = !Engine.building;
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value); }

		// Unity's Find: active objects only; a name with '/' is a path, one starting with '/' starts at a root.
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the local values (as SetParent(p, false) does).
		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		/// <summary>
		/// Local values are kept, whereas Unity's parent setter and one-argument SetParent keep the
		/// world position and change the local values to match.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			if (ReferenceEquals(newParent, parentTransform)) return;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			Engine.Refresh(gameObject);
		}

		internal void LinkParent(Transform newParent)
		{
			parentTransform = newParent;
			newParent.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Matrix4x4 localToWorldMatrix
		{
			get { return (parent != null ? parent.localToWorldMatrix : Matrix4x4.identity) * Matrix4x4.TRS(localPosition, localRotation, localScale); }
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return Matrix4x4.InverseTRS(localPosition, localRotation, localScale) * (parent != null ? parent.worldToLocalMatrix : Matrix4x4.identity); }
		}

		public Vector3 position
		{
			get { return parent != null ? parent.localToWorldMatrix.MultiplyPoint(localPosition) : localPosition; }
			set { localPosition = parent != null ? parent.worldToLocalMatrix.MultiplyPoint(value) : value; }
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation.normalized * Quaternion.Euler(eulerAngles);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (gameObject.lifeActive && this is MonoBehaviour)
					Engine.Call((MonoBehaviour)(object)this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	/// <summary>
	/// Has no isDone or progress, unlike Unity's AsyncOperation.
	/// </summary>
	public class AsyncOperation : YieldInstruction { }
}
