// Stand-in for EZ GUI's AnimateScale: plain, written from this project's callers.
using UnityEngine;

public class AnimateScale : EZAnimation
{
	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		return Begin(new AnimateScale(), sub, mode, begin, dest, interp, dur, delay, startDel, del);
	}

	protected override Vector3 Get(Transform t) { return t.localScale; }
	protected override void Set(Transform t, Vector3 value) { t.localScale = value; }
}
