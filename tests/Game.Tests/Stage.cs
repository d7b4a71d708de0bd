using System;
using System.Collections.Generic;
using UnityEngine;

// Starts the program as the host does and begins a new game, whose scene also holds what a test puts there
// the way a scene file would (hotspots with their graphs): a graph is a file of Graphs/ read as a TextAsset.
static class Stage
{
	public static string Data;

	public static void NewGame(Action Extras)
	{
		Data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Game.Tests", Guid.NewGuid().ToString("N"));
		Fresh.Statics();
		Program.Start(Data);
		Reader.Lines.Clear();
		EngineLoop.SceneBuilder = Name =>
		{
			Scenes.Build(Name);
			if (Name != "Scene5") return;
			// Who the player is, as a scene sets him up: the graphs' lines are his (Character 0).
			((PlayerCharacter)UnityEngine.Object.FindObjectOfType(typeof(PlayerCharacter))).GetComponent<Character>().Char = PublicConstants.Character.PurplePatriot;
			new GameObject("Reader", typeof(Reader));
			Extras();
		};
		Program.Frames(1f);
		Program.Command("send NewGameButton OnClick");
		Program.Command("mouse 640 360");
		Program.Frames(1f);
	}

	public static TextAsset Graph(string File)
	{
		return new TextAsset(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Graphs", File)));
	}

	// A hotspot on the floor, a unit box, with an action script (HotspotAction with a ConversationText) per graph.
	public static Hotspot Hotspot(string Name, Vector3 At, params (Type Script, HotspotAction.ActionType Action, string Graph)[] Actions)
	{
		GameObject Go = new GameObject(Name, typeof(Hotspot), typeof(Collider), typeof(HighlightableObject));
		Go.transform.position = At + new Vector3(0, 0.5f, 0);
		foreach ((Type Script, HotspotAction.ActionType Action, string Graph) A in Actions)
		{
			HotspotAction H = (HotspotAction)Go.AddComponent(A.Script);
			H.Action = A.Action;
			H.GetType().GetField("ConversationText").SetValue(H, Graph(A.Graph));
		}
		Hotspot Spot = Go.GetComponent<Hotspot>();
		Spot.DisplayName = Name;
		HotspotManager M = (HotspotManager)UnityEngine.Object.FindObjectOfType(typeof(HotspotManager));
		M.Hotspots = new List<Hotspot>(M.Hotspots ?? new Hotspot[0]) { Spot }.ToArray();
		return Spot;
	}

	// What the game logs to the console while Run runs.
	public static string Log(Action Run)
	{
		System.IO.StringWriter Log = new System.IO.StringWriter();
		System.IO.TextWriter Console = System.Console.Out;
		System.Console.SetOut(Log);
		try { Run(); }
		finally { System.Console.SetOut(Console); }
		return Log.ToString();
	}

	// Points the mouse at a place in the world, as seen by the scene's camera.
	public static void Point(Vector3 At)
	{
		Vector3 P = CameraManager.GetInstance().GetCurrentCamera().GetCamera().WorldToScreenPoint(At);
		Program.Command(FormattableString.Invariant($"mouse {P.x} {P.y}"));
	}

	// Clicks a hotspot standing at a place on the floor and lets the game run on for a while.
	public static void Click(Vector3 At, float Seconds)
	{
		Point(At + new Vector3(0, 0.5f, 0));
		Program.Command("frames 2");
		Program.Command("click");
		Program.Frames(Seconds);
	}
}

// Notes each line that the conversation panel shows, in order, as a player reads them.
class Reader : MonoBehaviour
{
	public static List<string> Lines = new List<string>();
	string Last = "";

	void LateUpdate()
	{
		UILabel L = ConversationPanel.GetInstance().DialogueLabel;
		string S = L.gameObject.activeInHierarchy ? L.text.Substring(L.text.LastIndexOf(']') + 1) : "";
		if (S != "" && S != Last) Lines.Add(S);
		Last = S;
	}
}
