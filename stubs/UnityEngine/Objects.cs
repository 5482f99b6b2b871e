// Stand-in for the Unity engine (UnityEngine): the object model. Unity cannot run here; this keeps
// the GameObject tree, active flags and components that the game's scripts use, with Awake run as
// Unity runs it. The frame loop and clock are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject;
			// Unlike Unity, which can also instantiate a component or another asset, this stub
			// throws for anything but a GameObject.
			if (source == null)
				throw new ArgumentException("only GameObjects can be instantiated here");
			GameObject copy = source.Clone(null);
			copy.name += "(Clone)";
			Engine.AddRoot(copy);
			copy.AwakeTree();
			return copy;
		}

		/// <summary>There is one scene here, so every object already lives as long as the run.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public sealed class GameObject : Object
	{
		private bool mActive = true;
		internal readonly List<Component> components = new List<Component>();
		internal bool isSceneRoot;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			if (inScene)
				Engine.AddRoot(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return mActive; } }

		public bool activeInHierarchy
		{
			get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		[Obsolete("use activeSelf or activeInHierarchy")]
		public bool active { get { return activeInHierarchy; } }

		internal bool InScene
		{
			get
			{
				Transform t = transform;
				while (t.parent != null) t = t.parent;
				return t.gameObject.isSceneRoot;
			}
		}

		public void SetActive(bool value)
		{
			if (mActive == value) return;
			mActive = value;
			if (value) AwakeTree();
		}

		/// <summary>Runs Awake on every component of this tree that sits on an object active in the scene.</summary>
		internal void AwakeTree()
		{
			if (!InScene || !activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				c.AwakeOnce();
			foreach (Transform child in transform)
				child.gameObject.AwakeTree();
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			return components.OfType<T>().ToArray();
		}

		/// <summary>As in Unity, only active objects are searched, this one first.</summary>
		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy) return null;
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in transform)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Register(c);
			if (InScene && activeInHierarchy) c.AwakeOnce();
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
					Engine.Invoke(m, c, null);
				else if (value == null || ps[0].ParameterType.IsInstanceOfType(value))
					Engine.Invoke(m, c, new[] { value });
				else
					Engine.Invoke(m, c, new[] { Convert.ChangeType(value, ps[0].ParameterType) });
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// <summary>An active object in the scene with this name, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject root in Engine.Roots)
			{
				GameObject found = FindActive(root, name);
				if (found != null) return found;
			}
			return null;
		}

		private static GameObject FindActive(GameObject obj, string name)
		{
			if (!obj.activeSelf) return null;
			if (obj.name == name) return obj;
			foreach (Transform child in obj.transform)
			{
				GameObject found = FindActive(child.gameObject, name);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>
		/// Copies this object with its children and components (their fields of plain values), not
		/// yet in the scene and not yet awake.
		/// </summary>
		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name, false);
			copy.mActive = mActive;
			Transform t = copy.transform;
			t.localPosition = transform.localPosition;
			t.localRotation = transform.localRotation;
			t.localScale = transform.localScale;
			if (parent != null) t.SetParent(parent);
			for (int i = 1; i < components.Count; i++)
			{
				Component source = components[i];
				Component c = (Component)Activator.CreateInstance(source.GetType(), true);
				c.gameObject = copy;
				for (Type type = source.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
				{
					if (type == typeof(Behaviour) || type == typeof(MonoBehaviour)) continue;
					// Only value-type and string fields are copied. In Unity, references to
					// objects and assets are copied as well, and those pointing inside the cloned
					// tree are mapped to the copies. Here, reference fields are left as the new
					// instance's constructor set them.
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.FieldType.IsValueType || f.FieldType == typeof(string))
							f.SetValue(c, f.GetValue(source));
				}
				if (c is Behaviour b) b.enabled = ((Behaviour)source).enabled;
				copy.components.Add(c);
				Engine.Register(c);
			}
			foreach (Transform child in transform)
				child.gameObject.Clone(t);
			return copy;
		}
	}

	public class Component : Object
	{
		private bool awoken;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal bool IsAwake { get { return awoken; } }

		internal void AwakeOnce()
		{
			if (awoken) return;
			awoken = true;
			Engine.Call(this, "Awake");
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component, IEnumerable
	{
		private Transform mParent;
		private readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				// Unlike Unity's parent setter, which keeps the world position, this keeps
				// localPosition, so the object's world position moves with the new parent.
				SetParent(value);
				gameObject.AwakeTree();
			}
		}

		internal void SetParent(Transform value)
		{
			if (mParent != null) mParent.children.Remove(this);
			else Engine.RemoveRoot(gameObject);
			mParent = value;
			if (value != null) value.children.Add(this);
		}

		/// <summary>World position as translation only: rotations and scales are not applied here.</summary>
		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>Follows a path of child names; inactive children are found too.</summary>
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.children.Find(c => c.name == part);
				if (current == null) return null;
			}
			return current;
		}

		[Obsolete("use Find")]
		public Transform FindChild(string path)
		{
			return Find(path);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled here only stores the flag; in Unity it also calls OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time, 0);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvokes(this, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}
}
