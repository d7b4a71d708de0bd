/*
 * Walks a character onto a named sit point and then plays a sit-down clip, with both clips stepped
 * by hand. Preload finds the character, the point, the walk length and an optional sound. It then
 * finishes through AnimStreamingFinished, which runs either at once or when streaming delivers the
 * clip. Begin records the start and target transforms and starts the walk frozen. Each Update
 * advances time, plays the sound once and blends position and rotation. Finish sets the new idle
 * and re-enables the character's agent.
 */
using System;
using LODEnums;
using UnityEngine;

public class SitDownNode : ConversationNode
{
	public PublicConstants.Character Char;
	public Character MyCharacter;
	public string SitDownAnim;
	public string SitPositionName;
	public string NewIdleAnim;
	public bool bPlayIdle;
	public string SoundEffectName;
	public float Volume;
	public float SoundTriggerTime;

	protected AnimationClip SitDownClip;
	protected CharacterAnimationController AnimController;
	/// <summary>
	/// Name the sit-down clip is played under. AnimStreamingFinished can extend it so it does not
	/// clash with a clip the character already has.
	/// </summary>
	protected string NameOnly;

	protected Transform SitPosition;
	protected Vector3 StartPos;
	protected Quaternion StartRot;
	protected Vector3 TargetPos;
	protected Quaternion TargetRot;
	protected float WalkLength;
	protected bool PlayingWalk;
	protected float CurrentTime;
	protected bool bMaxTimeSet;
	protected float MaxTime;
	protected float SitDownTime;

	protected AudioSource Source;
	protected bool bPlayedSource;

	protected bool bFlagsFixed;
	protected PublicConstants.FixedFlagsCallback OnPreloadComplete;

	public SitDownNode(float De, PublicConstants.Character C, string SDA, string NIA, string SPN, bool bI, string SEN, float V, float TT)
	{
		Char = C;
		Delay = De;
		SitDownAnim = SDA;
		NewIdleAnim = NIA;
		SitPositionName = SPN;
		bPlayIdle = bI;
		SoundEffectName = SEN;
		Volume = V;
		SoundTriggerTime = TT;
	}

	public override void SetNextNode(ConversationNode N)
	{
		NextNode = N;
	}

	public override void Unload()
	{
		AnimationState A = MyCharacter.animation[NameOnly];
		if (A != null && SitDownClip != null)
		{
			MyCharacter.animation.RemoveClip(A.clip);
		}
		SitDownClip = null;
		MyCharacter = null;
		bPreloaded = false;
		Source = null;
	}

	public override bool PreloadsInstantly()
	{
		return true;
	}

	public void AnimStreamingFinished(AnimationClip C)
	{
		SitDownClip = C;

		// If the name is taken, "_1" is appended until it is free. For example, "Sit" becomes
		// "Sit_1", then "Sit_1_1".
		while (SitDownClip != null && MyCharacter.animation[NameOnly] != null)
			NameOnly += "_1";

		if (SitDownClip != null)
			MyCharacter.animation.AddClip(SitDownClip, NameOnly);

		// This runs on both the streamed path and the direct path, so preloading always completes,
		// even when there is no clip.
		SetPreloaded();
		if (OnPreloadComplete != null)
			OnPreloadComplete(bFlagsFixed);
	}

	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		bFlagsFixed = bFF;
		OnPreloadComplete = PreloadingCompletes;
		MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);
		SitPosition = PointManager.GetInstance().FindPoint(SitPositionName);
		WalkLength = MyCharacter.GetAnimationLength(MyCharacter.GetWalkAnimationName());

		// Only a name containing "/" is streamed as a path. A bare name is played as is and no
		// clip is added.
		if (SitDownAnim != String.Empty)
		{
			NameOnly = SitDownAnim;
			if (SitDownAnim.Contains("/"))
			{
				NameOnly = GetNameOfAnimation(SitDownAnim);
				StreamManager.GetInstance().StreamAnimation(SitDownAnim, AnimStreamingFinished);
			}
			else
				AnimStreamingFinished(null);
		}
		else
			AnimStreamingFinished(null);

		// The sound lookup comes after the animation step. On the direct path, the completion
		// callback has therefore already fired before Source is set.
		if (SoundEffectName != String.Empty)
		{
			Source = AudioManager.GetInstance().GetLevelEffect(SoundEffectName);

			if (Source == null)
				Debug.LogError("Failed to load required Sound:" + SoundEffectName + ":");
		}
	}


	private string GetNameOfAnimation(string FullPath)
	{
		int Location = FullPath.LastIndexOf("/");
		string NameOnly = FullPath.Substring(Location + 1, FullPath.Length - (Location + 1));
		return NameOnly;
	}

	public override bool IsFinishedPreloading()
	{
		return true;
	}

	public override void Begin()
	{
		fTime = 0.0f;
		MaxTime = 0.0f;
		CurrentTime = 0.0f;
		SitDownTime = 0.0f;

		bStarted = true;
		bMaxTimeSet = false;
		bPlayedSource = false;
		PlayingWalk = true;
		// Speed zero stops the controller from advancing on its own. UpdateAnimation steps it with
		// AdvanceTime, so the clip and the movement share one clock.
		AnimController = MyCharacter.PlayAnimation(MyCharacter.GetWalkAnimationName(), 0.25f, 1.0f, WrapMode.ClampForever);
		AnimController.SetSpeed(0.0f);

		StartPos = MyCharacter.transform.position;
		StartRot = MyCharacter.transform.rotation;
		TargetPos = SitPosition.position;
		TargetRot = SitPosition.rotation;
	}

	public override bool Update()
	{
		float DT = Time.deltaTime;
		CurrentTime += DT;

		if ((Source != null) && (bPlayedSource == false))
		{
			if (CurrentTime > SoundTriggerTime)
			{
				bPlayedSource = true;
				AudioManager.GetInstance().PlayEffect(Source, Volume);
			}
		}

		return UpdateAnimation(DT);
	}

	private bool UpdateAnimation(float DT)
	{
		AnimController.AdvanceTime(DT, false);

		// Lengths are read on the first update, while the controller is still the walk started in
		// Begin. MaxTime is that length plus WalkLength, and it is not recomputed after the clip
		// switch.
		if (bMaxTimeSet == false)
		{
			bMaxTimeSet = true;
			MaxTime = AnimController.GetLength() + WalkLength;
			SitDownTime = AnimController.GetLength();
		}

		// Position blends over MaxTime. Rotation blends over MaxTime minus SitDownTime and then
		// holds at 1. With both lengths at 1 s, MaxTime is 2: at 0.5 s, T1 is 0.25 and T2 is 0.5;
		// at 1.5 s, T1 is 0.75 and T2 is 1.
		float T1 = CurrentTime / MaxTime;
		float T2 = 1.0f;
		if (CurrentTime < (MaxTime - SitDownTime))
			T2 = CurrentTime / (MaxTime - SitDownTime);
		if (CurrentTime > MaxTime)
			T1 = 1.0f;

		// When the walk reaches its end, the sit-down clip replaces it, frozen at time 0.
		// PlayingWalk limits this switch to once.
		if (AnimController.GetTime() >= AnimController.GetLength())
		{
			if (PlayingWalk == true)
			{
				PlayingWalk = false;
				AnimController = MyCharacter.PlayAnimation(NameOnly, 0.25f, 1.0f, WrapMode.ClampForever);
				AnimController.SetSpeed(0.0f);
				AnimController.SetTime(0.0f);
			}
		}

		MyCharacter.transform.position = Vector3.Lerp(StartPos, TargetPos, T1);
		MyCharacter.transform.rotation = Quaternion.Slerp(StartRot, TargetRot, T2);

		return CurrentTime < MaxTime;
	}

	public override void Finish()
	{
		// The new idle becomes the default even when bPlayIdle is false. Only the immediate
		// looping playback depends on that flag.
		MyCharacter.SetDefaultIdle(NewIdleAnim);
		if (bPlayIdle == true)
		{
			AnimController = MyCharacter.PlayAnimation(NewIdleAnim, 0.25f, 1.0f, WrapMode.Loop);
			AnimController.SetSpeed(1.0f);
		}
		MyCharacter.GetAgent().enabled = true;
	}

	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}

}
