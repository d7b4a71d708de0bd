/*
 * Starts a chosen animation on a character with a configured blend time, speed and wrap mode.
 * Preload optionally streams the clip in and registers it under a name that is not already in use.
 * Begin plays the clip. The node does no per-frame work, and it removes its clip only on final
 * unload.
 */
using System;
using LODEnums;
using UnityEngine;

public class StartAnimationNode : ConversationNode
{
	public PublicConstants.Character Char;
	public Character MyCharacter;
	public string Anim;
	public float AnimSpeed;
	public WrapMode AnimWrapMode;
	public float AnimBlendTime;

	protected string NameOnly;
	protected AnimationClip AnimClip;
	protected CharacterAnimationController AnimController;
	protected AnimationState AnimState;

	protected bool bFlagsFixed;
	protected PublicConstants.FixedFlagsCallback OnPreloadComplete;

	public StartAnimationNode(float De, PublicConstants.Character C, string A, float S, float T, WrapMode W)
	{
		Char = C;
		Delay = De;
		Anim = A;
		AnimSpeed = S;
		AnimBlendTime = T;
		AnimWrapMode = W;
	}

	public override void SetNextNode(ConversationNode N)
	{
		NextNode = N;
	}

	/// <summary>
	/// The null check makes repeated calls harmless, because MyCharacter is cleared after the first
	/// call.
	/// </summary>
	public void FinishUnloading()
	{
		if (MyCharacter != null)
		{
			AnimationState A = MyCharacter.animation[NameOnly];
			if (A != null && AnimClip != null)
			{
				MyCharacter.animation.RemoveClip(A.clip);
			}
			MyCharacter = null;
			AnimClip = null;
			bPreloaded = false;
		}
	}

	public override void UnloadFinal()
	{
		FinishUnloading();
	}

	/// <summary>
	/// Left empty, so the added clip survives ordinary unloads and is removed only through
	/// UnloadFinal.
	/// </summary>
	public override void Unload()
	{
	}

	public void AnimStreamingFinished(AnimationClip C)
	{
		AnimClip = C;

		// For example, "Wave" already present becomes "Wave_1".
		while (AnimClip != null && MyCharacter.animation[NameOnly] != null)
		{
			NameOnly += "_1";
		}

		if (AnimClip != null)
			MyCharacter.animation.AddClip(AnimClip, NameOnly);
		
		SetPreloaded();

		if (OnPreloadComplete != null)
			OnPreloadComplete(bFlagsFixed);
	}

	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		bFlagsFixed = bFF;
		OnPreloadComplete = PreloadingCompletes;
		MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);

		if (Anim != String.Empty)
		{
			NameOnly = Anim;
			if (Anim.Contains("/"))
			{
				NameOnly = GetNameOfAnimation(Anim);
				StreamManager.GetInstance().StreamAnimation(Anim, AnimStreamingFinished);
			}
			else
				AnimStreamingFinished(null);
		}
		else
			AnimStreamingFinished(null);
	}

	/// <summary>
	/// Keeps the last two path segments: "a/b/c" gives "b/c". The path needs at least one "/", or
	/// indexing S.Length - 2 fails.
	/// </summary>
	private string GetFullNameOfAnimation(string FullPath)
	{
		string[] S = FullPath.Split('/');
		return S[S.Length - 2] + "/" + S[S.Length - 1];
	}

	/// <summary>
	/// Text after the last "/": "Anims/Wave" gives "Wave". A path with no "/" gives the whole
	/// string, because Location is -1.
	/// </summary>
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

		bStarted = true;
		AnimController = MyCharacter.PlayAnimation(NameOnly, AnimBlendTime, 1.0f, AnimWrapMode);
		AnimController.SetSpeed(AnimSpeed);
		AnimController.SetTime(0.0f);
	}

	public override bool Update()
	{
		// Returns false at once, so the node ends immediately after starting the clip.
		return false;
	}

	private void SyncAnimationAndAudio()
	{
	}

	public override void Finish()
	{
	}

	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}
}	
