// Stand-in for Unity's Application, Time, Input, Screen, Debug and settings classes: plain, written from this project's callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback m_LogCallback;

		/// <summary>
		/// Fixed values: Unity gives true for isEditor inside the editor and false for isPlaying in
		/// edit mode, while here they never change.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get; private set; } = Directory.GetCurrentDirectory();
		public static string streamingAssetsPath { get; private set; } = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");

		// Not Unity API: the host or a test points the data folders at its own folder.
		public static void SetDataFolder(string dir)
		{
			persistentDataPath = dir;
			streamingAssetsPath = Path.Combine(dir, "StreamingAssets");
			Directory.CreateDirectory(dir);
		}

		// The level loads at the end of the frame; an asynchronous load is no different here.
		public static void LoadLevel(string name) { EngineLoop.m_PendingLevel = name; }
		public static void LoadLevelAsync(string name) { EngineLoop.m_PendingLevel = name; }

		public static void Quit() { EngineLoop.QuitRequested = true; }
		/// <summary>
		/// Only logs the address, where Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void RegisterLogCallback(LogCallback handler) { m_LogCallback = handler; }

		public static void CaptureScreenshot(string filename, int superSize)
		{
			// Encodes a new texture of the screen's size times superSize, not what was drawn,
			// unlike Unity, which captures the rendered frame.
			Texture2D shot = new Texture2D(Screen.width * Math.Max(superSize, 1), Screen.height * Math.Max(superSize, 1), TextureFormat.RGB24, false);
			File.WriteAllBytes(filename, shot.EncodeToPNG());
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		internal static void LogException(Exception e) { Write(LogType.Exception, e); }
		/// <summary>
		/// Only logs a line, where Unity pauses the editor.
		/// </summary>
		public static void Break() { Write(LogType.Log, "Debug.Break"); }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.m_LogCallback?.Invoke(text, Environment.StackTrace, type);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale = 1f;
		internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; }
		internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1f; }
	}

	public enum KeyCode { None, A, G, K, M, P, Space, Escape, LeftArrow, RightArrow, KeypadEnter, F3, F4, F5, F6, F7, F8 }

	// What the host sets for the coming frame (Press*, SetAxis, SetMouse) is read back by the game through Unity's calls.
	public static class Input
	{
		static HashSet<KeyCode> m_Down = new HashSet<KeyCode>(), m_Up = new HashSet<KeyCode>();
		static HashSet<string> m_Buttons = new HashSet<string>();
		static Dictionary<string, float> m_Axes = new Dictionary<string, float>();
		static bool m_MouseDown;

		public static Vector3 mousePosition { get; private set; }
		internal static string inputString = "";

		public static bool GetKeyDown(KeyCode key) { return m_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return m_Up.Contains(key); }
		public static bool GetButtonDown(string name) { return m_Buttons.Contains(name); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && m_MouseDown; }
		public static float GetAxis(string name) { return m_Axes.TryGetValue(name, out float v) ? v : 0f; }
		/// <summary>
		/// Both return the value the host set, while Unity smooths GetAxis for keyboard axes and
		/// leaves GetAxisRaw unsmoothed.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static string[] GetJoystickNames() { return m_Joysticks; }
		static string[] m_Joysticks = new string[0];

		public static void PlugJoystick(string name) { m_Joysticks = new[] { name }; }
		public static void PressKey(KeyCode key) { m_Down.Add(key); }
		public static void PressButton(string name) { m_Buttons.Add(name); }
		public static void SetAxis(string name, float value) { m_Axes[name] = value; }
		public static void SetMousePosition(float x, float y) { mousePosition = new Vector3(x, y, 0); }
		public static void PressMouse() { m_MouseDown = true; }
		public static void TypeText(string text) { inputString += text; }

		internal static void Reset()
		{
			EndFrame();
			EndFrame();
			m_Joysticks = new string[0];
		}

		// A key pressed this frame is up the next; buttons, axes, clicks and typed text last one frame.
		internal static void EndFrame()
		{
			m_Up = m_Down;
			m_Down = new HashSet<KeyCode>();
			m_Buttons.Clear();
			m_Axes.Clear();
			m_MouseDown = false;
			inputString = "";
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen = true;
		public static bool showCursor = true;

		public static Resolution[] resolutions
		{
			get
			{
				// A fixed list, where Unity lists the display's supported modes.
				return new[] { new Resolution { width = 1024, height = 576 }, new Resolution { width = 1024, height = 768 },
					new Resolution { width = 1280, height = 720 },
					new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 } };
			}
		}

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
		internal static int m_Level = 3;
		public static void SetQualityLevel(int index) { m_Level = index; }
	}

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static FogMode fogMode;
		public static float fogStartDistance, fogEndDistance;
	}

	public struct LayerMask
	{
		static readonly List<string> m_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		// Built-in layers as in Unity; a user layer gets the next free number from 8 on first ask.
		public static int NameToLayer(string name)
		{
			// Unity returns -1 for an unknown name, but here the name is added and numbered, so
			// the first new name gets 8.
			if (!m_Names.Contains(name)) m_Names.Add(name);
			return m_Names.IndexOf(name);
		}
	}
}
