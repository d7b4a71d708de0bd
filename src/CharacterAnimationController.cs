/*
 * Drives a character's legacy Animation component by hand, using two body slots and a separate
 * facial state. Slot 2 holds the newest clip on layer 2 and fades its weight in from 0. Starting a
 * new clip moves the old slot-2 state to slot 1 on layer 1, frozen at full weight at the time it
 * had reached, so the new clip blends over a held pose. Update advances clip time itself unless a
 * fake facial animation is running, then fades out any facial clip that is being stopped. Facial
 * clips on layer 3 are timed from outside through SetFacialAnimTime, and Pause freezes both the
 * advancing and the fading.
 */
using System;
using UnityEngine;

public class CharacterAnimationController
{
	/// <summary> The two animation slots that Get/Set/RemoveAnimState take. </summary>
	public static class AnimSlot
	{
		public const int ANIM_STATE_1 = 1;
		public const int ANIM_STATE_2 = 2;
	}

	public CharacterAnimationController(Character C)
	{
		this.Char = C;
	}

	public void Pause()
	{
		this.bPaused = true;
	}

	public void Resume()
	{
		this.bPaused = false;
	}

	/// <summary>
	/// Returns the position on the fake-face timeline: the part spent fading in
	/// (FacialAnimStartTime, at most 0.25) plus the slot-2 clip time. After SetFakeFaceTime(1.0)
	/// this is 0.25 + 0.75 = 1.0 again.
	/// </summary>
	public float GetFakeFacialAnimTime()
	{
		return this.FacialAnimStartTime + this.CurrentAnimationState2.time;
	}

	public float GetFacialAnimTime()
	{
		return this.FacialAnimStartTime + this.FacialAnimationState.time;
	}

	/// <summary>
	/// The blend time is added because the first 0.25 s of the timeline is spent fading in before
	/// clip time starts to move.
	/// </summary>
	public float GetFakeFacialAnimLength()
	{
		return this.CurrentAnimationState2.length + CharacterAnimationController.FacialAnimBlendTime;
	}

	public float GetFacialAnimLength()
	{
		return this.FacialAnimationState.length + CharacterAnimationController.FacialAnimBlendTime;
	}

	/// <summary>
	/// Restarts the fade-out from zero; UpdateFacialAnimation ramps the facial weight down from the
	/// next tick.
	/// </summary>
	public void DisableLipSync()
	{
		this.FacialAnimStopTime = 0f;
		this.StoppingFacialAnimation = true;
	}

	/// <summary>
	/// Fade-out example with DT 0.1 per tick: stop time 0.1 gives weight 0.6, 0.2 gives 0.2, and
	/// 0.3 reaches 0.25, which disables the state at weight 0. While paused the fade does not
	/// progress.
	/// </summary>
	private void UpdateFacialAnimation(float DT)
	{
		if (!this.bPaused && this.StoppingFacialAnimation)
		{
			this.FacialAnimStopTime += DT;
			if (this.FacialAnimStopTime < CharacterAnimationController.FacialAnimBlendTime)
			{
				this.FacialAnimationState.weight = 1f - this.FacialAnimStopTime / CharacterAnimationController.FacialAnimBlendTime;
			}
			else
			{
				this.StoppingFacialAnimation = false;
				this.FacialAnimationState.enabled = false;
				this.FacialAnimationState.weight = 0f;
			}
		}
	}

	/// <summary>
	/// Splits a timeline position f into a fade-in part and a clip part. f = 0.1 gives start 0.1,
	/// clip time 0 and weight 0.4. f = 1.0 gives start 0.25, clip time 0.75 and weight 1. SetTime
	/// is called without weight blending so that the body blend does not overwrite the weight set
	/// here.
	/// </summary>
	public void SetFakeFaceTime(float f)
	{
		this.FacialAnimStartTime = Mathf.Min(f, CharacterAnimationController.FacialAnimBlendTime);
		this.SetTime(f - this.FacialAnimStartTime, false);
		if (this.FacialAnimStartTime < CharacterAnimationController.FacialAnimBlendTime)
		{
			this.CurrentAnimationState2.weight = this.FacialAnimStartTime / CharacterAnimationController.FacialAnimBlendTime;
			return;
		}
		this.CurrentAnimationState2.weight = 1f;
	}

	/// <summary>
	/// Uses the same split as SetFakeFaceTime, but on the real facial state. Calls made while
	/// paused are ignored entirely.
	/// </summary>
	public void SetFacialAnimTime(float f)
	{
		if (!this.bPaused)
		{
			this.FacialAnimStartTime = Mathf.Min(f, CharacterAnimationController.FacialAnimBlendTime);
			this.FacialAnimationState.time = f - this.FacialAnimStartTime;
			if (this.FacialAnimStartTime < CharacterAnimationController.FacialAnimBlendTime)
			{
				this.FacialAnimationState.weight = this.FacialAnimStartTime / CharacterAnimationController.FacialAnimBlendTime;
				return;
			}
			this.FacialAnimationState.weight = 1f;
		}
	}

	public void SetFacialAnimSpeed(float f)
	{
		this.FacialAnimationState.speed = f;
	}

	/// <summary>
	/// The state is put on layer 3, above both body layers, before Play, so Play's default
	/// stop-same-layer behaviour leaves the body clips running. It starts at weight 0 and time 0,
	/// and stays invisible until SetFacialAnimTime raises the weight. ClampForever holds the last
	/// frame.
	/// </summary>
	public AnimationState PlayFacialAnimation(string Anim, float Blend, Transform NeckBone)
	{
		this.StoppingFacialAnimation = false;
		AnimationState animationState = this.Char.gameObject.animation[Anim];
		animationState.layer = 3;
		animationState.wrapMode = WrapMode.ClampForever;
		this.Char.gameObject.animation.Play(Anim);
		animationState.weight = 0f;
		animationState.time = 0f;
		this.FacialAnimStartTime = 0f;
		this.FacialAnimationState = animationState;
		return animationState;
	}

	public float GetFacialAnimationLength()
	{
		return this.FacialAnimationState.length;
	}

	/// <summary>
	/// Plays through the body slots and then sets bFacialAnimation, which PlayAnimation clears.
	/// Update therefore stops advancing time, and the timeline has to be driven through
	/// SetFakeFaceTime.
	/// </summary>
	public void PlayFakeFaceAnimation(string Anim, float Blend, float Speed, WrapMode Wrap)
	{
		this.StoppingFacialAnimation = false;
		this.PlayAnimation(Anim, Blend, Speed, Wrap);
		this.FacialAnimStartTime = 0f;
		this.bFacialAnimation = true;
	}

	public void PlayAnimation(string Anim, float Blend, float Speed)
	{
		this.PlayAnimation(Anim, Blend, Speed, WrapMode.Loop);
		this.bFacialAnimation = false;
	}

	/// <summary>
	/// Shifts the slots. The held clip is dropped, the current clip becomes the held one, and the
	/// new clip takes slot 2. If the same clip is played again, both slots refer to one
	/// AnimationState, and the equality checks in SetTime and AdvanceTime treat it as a single
	/// clip.
	/// </summary>
	public void PlayAnimation(string Anim, float Blend, float Speed, WrapMode W)
	{
		if (this.CurrentAnimationState1 != null)
		{
			this.RemoveAnimState(AnimSlot.ANIM_STATE_1);
		}
		this.CurrentAnimationState1 = this.CurrentAnimationState2;
		if (this.CurrentAnimationState1 != null)
		{
			this.AnimState1FinishedTime = this.CurrentAnimationState1.time;
			this.CurrentAnimationState1.enabled = true;
			this.CurrentAnimationState1.blendMode = AnimationBlendMode.Blend;
			this.CurrentAnimationState1.layer = 1;
			// A speed of 0 stops Unity's own clock on this state. Its time is pinned to
			// AnimState1FinishedTime while slot 2 exists.
			this.CurrentAnimationState1.speed = 0f;
			this.CurrentAnimationState1.weight = 1f;
			this.AnimationPlaybackSpeed1 = this.AnimationPlaybackSpeed2;
			this.AnimationStateBlendTime1 = this.AnimationStateBlendMax1 + 0.5f;
		}
		this.CurrentAnimationState2 = this.Char.animation[Anim];
		// On a missing clip, slot 2 is left null while slot 1 already holds the previous clip.
		// AdvanceTime then runs slot 1 on its own.
		if (this.CurrentAnimationState2 == null)
		{
			Debug.LogError("Anim:" + Anim + " does not exist");
			return;
		}
		FootstepsManager footstepManager = this.Char.GetFootstepManager();
		if (footstepManager)
		{
			// Footstep tracking reads this state's time to decide when to play step sounds.
			footstepManager.PlayAnimation(Anim, this.CurrentAnimationState2);
		}
		// The layer is set before Play so that Play's stop-same-layer default only affects layer
		// 2. Slot 1 was already moved to layer 1 above, so it survives.
		this.CurrentAnimationState2.layer = 2;
		this.Char.animation.Play(Anim);
		this.CurrentAnimationState2.enabled = true;
		this.CurrentAnimationState2.wrapMode = W;
		// The weight starts at 0 and the blend counter at 0, with Blend as the target. With Blend
		// 0.5 and DT 0.1 at Speed 1, the weight is 0.2 after the first tick. With Blend 0 the
		// weight jumps straight to 1, because 0 < 0 is false and no division happens.
		this.CurrentAnimationState2.weight = 0f;
		this.CurrentAnimationState2.blendMode = AnimationBlendMode.Blend;
		// Speed 0 because time is advanced manually in AdvanceTime.
		this.CurrentAnimationState2.speed = 0f;
		this.CurrentAnimationState2.time = 0f;
		this.AnimationPlaybackSpeed2 = Speed;
		this.AnimationStateBlendTime2 = 0f;
		this.AnimationStateBlendMax2 = Blend;
		this.bFacialAnimation = false;
	}

	public void Update(float DT)
	{
		// Body time is advanced first, then the facial fade-out is applied.
		if (!this.bFacialAnimation)
		{
			this.AdvanceTime(DT, true);
		}
		this.UpdateFacialAnimation(DT);
	}

	public void Sample()
	{
		this.Char.animation.Sample();
	}

	public void SetSpeed(float S)
	{
		this.Speed = S;
	}

	/// <summary>
	/// Only slot 1 is handled: it is disabled and cleared. It must be non-null when called.
	/// </summary>
	public void RemoveAnimState(int iIndex)
	{
		if (iIndex == AnimSlot.ANIM_STATE_1)
		{
			this.CurrentAnimationState1.enabled = false;
			this.CurrentAnimationState1 = null;
		}
		if (iIndex == AnimSlot.ANIM_STATE_2)
		{
		}
	}

	/// <summary>
	/// Swaps the clip in a slot but carries over the previous occupant's wrap mode, weight and
	/// speed, so a blend in progress continues with the new clip. The previous state is then
	/// disabled at weight 0.
	/// </summary>
	public AnimationState SetAnimState(string A, int iIndex, WrapMode W)
	{
		if (iIndex == AnimSlot.ANIM_STATE_1)
		{
			AnimationState previousAnimationState = this.CurrentAnimationState1;
			this.CurrentAnimationState1 = this.Char.animation[A];
			this.CurrentAnimationState1.layer = 1;
			this.Char.animation.Play(A);
			this.bFacialAnimation = false;
			this.CurrentAnimationState1.enabled = true;
			this.CurrentAnimationState1.blendMode = AnimationBlendMode.Blend;
			// W takes effect only when slot 1 was empty; otherwise the previous wrap mode
			// overrides it below.
			this.CurrentAnimationState1.wrapMode = W;
			if (previousAnimationState != null)
			{
				this.CurrentAnimationState1.wrapMode = previousAnimationState.wrapMode;
				this.CurrentAnimationState1.weight = previousAnimationState.weight;
				this.CurrentAnimationState1.speed = previousAnimationState.speed;
				previousAnimationState.enabled = false;
				previousAnimationState.weight = 0f;
			}
			return this.CurrentAnimationState1;
		}
		if (iIndex == AnimSlot.ANIM_STATE_2)
		{
			// Slot 2 must already hold a state, because its settings are copied without a null
			// check.
			AnimationState previousAnimationState = this.CurrentAnimationState2;
			this.CurrentAnimationState2 = this.Char.animation[A];
			this.CurrentAnimationState2.layer = 2;
			this.Char.animation.Play(A);
			this.bFacialAnimation = false;
			this.CurrentAnimationState2.enabled = true;
			this.CurrentAnimationState2.wrapMode = previousAnimationState.wrapMode;
			this.CurrentAnimationState2.weight = previousAnimationState.weight;
			this.CurrentAnimationState2.blendMode = AnimationBlendMode.Blend;
			this.CurrentAnimationState2.speed = previousAnimationState.speed;
			previousAnimationState.enabled = false;
			previousAnimationState.weight = 0f;
			return this.CurrentAnimationState2;
		}
		return this.CurrentAnimationState2;
	}

	public AnimationState GetAnimState()
	{
		return this.GetAnimState(AnimSlot.ANIM_STATE_2);
	}

	public AnimationState GetFacialAnimState()
	{
		return this.FacialAnimationState;
	}

	public AnimationState GetAnimState(int i)
	{
		if (i == AnimSlot.ANIM_STATE_1)
		{
			return this.CurrentAnimationState1;
		}
		if (i == AnimSlot.ANIM_STATE_2)
		{
			return this.CurrentAnimationState2;
		}
		return this.CurrentAnimationState2;
	}

	public void DebugAnim()
	{
		this.DebugAnim(this.GetTime());
	}

	protected void DebugAnim(float T)
	{
		// Logs only for the one character whose name equals this fixed string.
		if (this.Char.name == "Kyle")
		{
			Debug.Log("Set Time:" + T);
			if (this.CurrentAnimationState2 != null)
			{
				Debug.Log("Anim #2:" + this.CurrentAnimationState2.name);
				Debug.Log("Time #2:" + this.CurrentAnimationState2.time);
				Debug.Log("Weight #2:" + this.CurrentAnimationState2.weight);
				Debug.Log("Enabled #2:" + this.CurrentAnimationState2.enabled);
				Debug.Log("Layer #2:" + this.CurrentAnimationState2.layer);
				Debug.Log("Wrap #2:" + this.CurrentAnimationState2.wrapMode);
			}
			if (this.CurrentAnimationState1 != null)
			{
				Debug.Log("Anim #1:" + this.CurrentAnimationState1.name);
				Debug.Log("Time #1:" + this.CurrentAnimationState1.time);
				Debug.Log("Weight #1:" + this.CurrentAnimationState1.weight);
				Debug.Log("Enabled #1:" + this.CurrentAnimationState1.enabled);
				Debug.Log("Layer #1:" + this.CurrentAnimationState1.layer);
				Debug.Log("Wrap #1:" + this.CurrentAnimationState1.wrapMode);
			}
		}
	}

	public void DebugAnimsPlaying()
	{
		Debug.LogWarning("Active Anims...::" + this.Char.gameObject.name);
		// Lists every enabled state on the component with its layer and weight, including facial
		// and untracked clips.
		foreach (AnimationState animationState in this.Char.gameObject.animation)
		{
			if (animationState.enabled)
			{
				Debug.LogWarning("Anim:" + animationState.name + "::Layer:" + animationState.layer + "::Weight:" + animationState.weight);
			}
		}
	}

	public bool IsPlaying()
	{
		// Slot 2 must be non-null. Slot 1 counts only when it is set.
		return this.Char.animation.IsPlaying(this.CurrentAnimationState2.name) && (this.CurrentAnimationState1 == null || this.Char.animation.IsPlaying(this.CurrentAnimationState1.name));
	}

	public float GetLength()
	{
		// Both getters prefer slot 2, fall back to slot 1, and return 0 with no clips.
		if (this.CurrentAnimationState2 != null)
		{
			return this.CurrentAnimationState2.length;
		}
		if (this.CurrentAnimationState1 != null)
		{
			return this.CurrentAnimationState1.length;
		}
		return 0f;
	}

	public float GetTime()
	{
		if (this.CurrentAnimationState2 != null)
		{
			return this.CurrentAnimationState2.time;
		}
		if (this.CurrentAnimationState1 != null)
		{
			return this.CurrentAnimationState1.time;
		}
		return 0f;
	}

	public void SetTime(float T)
	{
		this.SetTime(T, true);
	}

	public void SetTime(float T, bool BlendWeights)
	{
		this.SetTime(T, 0f, BlendWeights);
	}

	public void SetTime(float T, float T2)
	{
		this.SetTime(T, T2, true);
	}

	/// <summary>
	/// Seeks slot 2 to T and sets the blend counter to T as well, so the weight becomes T divided
	/// by the blend target. For example, T 0.2 with target 0.5 gives weight 0.4. T2 is added only
	/// when both slots hold the same state. Slot 1 is put back to its held time.
	/// </summary>
	public void SetTime(float T, float T2, bool BlendWeights)
	{
		if (this.CurrentAnimationState2 != null)
		{
			if (this.CurrentAnimationState2 == this.CurrentAnimationState1)
			{
				T += T2;
			}
			this.CurrentAnimationState2.time = T;
			this.AnimationStateBlendTime2 = T;
			if (BlendWeights)
			{
				if (this.AnimationStateBlendTime2 < this.AnimationStateBlendMax2)
				{
					this.CurrentAnimationState2.weight = this.AnimationStateBlendTime2 / this.AnimationStateBlendMax2;
				}
				else
				{
					this.CurrentAnimationState2.weight = 1f;
				}
			}
		}
		if (this.CurrentAnimationState1 != null && this.CurrentAnimationState1 != this.CurrentAnimationState2)
		{
			if (this.CurrentAnimationState2 != null)
			{
				this.CurrentAnimationState1.time = this.AnimState1FinishedTime;
				return;
			}
			this.CurrentAnimationState1.time = this.AnimState1FinishedTime;
		}
	}

	/// <summary>
	/// This is the held pose time for slot 1. PlayAnimation records it when a clip moves into slot
	/// 1, and SetTime and AdvanceTime pin slot 1 to it.
	/// </summary>
	public void SetAnimState1FinishedTime(float f)
	{
		this.AnimState1FinishedTime = f;
	}

	public float GetAnimState1FinishedTime()
	{
		return this.AnimState1FinishedTime;
	}

	public void Stop()
	{
	}

	public void AdvanceTime(float DT)
	{
		this.AdvanceTime(DT, true);
	}

	/// <summary>
	/// With ObserveSpeed, both clip time and blend counter are scaled by the global Speed. For
	/// example, DT 0.02, playback 1.5 and Speed 2 add 0.06 to clip time and 0.04 to the blend
	/// counter. Without ObserveSpeed, only the per-clip playback speed applies.
	/// </summary>
	public void AdvanceTime(float DT, bool ObserveSpeed)
	{
		if (!this.bPaused)
		{
			if (this.CurrentAnimationState2 != null)
			{
				if (ObserveSpeed)
				{
					this.CurrentAnimationState2.time += DT * this.AnimationPlaybackSpeed2 * this.Speed;
					this.AnimationStateBlendTime2 += DT * this.Speed;
				}
				else
				{
					this.CurrentAnimationState2.time += DT * this.AnimationPlaybackSpeed2;
					this.AnimationStateBlendTime2 += DT;
				}
				if (this.AnimationStateBlendTime2 < this.AnimationStateBlendMax2)
				{
					this.CurrentAnimationState2.weight = this.AnimationStateBlendTime2 / this.AnimationStateBlendMax2;
				}
				else
				{
					this.CurrentAnimationState2.weight = 1f;
				}
			}
			if (this.CurrentAnimationState1 != null && this.CurrentAnimationState1 != this.CurrentAnimationState2)
			{
				if (this.CurrentAnimationState2 != null)
				{
					this.CurrentAnimationState1.time = this.AnimState1FinishedTime;
					return;
				}
				// This is reached only when slot 2 is null, so the held clip plays on by itself.
				if (ObserveSpeed)
				{
					this.CurrentAnimationState1.time += DT * this.AnimationPlaybackSpeed1 * this.Speed;
					return;
				}
				this.CurrentAnimationState1.time += DT * this.AnimationPlaybackSpeed1;
			}
		}
	}

	/// <summary>
	/// Seconds taken for facial fade-in and fade-out. The same value is added to the reported
	/// facial lengths.
	/// </summary>
	public const float FacialAnimBlendTime = 0.25f;

	private Character Char;

	private AnimationState CurrentAnimationState1;

	private AnimationState CurrentAnimationState2;

	protected float AnimationStateBlendTime1;

	protected float AnimationStateBlendMax1;

	/// <summary>
	/// Scaled seconds since the slot-2 clip started, compared with AnimationStateBlendMax2, which
	/// is the Blend passed to PlayAnimation.
	/// </summary>
	protected float AnimationStateBlendTime2;

	protected float AnimationStateBlendMax2;

	private AnimationState FacialAnimationState;

	protected bool StoppingFacialAnimation;

	protected float FacialAnimStopTime;

	protected float FacialAnimStartTime;

	/// <summary>
	/// Global multiplier set by SetSpeed and applied by AdvanceTime when ObserveSpeed is true.
	/// </summary>
	protected float Speed = 1f;

	/// <summary>
	/// Per-clip playback speeds. Slot 1 inherits slot 2's speed when a clip is shifted down.
	/// </summary>
	protected float AnimationPlaybackSpeed1 = 1f;

	protected float AnimationPlaybackSpeed2 = 1f;

	protected float AnimState1FinishedTime;

	/// <summary>
	/// True from PlayFakeFaceAnimation until the next PlayAnimation or SetAnimState. While it is
	/// set, Update does not advance body time.
	/// </summary>
	protected bool bFacialAnimation;

	protected bool bPaused;
}
