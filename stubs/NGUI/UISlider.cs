// Stand-in for NGUI's UISlider: plain, written from this project's callers.
using UnityEngine;

// A new value is sent as OnSliderChange(value) to the slider's receiver, the object above it. The host drags a
// slider by sending OnSliderChange to that receiver's object: the message also reaches the slider, which takes the value.
public class UISlider : MonoBehaviour
{
	float m_Value = 1f;

	public float sliderValue
	{
		get { return m_Value; }
		set
		{
			if (value == m_Value) return;
			m_Value = value;
			transform.parent.gameObject.SendMessage("OnSliderChange", value);
		}
	}

	void OnSliderChange(float value) { m_Value = value; }
}
