// Stand-in for EZ GUI's EZAnimator: plain, written from this project's callers.
// One EZAnimator lives on its own kept GameObject and advances every running EZAnimation each frame.
using System.Collections.Generic;
using UnityEngine;

public class EZAnimator : MonoBehaviour
{
	static EZAnimator current;
	readonly List<EZAnimation> animations = new List<EZAnimation>();

	public static EZAnimator instance
	{
		get
		{
			if (!current)
			{
				GameObject go = new GameObject("EZAnimator");
				DontDestroyOnLoad(go);
				current = go.AddComponent<EZAnimator>();
			}
			return current;
		}
	}

	internal void Add(EZAnimation anim)
	{
		animations.Add(anim);
	}

	public void StopAll()
	{
		foreach (EZAnimation anim in animations)
			anim.Stop();
		animations.Clear();
	}

	void Update()
	{
		foreach (EZAnimation anim in animations.ToArray())
			anim.Step(Time.deltaTime);
		animations.RemoveAll(anim => !anim.running);
	}
}
