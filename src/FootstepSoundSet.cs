/*
 * Plays the step sounds in turn at the base volume, wrapping back to the first after the last.
 */
using UnityEngine;

public class FootstepSoundSet : MonoBehaviour
{
	public void Play()
	{
		AudioManager.GetInstance().PlayEffect(this.Steps[this.NextSound], this.BaseVolume);
		this.NextSound++;
		if (this.NextSound >= this.Steps.Length)
		{
			this.NextSound = 0;
		}
	}

	public AudioSource[] Steps;

	public float BaseVolume = 1f;

	protected int NextSound;
}
