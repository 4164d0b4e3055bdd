// Part of the stand-in for the game engine: Input, fed by the host (EngineHost.PressKey/HoldKey/Click) and
// advanced by the frame loop. On touch platforms a click is also a one-finger touch.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		LeftControl = 306,
		LeftAlt = 308
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
		private static readonly Queue<Vector2> s_PendingClicks = new Queue<Vector2>();
		private static bool s_MouseDown;
		private static bool s_MouseUp;
		private static bool s_UpNextFrame;
		private static Vector2 s_ClickAt;
		private static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
		public static bool GetKey(KeyCode key) => s_Held.Contains(key) || s_Down.Contains(key);
		/// <summary>
		/// Only button 0 is ever reported, and any other button always gives false, where Unity
		/// also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonUp(int button) => button == 0 && s_MouseUp;
		public static int touchCount => s_Touches.Length;
		public static Touch[] touches => (Touch[])s_Touches.Clone();
		public static Touch GetTouch(int index) => s_Touches[index];
		internal static void PressKey(KeyCode key) => s_PendingDown.Add(key);

		internal static void HoldKey(KeyCode key, bool held)
		{
			if (!held)
			{
				s_Held.Remove(key);
			}
			else if (s_Held.Add(key))
			{
				s_PendingDown.Add(key);
			}
		}

		internal static void Click(Vector2 screenPos)
		{
			s_PendingClicks.Enqueue(screenPos);
			mousePosition = new Vector3(screenPos.x, screenPos.y, 0f);
		}

		// Pressed keys go down for this frame; a click goes down this frame and up the next.
		internal static void BeginFrame()
		{
			s_Down.UnionWith(s_PendingDown);
			s_PendingDown.Clear();
			s_MouseUp = s_UpNextFrame;
			s_UpNextFrame = false;
			s_MouseDown = false;
			if (!s_MouseUp && s_PendingClicks.Count > 0)
			{
				s_ClickAt = s_PendingClicks.Dequeue();
				mousePosition = new Vector3(s_ClickAt.x, s_ClickAt.y, 0f);
				s_MouseDown = true;
				s_UpNextFrame = true;
			}
			bool touchPlatform = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
			if (touchPlatform && (s_MouseDown || s_MouseUp))
			{
				s_Touches = new Touch[] { new Touch { position = s_ClickAt, phase = s_MouseDown ? TouchPhase.Began : TouchPhase.Ended } };
			}
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
			s_MouseDown = false;
			s_MouseUp = false;
			s_Touches = new Touch[0];
		}

		internal static void Reset()
		{
			EndFrame();
			s_Held.Clear();
			s_PendingDown.Clear();
			s_PendingClicks.Clear();
			s_UpNextFrame = false;
			mousePosition = Vector3.zero;
		}
	}
}
