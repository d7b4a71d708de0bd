// Stand-in for NGUI's UIWidget: plain, written from this project's callers.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { BottomLeft, BottomRight }

	public Color color = Color.white;
	public Pivot pivot;
	public Material material;
	public Texture mainTexture;

	public Transform cachedTransform { get { return transform; } }
}
