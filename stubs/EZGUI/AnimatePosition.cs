// Stand-in for EZ GUI's AnimatePosition: plain, written from this project's callers.
using UnityEngine;

public class AnimatePosition : EZAnimation
{
	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		return Begin(new AnimatePosition(), sub, mode, begin, dest, interp, dur, delay, startDel, del);
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay)
	{
		return Begin(new AnimatePosition(), sub, mode, Vector3.zero, dest, interp, dur, delay, null, null);
	}

	protected override Vector3 Get(Transform t) { return t.localPosition; }
	protected override void Set(Transform t, Vector3 value) { t.localPosition = value; }
}
