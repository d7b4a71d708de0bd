// Stand-in for HighlightingSystem's HighlightableObject: plain, written from this project's callers.
// Nothing is drawn; it holds the highlight state that the calls set (internal: src only sets it).
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    internal bool occluder;
    internal bool flashing;
    internal Color flashingColor1;
    internal Color flashingColor2;
    internal float flashingFrequency;

    public void OccluderOn() { occluder = true; }
    public void OccluderOff() { occluder = false; }

    public void FlashingOn(Color color1, Color color2, float frequency)
    {
        flashing = true;
        flashingColor1 = color1;
        flashingColor2 = color2;
        flashingFrequency = frequency;
    }

    public void FlashingOff() { flashing = false; }
}
