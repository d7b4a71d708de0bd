// Stand-in for NGUI's UISlider: plain, written from this project's callers.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}
