// Part of the stand-in for the game engine: Component, Behaviour, MonoBehaviour (Invoke, coroutines),
// Renderer, Collider, Camera, yield instructions and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awakened;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.m_Transform;

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		// The object's Renderer / Collider / AudioSource, added when missing.
		public Renderer renderer => GetOrAdd<Renderer>();
		public Collider collider => GetOrAdd<Collider>();
		public AudioSource audio => GetOrAdd<AudioSource>();

		private T GetOrAdd<T>() where T : Component
		{
			T c = m_GameObject.GetComponent<T>();
			return c is null ? m_GameObject.AddComponent<T>() : c;
		}

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();

		// Called once when the component first sits on a live, active object.
		internal virtual void EngineAwake()
		{
		}

		// Resets engine state copied by Instantiate.
		internal virtual void OnCloned()
		{
			m_Awakened = false;
			m_Destroyed = false;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		internal override void EngineAwake() => EngineHost.Send(this, "Awake");

		internal override void OnCloned()
		{
			base.OnCloned();
			m_Started = false;
		}

		public void Invoke(string methodName, float time) => EngineHost.s_Invokes.Add(new EngineHost.InvokeEntry(this, methodName, Time.time + time, -1f));
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.s_Invokes.Add(new EngineHost.InvokeEntry(this, methodName, Time.time + time, Math.Max(repeatRate, 0f)));
		public void CancelInvoke(string methodName) => EngineHost.s_Invokes.RemoveAll(e => ReferenceEquals(e.m_Owner, this) && e.m_Method == methodName);

		// Runs the routine at once up to its first yield; the engine resumes it as the yielded value says.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			EngineHost.s_Coroutines.Add(co);
			EngineHost.Step(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in EngineHost.s_Coroutines.ToArray())
			{
				if (ReferenceEquals(co.m_Owner, this))
				{
					EngineHost.Finish(co);
				}
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, Routine, Request }

		internal readonly MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal Wait m_Wait;
		internal float m_ResumeAt;
		internal int m_YieldFrame;
		internal Coroutine m_WaitFor;
		internal WWW m_Request;
		internal bool m_Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Push(routine);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) => m_Seconds = seconds;
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// Holds its material; the stand-in draws nothing. `material` gives this renderer its own copy of a
	// shared material on first use, as the engine does.
	public class Renderer : Component
	{
		private Material m_Material;
		private bool m_OwnsMaterial;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; m_OwnsMaterial = false; }
		}

		public Material material
		{
			get
			{
				if (m_Material is null)
				{
					m_Material = new Material();
					m_Material.name = "Default-Material";
				}
				else if (!m_OwnsMaterial)
				{
					m_Material = new Material(m_Material);
					m_Material.name += " (Instance)";
				}
				m_OwnsMaterial = true;
				return m_Material;
			}
			set { sharedMaterial = value; }
		}

		internal override void OnCloned()
		{
			base.OnCloned();
			m_OwnsMaterial = false;
		}
	}

	public class Collider : Component
	{
	}

	public class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }

		// The first enabled camera on a live, active object tagged "MainCamera".
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(cam => cam.enabled && cam.gameObject.tag == "MainCamera");
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
