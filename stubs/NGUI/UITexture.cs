// Stand-in for NGUI's UITexture: plain, written from this project's callers.
using UnityEngine;

public class UITexture : UIWidget
{
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
