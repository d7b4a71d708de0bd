/*
 * Looks up footstep timing for each clip the animation controller starts, and plays the current
 * sound set whenever that clip crosses a step. Clips with no FootstepInfo produce no footsteps.
 * The current set is the first entry in SoundSets.
 */
using UnityEngine;
using System.Collections.Generic;

public class FootstepsManager : MonoBehaviour
{
	private void Awake()
	{
		this.InfoMap = new Dictionary<string, FootstepInfo>();
		foreach (FootstepInfo footstepInfo in this.Info)
		{
			this.InfoMap.Add(footstepInfo.AnimationName, footstepInfo);
		}
		this.CurrentSoundSet = this.SoundSets[0];
	}

	public void PlayAnimation(string AnimName, AnimationState AnimState)
	{
		this.CurrentInfo = null;
		this.CurrentAnimState = null;
		FootstepInfo currentInfo;
		if (this.InfoMap.TryGetValue(AnimName, out currentInfo))
		{
			this.CurrentInfo = currentInfo;
			this.CurrentInfo.Reset();
			this.CurrentAnimState = AnimState;
		}
	}

	private void Update()
	{
		// Clip time keeps growing past the clip length because it is advanced by hand, so the
		// modulo folds it into one cycle. For example, time 2.3 on a 1.0 s clip is checked as 0.3.
		if (this.CurrentInfo != null && this.CurrentInfo.UpdateAnim(this.CurrentAnimState.time % this.CurrentAnimState.length))
		{
			this.CurrentSoundSet.Play();
		}
	}

	public FootstepSoundSet[] SoundSets;

	public FootstepInfo[] Info;

	protected FootstepInfo CurrentInfo;

	protected FootstepSoundSet CurrentSoundSet;

	protected AnimationState CurrentAnimState;

	protected Dictionary<string, FootstepInfo> InfoMap;
}
