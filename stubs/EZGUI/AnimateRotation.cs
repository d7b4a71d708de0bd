// Stand-in for EZ GUI's AnimateRotation: plain, written from this project's callers.
using UnityEngine;

public class AnimateRotation : EZAnimation
{
	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		return Begin(new AnimateRotation(), sub, mode, Vector3.zero, dest, interp, dur, delay, startDel, del);
	}

	protected override Vector3 Get(Transform t) { return t.localEulerAngles; }
	protected override void Set(Transform t, Vector3 value) { t.localEulerAngles = value; }
}
