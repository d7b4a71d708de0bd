/*
 * Moves and turns a character from where it stands to a named point while an animation plays,
 * optionally followed by the walk clip and a sound at a set time. Preload looks up the character,
 * the point and the walk clip length. It streams the animation when the name holds a slash and
 * fetches the sound effect. Begin records the start and target poses and starts the clip frozen.
 * Each Update advances the clip and moves the character by interpolation until the total time runs
 * out. Finish sets and optionally plays a new idle and turns the navigation agent back on.
 */
using UnityEngine;

public class TransitionNode : ConversationNode
{
	public string Anim;
	public string PointName;
	public string NewIdleAnim;
	public bool bPlayIdle;
	public PublicConstants.Character Char;
	public bool bWalk;
	public bool bUseDeltaForRotation;
	public Character MyCharacter;
	
	public string SoundEffectName;
	public float Volume;
	public float SoundTriggerTime;
	
	protected string NameOnly;
	
	protected AnimationClip AnimClip;
	protected CharacterAnimationController AnimController;
	
	protected Transform TargetPosition;
	protected Vector3 StartPos;
	protected Quaternion StartRot;
	protected Vector3 TargetPos;
	protected Quaternion TargetRot;
	
	/// <summary>
	/// Length of the walk clip; it stays 0 on a fresh node when bWalk is false.
	/// </summary>
	protected float WalkLength;
	
	protected bool PlayingWalk;
	
	protected float CurrentTime;
	
	protected bool bMaxTimeSet;
	/// <summary>
	/// Total movement time, worked out on the first UpdateAnimation because it needs the
	/// controller's clip length.
	/// </summary>
	protected float MaxTime;
	
	/// <summary>
	/// Time over which the rotation completes: the length of the main clip.
	/// </summary>
	protected float TransitionTime;
	
	protected AudioSource Source;
	protected bool bPlayedSource;
	
	protected bool bFlagsFixed;
	protected PublicConstants.FixedFlagsCallback OnPreloadComplete;
	
	public TransitionNode(float De, PublicConstants.Character C,
		string A, string NIA, string PN, bool bI,
		bool bW, bool bDR, string SEN,  float V, float TT)
	{
		Char = C;
		Delay = De;
		Anim = A;
		NewIdleAnim = NIA;
		PointName = PN;
		bPlayIdle = bI;
		bWalk = bW;
		bUseDeltaForRotation = bDR;
		SoundEffectName = SEN;
		Volume = V;
		SoundTriggerTime = TT;
	}
	
	public override void SetNextNode(ConversationNode N)
	{ NextNode = N; }
	
	public override void Unload()
	{
		// Removes the clip only if this node added one.
		AnimationState AS = MyCharacter.animation[NameOnly];
		if(AS != null && AnimClip != null)
		{
			MyCharacter.animation.RemoveClip(AS.clip);
		}
		
		AnimClip = null;
		MyCharacter = null;
		AnimController = null;
		bPreloaded = false;
		Source = null;
	}
	
	public override bool PreloadsInstantly()
	{ return true; }
	
	public void AnimStreamingFinished(AnimationClip C)
	{
		AnimClip = C;
		
		// Appends "_1" until the name is unused, as with other streamed clips.
		while(AnimClip != null && MyCharacter.animation[NameOnly] != null)
		{
			NameOnly += "_1";
		}
		if(AnimClip != null)
		{ MyCharacter.animation.AddClip(AnimClip, NameOnly); }
		
		SetPreloaded();
		
		if(OnPreloadComplete != null)
		{ OnPreloadComplete(bFlagsFixed); }
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		bFlagsFixed = bFF;
		OnPreloadComplete = PreloadingCompletes;
		
		
		MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);
		TargetPosition = PointManager.GetInstance().FindPoint(PointName);
		if(bWalk)
		{
			WalkLength = MyCharacter.GetAnimationLength(MyCharacter.GetWalkAnimationName());
		}
		
		if(Anim != string.Empty)
		{
			NameOnly = Anim;
			if(Anim.Contains("/"))
			{
				NameOnly = GetNameOfAnimation(Anim);
				StreamManager.GetInstance().StreamAnimation(Anim, AnimStreamingFinished);
			}
			else
			{
				AnimStreamingFinished(null);
			}
		}
		else
		{
			AnimStreamingFinished(null);
		}
		
		if(SoundEffectName != string.Empty)
		{
			Source = AudioManager.GetInstance().GetLevelEffect(SoundEffectName);
			// A missing sound is logged but does not stop preloading; Update skips the sound while
			// Source is null.
			if(Source == null)
			{
				Debug.LogError("Failed to load required Sound:" + SoundEffectName + ":");
			}
		}
	}
	
	
	string GetFullNameOfAnimation(string FullPath)
	{
		string[] Split = FullPath.Split(new char[] {'/'});
		return Split[Split.Length - 2] + "/" + Split[Split.Length - 1];
	}
	
	string GetNameOfAnimation(string FullPath)
	{
		int i = FullPath.LastIndexOf("/");
		// Keeps the text after the last slash, e.g. "Anims/Jump" gives "Jump"; no slash keeps the
		// whole string.
		string R = FullPath.Substring(i+1, FullPath.Length - (i+1));
		return R;
	}
	
	public override bool IsFinishedPreloading()
	{ return true; }
	
	public override void Begin()
	{
		fTime = 0.0f;	
		MaxTime = 0.0f;
		TransitionTime = 0.0f;
		CurrentTime = 0.0f;
		bStarted = true;
		bMaxTimeSet = false;
		bPlayedSource = false;
		PlayingWalk = false;
		
		// Frozen at speed 0 so UpdateAnimation can set its time by hand.
		AnimController = MyCharacter.PlayAnimation(NameOnly, 0.25f, 1.0f, WrapMode.ClampForever);
		AnimController.SetSpeed(0.0f);
		
		StartPos = MyCharacter.transform.position;
		StartRot = MyCharacter.transform.rotation;
		
		TargetPos = TargetPosition.position;
		
		if(bUseDeltaForRotation)
		{
			// Faces along the straight line from start to target instead of using the point's own
			// rotation.
			TargetRot = Quaternion.LookRotation(TargetPos - StartPos);
		}
		else
		{
			TargetRot = TargetPosition.rotation;
		}
		
	}
	
	public override bool Update()
	{
		float DT = Time.deltaTime;
		CurrentTime += DT;
		
		if(Source != null && !bPlayedSource)
		{
			// Strict comparison: with SoundTriggerTime 0 the sound starts on the first frame with
			// a positive deltaTime.
			if(CurrentTime > SoundTriggerTime)
			{
				bPlayedSource = true;
				AudioManager.GetInstance().PlayEffect(Source, Volume);
			}
		}
		
		return UpdateAnimation(DT);
	}
	
	
	bool UpdateAnimation(float DT)
	{
		AnimController.AdvanceTime(DT, false);
		
		// MaxTime is main clip length plus WalkLength. For example, a 1.5 s clip and a 1 s walk
		// give 2.5 s of movement and 1.5 s of turning.
		if(!bMaxTimeSet)
		{
			bMaxTimeSet = true;
			if(bWalk)
			{
				MaxTime = AnimController.GetLength() + WalkLength;
			}
			else
			{
				MaxTime = AnimController.GetLength() + WalkLength;
			}
			
			TransitionTime = AnimController.GetLength();
		}
		
		// At CurrentTime 1.5 with those numbers, position is 0.6 of the way and rotation is
		// complete; the clamps below stop overshoot.
		float LerpValue = CurrentTime / MaxTime; 
		float LerpRot = CurrentTime / TransitionTime;
		
		if(CurrentTime > TransitionTime)
		{ LerpRot = 1.0f; }
		
		if(CurrentTime > MaxTime)
		{ LerpValue = 1.0f; }
			
			
		// When the main clip ends, the walk clip takes its place frozen at time 0. Because
		// AnimController is replaced, later AdvanceTime calls drive the walk clip.
		if( bWalk && 
			AnimController.GetTime() >= AnimController.GetLength() && !PlayingWalk)
		{
			PlayingWalk = true;
			AnimController = MyCharacter.PlayAnimation(
				MyCharacter.GetWalkAnimationName(),
				0.25f,
				1.0f,
				WrapMode.ClampForever);
			AnimController.SetSpeed(0.0f);
			AnimController.SetTime(0.0f);
		}
		
		// The position is set on the transform in a straight line, without path finding.
		MyCharacter.transform.position = Vector3.Lerp(StartPos, TargetPos, LerpValue);
		MyCharacter.transform.rotation = Quaternion.Slerp(StartRot, TargetRot, LerpRot);
		
		// Ends once elapsed time passes MaxTime; by then position and rotation sit at the target.
		return CurrentTime < MaxTime;
	}
	
	public override void Finish()
	{ 
		// The new idle becomes the default even when bPlayIdle is false and it is not played now.
		MyCharacter.SetDefaultIdle(NewIdleAnim);
		if(bPlayIdle)
		{
			AnimController = MyCharacter.PlayAnimation(NewIdleAnim, 0.25f, 1.0f, WrapMode.Loop);
			AnimController.SetSpeed(1.0f);
		}
		MyCharacter.GetAgent().enabled = true;
		
	}
	
	public override ConversationNode GetNextNode()
	{ return NextNode;}
}
