using UnityEngine;

public enum DebugLogType { UI, Cutscenes }

/// <summary>
/// Debug messages tagged with the part of the game they come from.
/// </summary>
public static class Log
{
	public static void Message(string Text, DebugLogType Type)
	{
		Debug.Log("[" + Type + "] " + Text);
	}
}
