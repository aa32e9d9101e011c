// Stand-in for the Unity engine (not Unity's code): objects, components, transforms and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_Destroyed;

		// False for null and for an object that has been destroyed, as in Unity.
		public static implicit operator bool(Object o) { return o != null && !o.m_Destroyed; }

		public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Engine.Clone(original, position); }
		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

		internal Object Copy() { return (Object)MemberwiseClone(); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_Prefab;

		public Transform transform { get; internal set; }
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		// Of the component types only RectTransform is used: it becomes the transform. Made while the
		// host builds a prefab, an object is kept out of the scene until instantiated.
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_Prefab = Engine.s_Prefab;
			if (!m_Prefab)
				Engine.s_Objects.Add(this);
			transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(transform);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Required components are not added here, unlike Unity, which adds those named by
			// RequireComponent.
			T c = new T();
			Attach(c);
			Engine.Added(c);
			return c;
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			m_Components.Add(c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }

		public void SetActive(bool value)
		{
			if (m_Active == value)
				return;
			m_Active = value;
			// Deactivating only clears the flag here, unlike Unity, which calls OnDisable.
			if (value && activeInHierarchy)
				Engine.Enable(this);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.s_Objects)
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal bool m_Awake, m_Started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		// Called on a fresh copy made by Instantiate, before references are pointed at the copies.
		internal virtual void OnClone() { m_Awake = m_Started = false; }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(string methodName)
		{
			Engine.Resume(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		}
	}

	public sealed class WaitForSeconds
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public enum Space { World, Self }

	// World position and facing; moving a parent moves its children, turning it does not.
	public class Transform : Component
	{
		Vector3 m_Position;
		Vector3 m_Forward = Vector3.forward, m_Up = Vector3.up;
		Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		public Vector3 position
		{
			get { return m_Position; }
			set { Shift(value - m_Position); }
		}

		void Shift(Vector3 delta)
		{
			m_Position += delta;
			foreach (Transform child in m_Children)
				child.Shift(delta);
		}

		public Vector3 forward
		{
			get { return m_Forward; }
			set
			{
				Vector3 f = value.normalized;
				if (f == Vector3.zero)
					return;
				Vector3 r = Vector3.Cross(Vector3.up, f);
				m_Forward = f;
				m_Up = Vector3.Cross(f, r.sqrMagnitude < 1e-8f ? Vector3.right : r.normalized);
			}
		}

		public Vector3 up => m_Up;
		public Vector3 right => Vector3.Cross(m_Up, m_Forward);

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				axis = right * axis.x + m_Up * axis.y + m_Forward * axis.z;
			axis = axis.normalized;
			m_Forward = Vector3.Rotate(m_Forward, axis, angle * Mathf.Deg2Rad);
			m_Up = Vector3.Rotate(m_Up, axis, angle * Mathf.Deg2Rad);
		}

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				m_Parent?.m_Children.Remove(this);
				m_Parent = value;
				value?.m_Children.Add(this);
			}
		}

		public int childCount => m_Children.Count;
		public Transform GetChild(int index) { return m_Children[index]; }

		internal override void OnClone()
		{
			base.OnClone();
			m_Parent = null;
			m_Children = new List<Transform>();
		}
	}

	public class RectTransform : Transform { }
}
