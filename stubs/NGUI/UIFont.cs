// Stand-in for NGUI's UIFont: plain, written from this project's callers.
// Measuring is a fixed-width estimate in font units: every character is 0.5 wide and every line
// 1 high (a label's scale then turns these into pixels). Wrapping breaks lines at spaces so no
// line is wider than the given width, and cuts words that alone are wider.
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Colored }

	const float CharWidth = 0.5f;
	const float LineHeight = 1f;

	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text))
			return Vector2.zero;
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines)
			longest = Mathf.Max(longest, line.Length);
		return new Vector2(longest * CharWidth, lines.Length * LineHeight);
	}

	// Keeps at most `lines` lines and no more than fit in `height`; returns false if text was cut.
	public bool WrapText(string text, out string finalText, float width, float height, int lines, bool encoding = false, SymbolStyle symbolStyle = SymbolStyle.None)
	{
		int perLine = Mathf.Max(1, Mathf.FloorToInt(width / CharWidth));
		int maxLines = Mathf.Min(lines, Mathf.FloorToInt(height / LineHeight));
		List<string> output = new List<string>();
		foreach (string paragraph in text.Split('\n'))
		{
			string line = "";
			foreach (string word in paragraph.Split(' '))
			{
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (candidate.Length <= perLine)
				{
					line = candidate;
					continue;
				}
				if (line.Length > 0)
					output.Add(line);
				line = word;
				while (line.Length > perLine)
				{
					output.Add(line.Substring(0, perLine));
					line = line.Substring(perLine);
				}
			}
			output.Add(line);
		}
		bool fits = output.Count <= maxLines;
		if (!fits)
			output.RemoveRange(maxLines, output.Count - maxLines);
		finalText = string.Join("\n", output);
		return fits;
	}
}
