/*
 * Plays a character animation that the node steps frame by frame, with an optional sound effect at
 * a set time. Preload fetches the sound source and the character. If the animation name contains
 * '/', Preload streams the clip, adds it to the character's Animation under a name no other clip
 * uses, then calls the stored completion callback. Begin starts the clip frozen at time 0. Update
 * advances it by deltaTime times AnimSpeed and ends once its time reaches its length. Finish
 * returns the character to idle.
 */
using UnityEngine;
using System;



public class PlayAnimationNode : ConversationNode
{
    public PublicConstants.Character Char;
    public Character MyCharacter;
    public string Anim;
    public float AnimSpeed;
    public WrapMode AnimWrapMode;
    public float AnimBlendTime;

    /* Additional Sound Effect to Play in Tandom with Animation */

    public string SoundEffectName;
    public float Volume;
    public float SoundTriggerTime;

    /// <summary>
    /// The name the clip is registered under on the character's Animation. It can gain "_1"
    /// suffixes.
    /// </summary>
    protected string NameOnly;
    protected AnimationClip AnimClip;
    protected CharacterAnimationController AnimController;
    protected AnimationState AnimState;

    protected AudioSource Source;
    protected bool bPlayedSource;
    /// <summary>
    /// Holds bFF from Preload so the callback fired after streaming can pass it back.
    /// </summary>
    protected bool bFlagsFixed;
    protected PublicConstants.FixedFlagsCallback OnPreloadComplete;

    public PlayAnimationNode( float De, PublicConstants.Character C, string A, float S, float T, WrapMode W) : base()
    {
        
        Char = C;
        Delay = De;
        Anim = A;
        AnimSpeed = S;
        AnimBlendTime = T;
        AnimWrapMode = W;
    }
    public PlayAnimationNode( float De, PublicConstants.Character C, string A, float S, float T, WrapMode W,string SE,float V,float TT) : base()
    {
        Char = C;
        Delay = De;
        Anim = A;
        AnimSpeed = S;
        AnimBlendTime = T;
        AnimWrapMode = W;
        SoundEffectName = SE;
        Volume = V;
        SoundTriggerTime = TT;
    }

    public override void SetNextNode(ConversationNode N)
    {
        NextNode = N;
    }

    public override void Unload()
    {
        OnPreloadComplete = null;
		// The clip is removed only when this node added one (AnimClip set), so clips already on
		// the character are kept.
		AnimationState AS = MyCharacter.animation[NameOnly];
		if(AS != null && AnimClip != null)
		{
         	MyCharacter.animation.RemoveClip(AS.clip);
		}
        AnimClip = null;
        MyCharacter = null;
        bPreloaded = false;
        Source = null;
    }

    /* Can this node be preloaded before it is activated in the flow graph */

    public override bool PreloadsInstantly()
    {
        // MenuNode.GetUnloadChildren follows an item's children only when this returns true.
        return true;
    }

    /// <summary>
    /// Runs either as the stream callback or directly with null. A null clip skips renaming and
    /// AddClip, so NameOnly must already exist on the character or an error is logged. The node is
    /// marked preloaded either way.
    /// </summary>
    public void AnimStreamingFinished(AnimationClip C)
    {
        AnimClip = C;
        while (AnimClip != null && MyCharacter.animation[NameOnly] != null) NameOnly += "_1";
        if (AnimClip != null) MyCharacter.animation.AddClip(AnimClip, NameOnly);
        if(MyCharacter.animation[NameOnly] == null) Debug.LogError("Clip is NULL!");
        SetPreloaded();
        if(OnPreloadComplete != null)OnPreloadComplete(bFlagsFixed);
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes,bool bFF)
    {
        bFlagsFixed = bFF;
        OnPreloadComplete = PreloadingCompletes;
        // An empty name means no sound. Source stays null and Update never plays anything.
        if (SoundEffectName != "")
        {
            Source = AudioManager.GetInstance().GetLevelEffect(SoundEffectName);
            if(Source == null) Debug.LogError("Failed to load required Sound:" + SoundEffectName + ":");
        }
        MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);
        if (Anim != "")
        {
            NameOnly = Anim;
            // Only paths with '/' are streamed. A plain name is expected to be on the character
            // already.
            if (Anim.Contains("/"))
            {
                NameOnly = GetNameOfAnimation(Anim);
            StreamManager.GetInstance().StreamAnimation(Anim, new PublicConstants.AnimationStreamCallback(AnimStreamingFinished));
            }
            else AnimStreamingFinished(null);
            return;
        }
        AnimStreamingFinished(null);
    }

    string GetFullNameOfAnimation(string FullPath)
    {
        // Example: "Animations/Hero/Wave" resolved against c:/Animations/ gives "Hero/Wave".
        Uri Uri1 = new Uri("c:/" + FullPath, UriKind.Absolute);
        Uri Uri2 = new Uri("c:/Animations/", UriKind.Absolute);
        Uri UriDifference = Uri2.MakeRelativeUri(Uri1);
        return UriDifference.ToString();
    }

    string GetNameOfAnimation(string FullPath)
    {
        // Example: "Anims/Hero/Wave" has its last '/' at 10, so Substring(11, 4) gives "Wave".
        // With no '/', last is -1 and the whole string comes back.
        int last = FullPath.LastIndexOf("/");
        string ret = FullPath.Substring(last + 1, FullPath.Length - (last+1));
        return ret;
    }

    public override bool IsFinishedPreloading()
    {
        return bPreloaded;
    }

    public override void Begin()
    {
        fTime = 0;
        bPlayedSource = false;
        bStarted = true;
       AnimController = MyCharacter.PlayAnimation(NameOnly, AnimBlendTime, 1f, AnimWrapMode);
       // Speed 0 stops the clip from running on its own. Update drives it through AdvanceTime.
       AnimController.SetSpeed(0f);
       AnimController.SetTime(0);
    }

    public override bool Update()
    {
        fTime += Time.deltaTime;
        // The sound plays once, on the first frame where fTime exceeds SoundTriggerTime.
        if (Source != null && bPlayedSource == false && fTime > SoundTriggerTime)
        {
            bPlayedSource = true;
            AudioManager.GetInstance().PlayEffect(Source, Volume);
        }
        SyncAnimationAndAudio();
        // Example: a 2-second clip with AnimSpeed 0.5 takes about 4 seconds of frames to finish.
        if(AnimController != null)
            return !( AnimController.GetTime() >= AnimController.GetLength());
        return true;
    }

    void SyncAnimationAndAudio()
    {
        AnimController.AdvanceTime(Time.deltaTime * AnimSpeed, false);
    }

    public override void Finish()
    {
        MyCharacter.Idle();
        // Restores the controller's speed to AnimSpeed after manual stepping.
        AnimController.SetSpeed(AnimSpeed);
    }
    public override ConversationNode GetNextNode()
    {
        return NextNode;
    }
}
