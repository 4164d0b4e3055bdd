// Part of the stand-in for the game engine: EngineHost (what the host program uses to drive the engine: scenes,
// prefabs, the frame loop, input, log), the object registry and message sending, and Application, Time, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Registry: live objects and components in creation order (destroyed entries are dropped at frame end).
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<GameObject> s_Prefabs = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Component> s_PendingAwake = new List<Component>();
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
		private static int s_PrefabDepth;
		private static int s_BatchDepth;
		private static bool s_InFrame;
		private static string s_PendingLevel;
		private static string s_DataPath;

		public static List<string> Log { get; } = new List<string>();
		public static List<Exception> Exceptions { get; } = new List<Exception>();
		public static bool EchoLog { get; set; } = true;
		public static float FrameTime { get; set; } = 1f / 30f;
		public static bool QuitRequested { get; internal set; }
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsPlayer;

		public static string DataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					s_DataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? "./data" : env);
				}
				return s_DataPath;
			}
			set { s_DataPath = Path.GetFullPath(value); }
		}

		public static void Reset()
		{
			s_InFrame = false;
			s_PendingLevel = null;
			s_PendingDestroy.Clear();
			s_BatchDepth = 0;
			s_PrefabDepth = 0;
			foreach (GameObject go in s_Objects.ToArray())
			{
				DestroyNow(go);
			}
			s_Prefabs.ForEach(MarkDestroyed);
			s_Objects.Clear();
			s_Prefabs.Clear();
			s_Components.Clear();
			s_Behaviours.Clear();
			s_PendingAwake.Clear();
			s_Invokes.Clear();
			s_Coroutines.Clear();
			s_Scenes.Clear();
			Time.Reset();
			Input.Reset();
			Log.Clear();
			Exceptions.Clear();
			QuitRequested = false;
			Application.loadedLevelName = "";
			GUI.color = Color.white;
			RenderTexture.active = null;
			AudioListener.volume = 1f;
			PlayerPrefs.Load();
		}

		public static void RegisterScene(string name, Action build) => s_Scenes.Add(new KeyValuePair<string, Action>(name, build));

		// Builds the startup objects and the first scene in one batch (Awake after both are built).
		public static void Boot(string firstScene, Action startupObjects)
		{
			Application.loadedLevelName = firstScene;
			int index = s_Scenes.FindIndex(s => s.Key == firstScene);
			Build(() =>
			{
				startupObjects?.Invoke();
				if (index >= 0)
				{
					s_Scenes[index].Value?.Invoke();
				}
			});
		}

		// Objects made inside the build (the root and anything created with new GameObject) are a prefab:
		// never awakened, updated or found; only copied by Object.Instantiate.
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			s_PrefabDepth++;
			try
			{
				GameObject root = new GameObject(name);
				build?.Invoke(root);
				return root;
			}
			finally
			{
				s_PrefabDepth--;
			}
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			s_InFrame = true;
			Time.Advance(FrameTime);
			Input.BeginFrame();
			foreach (Component c in s_Components.ToArray())
			{
				if (c is AudioSource source && !source.m_Destroyed)
				{
					source.Advance(FrameTime);
				}
			}
			for (int i = 0; i < s_Behaviours.Count; i++)
			{
				MonoBehaviour b = s_Behaviours[i];
				if (!b.m_Started && IsRunnable(b))
				{
					b.m_Started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Started && IsRunnable(b))
				{
					Send(b, "Update");
				}
			}
			RunInvokes();
			RunCoroutines(false);
			// Only a single Repaint event is raised, so OnGUI runs once per frame here, whereas
			// Unity also calls it with Layout and input events.
			Event.current = new Event { type = EventType.Repaint };
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Started && IsRunnable(b))
				{
					Send(b, "OnGUI");
				}
			}
			Event.current = null;
			RunCoroutines(true);
			while (s_PendingLevel != null)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				LoadLevelNow(level);
			}
			FlushDestroys();
			Input.EndFrame();
			Compact();
			s_InFrame = false;
		}

		public static void PressKey(KeyCode key) => Input.PressKey(key);
		public static void HoldKey(KeyCode key, bool held) => Input.HoldKey(key, held);
		public static void Click(Vector2 screenPos) => Input.Click(screenPos);

		// ---- registry ----

		internal static void Register(GameObject go)
		{
			if (s_PrefabDepth > 0)
			{
				go.m_Prefab = true;
				s_Prefabs.Add(go);
			}
			else
			{
				s_Objects.Add(go);
			}
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (!go.m_Prefab)
			{
				s_Components.Add(c);
				if (c is MonoBehaviour b)
				{
					s_Behaviours.Add(b);
				}
				s_PendingAwake.Add(c);
			}
		}

		// Awakens every live component whose object is active in the hierarchy, unless a build batch is open.
		internal static void AwakePass()
		{
			while (s_BatchDepth == 0)
			{
				List<Component> ready = s_PendingAwake.Where(c => c.m_Destroyed || c.gameObject.activeInHierarchy).ToList();
				if (ready.Count == 0)
				{
					return;
				}
				HashSet<Component> set = new HashSet<Component>(ready);
				s_PendingAwake.RemoveAll(set.Contains);
				foreach (Component c in ready)
				{
					if (c.m_Destroyed)
					{
						continue;
					}
					if (!c.gameObject.activeInHierarchy)
					{
						s_PendingAwake.Add(c);
						continue;
					}
					c.m_Awakened = true;
					c.EngineAwake();
				}
			}
		}

		private static void Build(Action build)
		{
			s_BatchDepth++;
			try
			{
				build();
			}
			finally
			{
				s_BatchDepth--;
			}
			AwakePass();
		}

		private static bool IsRunnable(MonoBehaviour b) => !b.m_Destroyed && b.m_Awakened && b.enabled && b.gameObject.activeInHierarchy;

		private static void Compact()
		{
			s_Objects.RemoveAll(go => go.m_Destroyed);
			s_Components.RemoveAll(c => c.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_PendingAwake.RemoveAll(c => c.m_Destroyed);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj)
		{
			if (!Object.IsNull(obj) && !s_PendingDestroy.Contains(obj))
			{
				s_PendingDestroy.Add(obj);
			}
		}

		private static void FlushDestroys()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object obj = s_PendingDestroy[0];
				s_PendingDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			if (obj is GameObject go)
			{
				List<GameObject> all = new List<GameObject>();
				CollectHierarchy(go, all);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						if (c is MonoBehaviour b && b.m_Awakened && !b.m_Destroyed)
						{
							Send(b, "OnDestroy");
						}
					}
				}
				Transform parent = go.transform.m_Parent;
				if (parent is not null)
				{
					parent.m_Children.Remove(go.transform);
					go.transform.m_Parent = null;
				}
				all.ForEach(MarkDestroyed);
			}
			else if (obj is Component comp)
			{
				if (comp is Transform)
				{
					// Destroying a Transform silently does nothing here, whereas Unity logs an
					// error saying that a Transform cannot be destroyed.
					return;
				}
				if (comp is MonoBehaviour b && b.m_Awakened)
				{
					Send(b, "OnDestroy");
				}
				comp.m_Destroyed = true;
				comp.gameObject.m_Components.Remove(comp);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components)
			{
				c.m_Destroyed = true;
			}
		}

		// The object and everything under it, parents before their children.
		internal static void CollectHierarchy(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_Children)
			{
				CollectHierarchy(child.gameObject, list);
			}
		}

		// ---- scenes ----

		internal static void LoadLevel(string name)
		{
			if (s_InFrame)
			{
				s_PendingLevel = name;
			}
			else
			{
				LoadLevelNow(name);
			}
		}

		private static void LoadLevelNow(string name)
		{
			int index = s_Scenes.FindIndex(s => s.Key == name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			FlushDestroys();
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.transform.m_Parent is null && !go.m_DontDestroyOnLoad)
				{
					DestroyNow(go);
				}
			}
			Compact();
			Application.loadedLevelName = name;
			Build(s_Scenes[index].Value ?? (() => { }));
			// The level number passed is the scene's position in registration order, whereas Unity
			// passes the build-settings index.
			SendToAll("OnLevelWasLoaded", index);
		}

		// ---- messages ----

		private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		// A script method by name (private or public, declared on the script or its bases) taking argCount arguments.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			if (s_Methods.TryGetValue((type, name, argCount), out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount)
					{
						found = m;
						break;
					}
				}
			}
			s_Methods[(type, name, argCount)] = found;
			return found;
		}

		// Calls a script message if the script has it; exceptions are logged and recorded, and the engine goes on.
		internal static void Send(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args.Length);
			if (m == null)
			{
				return;
			}
			try
			{
				object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (result is IEnumerator routine)
				{
					b.StartCoroutine(routine);
				}
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		// Calls a script method without arguments by name, or logs with `log` that it couldn't be called.
		internal static void SendOrLog(MonoBehaviour b, string name, Action<object> log)
		{
			if (FindMethod(b.GetType(), name, 0) == null)
			{
				log("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
			}
			else
			{
				Send(b, name);
			}
		}

		private static void SendToAll(string name, object arg)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (!b.m_Destroyed && b.m_Awakened && b.gameObject.activeInHierarchy)
				{
					Send(b, name, arg);
				}
			}
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Write(e.ToString());
		}

		internal static void Write(string line)
		{
			Log.Add(line);
			if (EchoLog)
			{
				Console.WriteLine(line);
			}
		}

		// ---- Invoke ----

		internal sealed class InvokeEntry
		{
			internal readonly MonoBehaviour m_Owner;
			internal readonly string m_Method;
			internal float m_Due;
			internal readonly float m_Rate;

			internal InvokeEntry(MonoBehaviour owner, string method, float due, float rate)
			{
				m_Owner = owner;
				m_Method = method;
				m_Due = due;
				m_Rate = rate;
			}
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.Where(e => e.m_Due <= Time.time).OrderBy(e => e.m_Due).ToList())
			{
				if (!s_Invokes.Contains(e))
				{
					continue;
				}
				if (e.m_Owner.m_Destroyed)
				{
					s_Invokes.Remove(e);
					continue;
				}
				if (e.m_Rate < 0f)
				{
					s_Invokes.Remove(e);
				}
				else
				{
					e.m_Due += e.m_Rate;
				}
				SendOrLog(e.m_Owner, e.m_Method, Debug.LogError);
			}
		}

		// ---- coroutines ----

		// Runs the coroutine until its next yield (nested IEnumerators run inside it) and records what it waits for.
		internal static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					Finish(co);
					return;
				}
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				co.m_YieldFrame = Time.frameCount;
				co.m_Wait = Coroutine.Wait.NextFrame;
				if (yielded is WaitForSeconds seconds)
				{
					co.m_Wait = Coroutine.Wait.Seconds;
					co.m_ResumeAt = Time.time + seconds.m_Seconds;
				}
				else if (yielded is WaitForEndOfFrame)
				{
					co.m_Wait = Coroutine.Wait.EndOfFrame;
				}
				else if (yielded is Coroutine other)
				{
					co.m_Wait = Coroutine.Wait.Routine;
					co.m_WaitFor = other;
				}
				else if (yielded is WWW request)
				{
					co.m_Wait = Coroutine.Wait.Request;
					co.m_Request = request;
				}
				return;
			}
		}

		internal static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done)
				{
					continue;
				}
				if (co.m_Owner.m_Destroyed)
				{
					Finish(co);
					continue;
				}
				bool ready;
				if (endOfFrame)
				{
					ready = co.m_Wait == Coroutine.Wait.EndOfFrame;
				}
				else
				{
					ready = co.m_Wait != Coroutine.Wait.EndOfFrame && co.m_YieldFrame < Time.frameCount
						&& (co.m_Wait != Coroutine.Wait.Seconds || Time.time >= co.m_ResumeAt)
						&& (co.m_Wait != Coroutine.Wait.Routine || co.m_WaitFor.m_Done)
						&& (co.m_Wait != Coroutine.Wait.Request || co.m_Request.isDone);
				}
				if (ready)
				{
					Step(co);
				}
			}
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		// EngineHost.DataPath, created on demand.
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(EngineHost.DataPath);
				return EngineHost.DataPath;
			}
		}

		public static RuntimePlatform platform => EngineHost.Platform;

		// At the end of the frame, or at once when called outside a frame.
		public static void LoadLevel(string name) => EngineHost.LoadLevel(name);

		// Saves the preferences, as the engine does on quit, and tells the host to stop.
		public static void Quit()
		{
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float step)
		{
			frameCount++;
			// deltaTime is always the fixed FrameTime times timeScale, whereas Unity's is the
			// measured frame duration times timeScale.
			deltaTime = step * timeScale;
			time += deltaTime;
			// This advances by the fixed step each frame rather than by the real clock that
			// Unity's realtimeSinceStartup follows.
			realtimeSinceStartup += step;
		}

		internal static void Reset()
		{
			deltaTime = 0f;
			time = 0f;
			realtimeSinceStartup = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	// Lines go to EngineHost.Log (and standard output when EngineHost.EchoLog is set).
	public static class Debug
	{
		public static void Log(object message) => EngineHost.Write(Text(message));
		/// <summary>
		/// Warnings and errors become plain lines prefixed "Warning: " and "Error: ", whereas Unity
		/// keeps the message and marks its log type instead.
		/// </summary>
		public static void LogWarning(object message) => EngineHost.Write("Warning: " + Text(message));
		public static void LogError(object message) => EngineHost.Write("Error: " + Text(message));
		private static string Text(object message) => message == null ? "Null" : message.ToString();
	}
}

namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.Events
{
}
