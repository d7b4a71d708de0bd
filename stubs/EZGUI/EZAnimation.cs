// Stand-in for EZ GUI's EZAnimation: plain, written from this project's callers.
// Each animation eases one Vector3 of its subject's transform; EZAnimator's Update advances it by
// Time.deltaTime. By adds the amount to the value found at the start, To goes from that value,
// FromTo from the given one. The value is set when the delay has passed.
using UnityEngine;

public abstract class EZAnimation
{
	public enum ANIM_MODE { By, FromTo, To }

	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	public bool running { get; private set; }

	GameObject subject;
	ANIM_MODE mode;
	Vector3 start, end;
	Interpolator interpolator;
	float duration, delay, elapsed;
	bool started;
	CompletionDelegate startDelegate, completionDelegate;

	protected abstract Vector3 Get(Transform t);
	protected abstract void Set(Transform t, Vector3 value);

	public object GetSubject()
	{
		return subject;
	}

	public void Stop()
	{
		running = false;
	}

	protected static T Begin<T>(T anim, GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) where T : EZAnimation
	{
		anim.subject = sub;
		anim.mode = mode;
		anim.start = begin;
		anim.end = dest;
		anim.interpolator = interp;
		anim.duration = dur;
		anim.delay = delay;
		anim.startDelegate = startDel;
		anim.completionDelegate = del;
		anim.running = true;
		EZAnimator.instance.Add(anim);
		if (delay <= 0f)
			anim.Start();
		return anim;
	}

	void Start()
	{
		started = true;
		if (mode != ANIM_MODE.FromTo)
			start = Get(subject.transform);
		if (mode == ANIM_MODE.By)
			end = start + end;
		Set(subject.transform, start);
		if (startDelegate != null)
			startDelegate(this);
	}

	internal void Step(float deltaTime)
	{
		if (!running)
			return;
		if (!subject)
		{
			running = false;
			return;
		}
		elapsed += deltaTime;
		if (elapsed < delay)
			return;
		if (!started)
			Start();
		float t = elapsed - delay;
		if (t < duration)
		{
			Set(subject.transform, new Vector3(interpolator(t, start.x, end.x - start.x, duration),
				interpolator(t, start.y, end.y - start.y, duration), interpolator(t, start.z, end.z - start.z, duration)));
			return;
		}
		Set(subject.transform, end);
		running = false;
		if (completionDelegate != null)
			completionDelegate(this);
	}

	// Robert Penner's easing equations: time runs 0..duration, the value start..start+delta.
	public static float backIn(float t, float b, float c, float d)
	{
		t /= d;
		return c * t * t * (2.70158f * t - 1.70158f) + b;
	}

	public static float backOut(float t, float b, float c, float d)
	{
		t = t / d - 1f;
		return c * (t * t * (2.70158f * t + 1.70158f) + 1f) + b;
	}

	public static float circInOut(float t, float b, float c, float d)
	{
		t /= d / 2f;
		if (t < 1f)
			return -c / 2f * (Mathf.Sqrt(1f - t * t) - 1f) + b;
		t -= 2f;
		return c / 2f * (Mathf.Sqrt(1f - t * t) + 1f) + b;
	}

	public static float cubicInOut(float t, float b, float c, float d)
	{
		t /= d / 2f;
		if (t < 1f)
			return c / 2f * t * t * t + b;
		t -= 2f;
		return c / 2f * (t * t * t + 2f) + b;
	}

	public static float sinusInOut(float t, float b, float c, float d)
	{
		return -c / 2f * (Mathf.Cos(Mathf.PI * t / d) - 1f) + b;
	}
}
