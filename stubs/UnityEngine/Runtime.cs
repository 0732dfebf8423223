// Stand-in for UnityEngine's Time, Application, Debug, SystemInfo, Resources, Screen and Input:
// simulated time, the desktop and window sizes, and the mouse and keys the start program feeds in.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
		public static int frameCount;
		internal static void BeginFrame()
		{
			// Each frame advances by a fixed step of timeScale over targetFrameRate (30 when
			// unset), not by measured wall-clock time as in Unity; at 60 fps and timeScale 1,
			// deltaTime is about 0.0167.
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
			deltaTime = timeScale / fps;
			time += deltaTime;
			frameCount++;
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		/// <summary>
		/// Always WindowsPlayer, whatever the host, where Unity reports the actual platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static string dataPath = ".";
		public static string persistentDataPath = ".";
		public static void LoadLevel(string name) { Engine.QueueLevel(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.QueueLevel(name, true); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public static class SystemInfo
	{
		/// <summary>Stable on one machine: a hash of the machine and user names.</summary>
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant(); }
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Unloads nothing and returns an operation that is already done.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static Resolution currentResolution = new Resolution { width = 1280, height = 800 };
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen;
		public static bool showCursor = true;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3], buttonsBefore = new bool[3];
		static bool[] buttonsNow = new bool[3];
		static HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
		static float scroll, scrollNow;

		public static Vector3 mousePosition;
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index), "no touches on this player"); }

		/// <summary>For the start program: what the mouse and keys do from the next frame on.</summary>
		public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		public static void Scroll(float amount) { scroll += amount; }

		internal static void BeginFrame()
		{
			Array.Copy(buttonsNow, buttonsBefore, 3);
			buttonsNow = (bool[])buttons.Clone();
			heldBefore.Clear(); heldBefore.UnionWith(keysNow);
			keysNow = new HashSet<KeyCode>(held);
			scrollNow = scroll; scroll = 0f;
		}

		public static bool GetMouseButton(int button) { return buttonsNow[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsNow[button] && !buttonsBefore[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttonsNow[button] && buttonsBefore[button]; }
		public static bool GetKey(KeyCode key) { return keysNow.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysNow.Contains(key) && !heldBefore.Contains(key); }
		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in keysNow) if (!heldBefore.Contains(k)) return true;
				for (int i = 0; i < 3; i++) if (GetMouseButtonDown(i)) return true;
				return false;
			}
		}
		public static float GetAxis(string axis)
		{
			// Horizontal jumps straight to -1, 0 or 1 without Unity's smoothing, and any other
			// axis gives 0 here, where Unity throws for an axis that is not set up.
			if (axis == "Mouse ScrollWheel") return scrollNow;
			if (axis != "Horizontal") return 0f;
			float v = 0f;
			if (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow)) v += 1f;
			if (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow)) v -= 1f;
			return v;
		}
	}

	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, Repaint, Layout, Used }

	public class Event
	{
		public static Event current = new Event();
		public Vector2 mousePosition;
		public EventType type = EventType.Repaint;
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag || type == EventType.MouseMove; } }
		public void Use() { type = EventType.Used; }
	}
}
