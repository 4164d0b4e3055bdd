// Part of the stand-in for the game engine: GameObject (components, activity, tags) and Transform (hierarchy,
// position = parent's position + localPosition; parents' rotation and scale are ignored).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Prefab;
		internal bool m_DontDestroyOnLoad;

		/// <summary>
		/// Any string is stored here, while Unity throws when a tag that is not defined in the
		/// project is assigned.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			EngineHost.Register(this);
			m_Transform = new Transform();
			EngineHost.Attach(this, m_Transform);
		}

		public Transform transform => m_Transform;
		public bool activeSelf => m_ActiveSelf;

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = m_Transform.m_Parent;
				return m_ActiveSelf && (parent is null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			m_ActiveSelf = value;
			if (value)
			{
				EngineHost.AwakePass();
			}
			else
			{
				foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>(true))
				{
					b.StopAllCoroutines();
				}
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public Component GetComponent(string typeName)
		{
			foreach (Component c in m_Components)
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == typeName)
					{
						return c;
					}
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T t)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				CollectInChildren(this, includeInactive, found);
			}
			return found.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.m_ActiveSelf)
			{
				return;
			}
			foreach (Component c in go.m_Components)
			{
				if (c is T t)
				{
					found.Add(t);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children)
			{
				CollectInChildren(child.gameObject, includeInactive, found);
			}
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			EngineHost.Attach(this, c);
			EngineHost.AwakePass();
			return c;
		}

		// The first live, active object with the tag.
		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null here, and an empty array from
			// FindGameObjectsWithTag, unlike Unity, which throws.
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		// Every live, active object with the tag.
		public static GameObject[] FindGameObjectsWithTag(string tag) => FindObjectsOfType<GameObject>().Where(go => go.tag == tag).ToArray();

		// The first live, active object with the name.
		public static GameObject Find(string name) => FindObjectsOfType<GameObject>().FirstOrDefault(go => go.name == name);
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			get { return m_Parent is null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent is null ? value : value - m_Parent.position; }
		}

		// Setting the parent keeps the world position, as the engine does.
		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}

		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			if (m_Parent is not null)
			{
				m_Parent.m_Children.Remove(this);
			}
			m_Parent = newParent;
			if (newParent is not null)
			{
				newParent.m_Children.Add(this);
			}
			position = world;
			EngineHost.AwakePass();
		}

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws its own UnityException.
		/// </summary>
		public Transform GetChild(int index) => m_Children[index];
	}
}
