/*
 * Holds footstep timing for one clip. UpdateAnim returns true when the clip time has passed a step
 * time since the previous call. A time lower than the last one, as after looping, restarts the
 * scan from 0.
 */
using UnityEngine;

public class FootstepInfo : MonoBehaviour
{
	public void Reset()
	{
		this.PreviousTime = 0f;
	}

	public bool UpdateAnim(float fTime)
	{
		if (fTime < this.PreviousTime)
		{
			this.PreviousTime = 0f;
		}
		for (int i = 0; i < this.StepTimes.Length; i++)
		{
			if (this.PreviousTime < this.StepTimes[i] && fTime > this.StepTimes[i])
			{
				this.PreviousTime = fTime;
				return true;
			}
		}
		this.PreviousTime = fTime;
		return false;
	}

	public string AnimationName;

	public float[] StepTimes;

	public int SoundSet;

	protected float PreviousTime;
}
