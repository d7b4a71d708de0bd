// The start: plays Unity's part for the game's scripts. It points the data folders at --data DIR (--gamepad plugs in
// a controller, which the game looks for when it starts), loads the first
// scene (one object holding InitScene), then reads commands from standard input, one a line, each followed by a
// frame, and prints what the game logs:
//   key K | button NAME | axis NAME V | type TEXT   (for one frame)     mouse X Y | click (at the mouse position)
//   send OBJECT MESSAGE (as NGUI sends OnClick, OnHover...)        wait SECONDS | frames N
//   list (active objects; label texts, where characters are, sounds playing) | quit   End of input also quits.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1f / 30f;

	public static int Main(string[] args)
	{
		string data = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PointAndClick");
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--data") data = System.IO.Path.GetFullPath(args[i + 1]);
		Start(data);
		if (Array.IndexOf(args, "--gamepad") >= 0) Input.PlugJoystick("Gamepad");
		Frames(1f);
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
			if (!Command(line.Trim())) break;
		return 0;
	}

	public static void Start(string dataFolder)
	{
		EngineLoop.Reset();
		// The pointer starts in the middle of the screen, where a player leaves it.
		Input.SetMousePosition(Screen.width / 2, Screen.height / 2);
		Application.SetDataFolder(dataFolder);
		EngineLoop.SceneBuilder = Scenes.Build;
		EngineLoop.LoadScene("Init");
	}

	public static void Frames(float seconds)
	{
		for (float t = 0; t < seconds && !EngineLoop.QuitRequested; t += FrameTime) EngineLoop.RunFrame(FrameTime);
	}

	// Runs one command and the frame after it; false when the host should stop.
	public static bool Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		CultureInfo c = CultureInfo.InvariantCulture;
		switch (w[0])
		{
			case "quit": return false;
			case "wait": Frames(float.Parse(w[1], c)); return true;
			case "frames": for (int i = int.Parse(w[1]); i > 0; i--) EngineLoop.RunFrame(FrameTime); return true;
			case "list": Scenes.List(); return true;
			case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1], true)); break;
			case "button": Input.PressButton(w[1]); break;
			case "axis": Input.SetAxis(w[1], float.Parse(w[2], c)); break;
			case "mouse": Input.SetMousePosition(float.Parse(w[1], c), float.Parse(w[2], c)); break;
			case "click": Input.PressMouse(); break;
			case "type": Input.TypeText(line.Substring(line.IndexOf(' ') + 1)); break;
			case "send":
				GameObject target = Scenes.Find(w[1]);
				if (target == null) Console.WriteLine("no active object " + w[1]);
				else target.BroadcastMessage(w[2], w.Length > 3 ? Scenes.Argument(w[3]) : null);
				break;
			default: Console.WriteLine("unknown command: " + line); return true;
		}
		EngineLoop.RunFrame(FrameTime);
		return true;
	}
}
