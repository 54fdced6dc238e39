// Stands in for the Unity engine (4.x/5.x API): just the types and members that the game's code calls,
// run headless by StandInDriver. This file holds the object model: Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of everything the engine owns; compares equal to null once destroyed.</summary>
	public class Object
	{
		internal bool m_destroyed, m_destroying;
		internal string m_name;

		/// <summary>The object's name (a component's is its game object's).</summary>
		public string name
		{
			get { return this is Component c && c.m_gameObject != null ? c.m_gameObject.m_name : m_name; }
			set { if (this is Component c && c.m_gameObject != null) c.m_gameObject.m_name = value; else m_name = value; }
		}

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }

		/// <summary>Destroys the object after t seconds of game time.</summary>
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		/// <summary>Destroys the object at once.</summary>
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj, true); }

		/// <summary>Copies an object (a game object with its whole tree).</summary>
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

		/// <summary>Copies an object and places the copy.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Instantiate(original);
			Transform t = copy is GameObject go ? go.transform : (copy as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		/// <summary>Copies an object.</summary>
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		/// <summary>Copies an object and places the copy.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		/// <summary>Keeps the object's root alive through level loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_gameObject;
			if (go != null) go.transform.root.m_gameObject.m_dontDestroyOnLoad = true;
		}

		/// <summary>The first component of type T on an active object of the scene.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.s_objects)
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) return g;
				foreach (Component c in go.m_components)
					if (c is T found) return found;
			}
			return null;
		}

		/// <summary>False for null and destroyed objects.</summary>
		public static implicit operator bool(Object exists) { return exists != null; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_destroyed, bNull = (object)b == null || b.m_destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_destroyed; }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}

	/// <summary>A node of the scene: a Transform and other components.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroyOnLoad;
		/// <summary>True for a prefab template or a copy under construction: no lifecycle, not found.</summary>
		internal bool m_template;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool template)
		{
			m_name = name;
			m_template = template;
			AddComponent(typeof(Transform));
			if (!template) Engine.s_objects.Add(this);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get { return m_activeSelf && (transform.m_parent == null || transform.m_parent.m_gameObject.activeInHierarchy); }
		}

		public int layer { get; set; }

		/// <summary>Activates or deactivates the object, running OnEnable or OnDisable below it.</summary>
		public void SetActive(bool value)
		{
			if (value == m_activeSelf) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			Engine.ActivationChanged(this, was);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (c is T t) return t;
			return default(T);
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			if (activeInHierarchy) CollectInChildren(this, list);
			return list.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, List<T> list)
		{
			if (!go.m_activeSelf) return;
			foreach (Component c in go.m_components)
				if (c is T t) list.Add(t);
			foreach (Transform child in go.transform.m_children)
				CollectInChildren(child.m_gameObject, list);
		}

		internal T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		/// <summary>Adds a component; on an active object its Awake and OnEnable run at once.</summary>
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_type) == null) AddComponent(req.m_type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (!m_template) Engine.Added(c);
			return c;
		}

		/// <summary>Calls the named method on every component of this object.</summary>
		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null); }

		internal void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		/// <summary>The first active object of that name, or at that path ("A/B").</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.m_name != parts[0] || !go.activeInHierarchy) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.Find(parts[1]);
				if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
			}
			return null;
		}
	}

	/// <summary>A part of a game object.</summary>
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }

		public Transform transform { get { return m_gameObject.transform; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }

		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }

		/// <summary>Calls the named method on every component of the object.</summary>
		public void SendMessage(string methodName) { Engine.SendMessage(m_gameObject, methodName, null); }

		/// <summary>Calls the named method with the value on every component of the object.</summary>
		public void SendMessage(string methodName, object value) { Engine.SendMessage(m_gameObject, methodName, value); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public Animation animation { get { return GetComponent<Animation>(); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (value == m_enabled) return;
				m_enabled = value;
				if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
			}
		}
	}

	/// <summary>Base of the game's scripts: the engine calls their Awake, Start, Update... by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_live;

		/// <summary>Runs a coroutine to its first yield, then on every frame as its yields allow.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	/// <summary>Position, rotation and scale of a game object, and its place in the tree.</summary>
	public sealed class Transform : Component
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }

		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }

		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : Quaternion.Mul(m_parent.rotation, m_localRotation); }
			set { m_localRotation = m_parent == null ? value : Quaternion.Mul(Quaternion.Inverse(m_parent.rotation), value); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				return m_parent == null ? local : Matrix4x4.Mul(m_parent.localToWorldMatrix, local);
			}
		}

		public Vector3 forward { get { return Quaternion.Mul(rotation, Vector3.forward); } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 right
		{
			get { return Quaternion.Mul(rotation, Vector3.right); }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		/// <summary>The parent; setting it keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (value == m_parent) return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				bool was = m_gameObject.activeInHierarchy;
				SetParent(value);
				position = pos;
				rotation = rot;
				Engine.ActivationChanged(m_gameObject, was);
			}
		}

		internal void SetParent(Transform value)
		{
			m_parent?.m_children.Remove(this);
			m_parent = value;
			value?.m_children.Add(this);
		}

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		/// <summary>The child of that name, or at that path ("A/B"), active or not.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.m_children.Find(c => c.m_gameObject.m_name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) m_localRotation = Quaternion.Mul(m_localRotation, q);
			else rotation = Quaternion.Mul(q, rotation);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		public void Rotate(Vector3 axis, float angle) { m_localRotation = Quaternion.Mul(m_localRotation, Quaternion.AngleAxis(angle, axis)); }

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		internal Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_localPosition + Quaternion.Mul(m_localRotation, Vector3.Scale(m_localScale, point));
			return m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = m_parent == null ? position : m_parent.InverseTransformPoint(position);
			p = Quaternion.Mul(Quaternion.Inverse(m_localRotation), p - m_localPosition);
			return new Vector3(p.x / m_localScale.x, p.y / m_localScale.y, p.z / m_localScale.z);
		}

		public Vector3 TransformDirection(Vector3 direction) { return Quaternion.Mul(rotation, direction); }
	}
}
