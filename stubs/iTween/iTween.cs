// Stand-in for iTween's iTween: plain, written from this project's callers.
// Each call adds one iTween component to the target, which eases the value over "time" seconds
// in its Update (Time.deltaTime). Keys read: amount (MoveBy/RotateBy/ScaleBy), scale (ScaleTo/
// ScaleFrom), time, easetype (default linear), looptype (default none), space (MoveBy, default
// Self), oncomplete and oncompletetarget (default the target), sent by SendMessage when a
// non-looping tween ends. RotateBy's amount counts whole turns; ScaleBy's multiplies the scale.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInBack, easeOutBack, easeInCirc, easeOutCirc, easeInOutCirc, easeInOutSine, easeInOutBounce }
	public enum LoopType { none, pingPong }

	enum Kind { Move, Rotate, Scale }

	Kind kind;
	Vector3 from, to, moved;
	float time, elapsed;
	bool selfSpace;
	EaseType easeType;
	LoopType loopType;
	string onComplete;
	GameObject onCompleteTarget;

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move, Vector3.zero, (Vector3)args["amount"]);
	}

	public static void RotateBy(GameObject target, Hashtable args)
	{
		Vector3 angles = target.transform.localEulerAngles;
		Launch(target, args, Kind.Rotate, angles, angles + (Vector3)args["amount"] * 360f);
	}

	public static void ScaleBy(GameObject target, Hashtable args)
	{
		Vector3 s = target.transform.localScale, a = (Vector3)args["amount"];
		Launch(target, args, Kind.Scale, s, new Vector3(s.x * a.x, s.y * a.y, s.z * a.z));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Scale, target.transform.localScale, (Vector3)args["scale"]);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Scale, (Vector3)args["scale"], target.transform.localScale);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, Vector3 from, Vector3 to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.from = from;
		tween.to = to;
		// A missing time gives 0 here, so the tween ends on its first Update; iTween's own default
		// is one second.
		tween.time = System.Convert.ToSingle(args["time"]);
		// Real iTween eases with easeOutExpo when no easetype is given; this stub moves linearly.
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.loopType = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween.selfSpace = !args.Contains("space") || (Space)args["space"] == Space.Self;
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
		tween.Apply(0f);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float p = time > 0f ? elapsed / time : 1f;
		if (loopType == LoopType.pingPong)
		{
			p %= 2f;
			Apply(Ease(p > 1f ? 2f - p : p));
			return;
		}
		if (p < 1f)
		{
			Apply(Ease(p));
			return;
		}
		Apply(1f);
		enabled = false;
		Destroy(this);
		if (onComplete != null)
			onCompleteTarget.SendMessage(onComplete);
	}

	void Apply(float eased)
	{
		Vector3 value = from + (to - from) * eased;
		if (kind == Kind.Scale)
			transform.localScale = value;
		else if (kind == Kind.Rotate)
			transform.localEulerAngles = value;
		else
		{
			Vector3 step = value - moved;
			moved = value;
			transform.position += selfSpace ? transform.TransformDirection(step) : step;
		}
	}

	// Robert Penner's easing equations on a 0..1 progress.
	float Ease(float t)
	{
		switch (easeType)
		{
			case EaseType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
			case EaseType.easeOutBack: t -= 1f; return t * t * (2.70158f * t + 1.70158f) + 1f;
			case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: t -= 1f; return Mathf.Sqrt(1f - t * t);
			case EaseType.easeInOutCirc: return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (1f + Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f))) / 2f;
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
			case EaseType.easeInOutBounce: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
			default: return t;
		}
	}

	static float BounceOut(float t)
	{
		if (t < 1f / 2.75f)
			return 7.5625f * t * t;
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
