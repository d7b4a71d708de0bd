using UnityEngine;
using System.IO;
using System;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

//This class needs to preload and unload something, and keep it in memory until the next begins.
//The controller will say preload this, it will preload, call it's children, and state that it has children.
//When it is making the children load, it will provide the callback they need.
//Each child will call the callback when it has finished loading.

//It can count the number of callbacks and fire it's own callback when complete.
public class DialogueNode : ConversationNode
{
	public PublicConstants.Character Char;
	public Character MyCharacter;
	public string Dialogue;
	
	public string Voice, LipSyncAnim;
	public string CharacterColour;
	
	public float NegativeTime;
	
	public int HeadCamera;
	public bool ShowHead;
	
	public InvisibleCharacter MyInvisibleCharacter;
	protected string LipSyncFullName;
	
	protected UnityEngine.Object AnimAsset;
	
	protected AudioClip VoiceClip;
	protected AudioSource VoiceSource;
	
	protected AnimationClip LipSyncClip;

	protected float BlendTime;

	protected CharacterAnimationController LipSyncController;
	
	protected bool bUsingUnavailableCharacter = false;

	protected bool bFlagsFixed;
	protected bool bAnimPreloaded = false;
	protected bool bVoicePreloaded = false;
	
	protected PublicConstants.FixedFlagsCallback OnPreloadComplete;
	protected bool bLoading;
	protected string File;
	
	protected WWW VoiceLoader;
	protected bool bUsingOgg;
	
	protected bool bPlayed;
	protected bool bVoicePlayed;
	protected bool bVoiceQueued;
	
	protected bool bShownPortrait = false;
	
	protected float OldTime;
	protected bool bPortraitFaded = false;
	
	public DialogueNode(float De, PublicConstants.Character C, string D)
	{
		Char = C;
		Dialogue = D;
		Delay = De;
		CharacterColour = PublicConstants.GetCharacterColour(C);
	}
	
	public DialogueNode(float De, PublicConstants.Character C, string D, string V, string A, int HC, bool SH, float NT)
	{
		Char = C;
		Dialogue = D;
		Delay = De;
		
		Voice = V;
		LipSyncAnim = A;
		HeadCamera = HC;
		ShowHead = SH;
		NegativeTime = Mathf.Abs(NT);
		
		CharacterColour = PublicConstants.GetCharacterColour(C);
		
	}
	
	public override void SetNextNode(ConversationNode N)
	{
		NextNode = N;
	}

	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		bFlagsFixed = bFF;
		OnPreloadComplete = PreloadingCompletes;
		
		
		
		CharacterManager M = CharacterManager.GetInstance();

		MyCharacter = M.GetCharacter(Char);
		
		if(MyCharacter == null)
		{
			MyInvisibleCharacter = M.GetInvisibleCharacter(Char);
			
			if(MyInvisibleCharacter == null)
			{	
				Debug.Log("**ERROR** Cannot find Character:" + Char);
				bUsingUnavailableCharacter = true;	
			}
		}
		
		ConversationManager.GetInstance().PreloadLipsync(PreloadLipSync);
		ConversationManager.GetInstance().PreloadAudio(PreloadAudio);
		
		
	}
	
	public void AudioStreamingFinished(AudioClip C)
	{
		VoiceClip = C;
		bVoicePreloaded = true;

		if(bAnimPreloaded)
		{
			SetPreloaded();
		
			//Now callback.
			if(OnPreloadComplete != null)
				OnPreloadComplete(bFlagsFixed);
		}
	
	}
	
	public override bool PreloadsInstantly()
	{
		return false;
	}
	
	
	public void AnimStreamingFinished(AnimationClip C)
	{
		
		if(C == null)
		{
			bAnimPreloaded = true;

			if(bVoicePreloaded)
			{
				SetPreloaded();
			
				//Now callback.
				if(OnPreloadComplete != null)
					OnPreloadComplete(bFlagsFixed);
			}
			return;
		}

		
		LipSyncClip = C;
		
		//This MIGHT make a duplication, so rename it first.
		//Duplication wont destroy anything, just confuse the player a bit.
		while(MyCharacter.animation[LipSyncFullName] != null)
		{
			LipSyncFullName += "_1";
		}
		
		MyCharacter.animation.AddClip(LipSyncClip, LipSyncFullName);
		bAnimPreloaded = true;
		
		if(bVoicePreloaded)
		{
			SetPreloaded();
		
			
			//Now callback.
			if(OnPreloadComplete != null)
				OnPreloadComplete(bFlagsFixed);
			
		}
		
		
	}
	
	void PreloadLipSync()
	{
		if(!bUsingUnavailableCharacter)
		{
			if(MyCharacter != null)
			{
				
				if(!string.IsNullOrEmpty(LipSyncAnim))
				{
					
					//Check for slashes, if not its a legacy anim
					if(LipSyncAnim.Contains("/"))
					{
						LipSyncFullName = GetFullNameOfAnimation(LipSyncAnim);
						
					
						StreamManager.GetInstance().StreamAnimation(LipSyncAnim, AnimStreamingFinished);
					}
					else
					{
						
						LipSyncFullName = LipSyncAnim;
						Debug.LogError("LipSyncName contains no slashes::" +LipSyncAnim);
						AnimStreamingFinished(null);
					}
					
					
				}
				else
				{
					Debug.LogWarning("LipSyncAnim is Null!::" + Voice);
					AnimStreamingFinished(null);
				}
				
			}
			else if(MyInvisibleCharacter != null)
			{
				AnimStreamingFinished(null);
			}
			else
			{
				Debug.LogError("Character is Null!");
			}
		}
		else
		{
			Debug.LogError("Using Unavailable Character!");	
		}
		
	}
	
	string GetFullNameOfAnimation(string FullPath)
	{
		return System.IO.Path.GetFileNameWithoutExtension(FullPath);
	}
	
	string GetNameOfAnimation(string FullPath)
	{
		
		int BackSlash = FullPath.LastIndexOf("/");
		string Name = FullPath.Substring(BackSlash+1, FullPath.Length-(BackSlash+1));
		
		return Name;
	}
	
	public override bool IsFinishedPreloading ()
	{
	
		if(VoiceClip == null)
			return true;
		
		return VoiceClip.isReadyToPlay;
		
	}
	
	public override void Begin ()
	{
	
		//If I used to be unavailable, we can stop it.
		
		if(bUsingUnavailableCharacter)
			return;
		
		
	
		AudioManager.GetInstance().DuckMusic();

		CPanel.OpenDialogue(this);
		
		fTime = 0.0f;
		bStarted = true;
		
		bPortraitFaded = false;
		
		if(LipSyncFullName != null)
		{
			LipSyncController = MyCharacter.PlayFakeFaceAnimation(LipSyncFullName, 0.0f, 1.0f, WrapMode.ClampForever);
			//Force update of the bones
			
			LipSyncController.SetSpeed(0.0f);
		}

		BlendTime = 0.0f;
		
		
		bPlayed = false;
		bVoicePlayed = false;
		bVoiceQueued = false;
		bShownPortrait = false;
		
		
	}
	
	void PreloadAudio()
	{
		StreamManager.GetInstance().StreamAudio(Voice, AudioStreamingFinished);
	}
	
	void OnVoicePlayed()
	{
		bVoicePlayed = true;
	}
	
	void PlayVoice()
	{
	
		//Dont play too early.otherwise we'll hear it!. 
		if(BlendTime >= 0.25f-0.001f)
		{
			VoiceSource = AudioManager.GetInstance().PlayVoice(VoiceClip, NegativeTime, OnVoicePlayed);
			
			bVoiceQueued = true;
			bPlayed = false;
			bVoicePlayed = false;
		}
		
		
	}
	
	void UpdateAudio()
	{
		UpdateAudio_Streaming();
		
	}
	
	void UpdateAudio_Streaming()
	{
		//Update VoiceClip
		
		if(!bVoiceQueued)//Already queued?
		{
			if(VoiceClip == null)
			{
				Debug.Log("Null VoiceClip:" + GetLabelText());
			}
			else if(VoiceClip.isReadyToPlay)
			{
				PlayVoice();
			}
			else
			{

			}
		}
	}

	void UpdatePortrait(float DT)
	{
		
		//We will keep it until the animation has finished, it looks more nateral if you to cut off a updown or down.
		if(LipSyncController != null)
		{
			if(!bShownPortrait)
			{				
				if(LipSyncController.GetFakeFacialAnimTime() > 0.25f)
				{
				
					if(ShowHead)
					{
						CPanel.SetPortrait(Char, MyCharacter, HeadCamera);
					}
				
					bShownPortrait = true;
					
				}
			}
			else if(!bPortraitFaded && LipSyncController.GetFakeFacialAnimTime() >= LipSyncController.GetFakeFacialAnimLength() - 0.25f)
			{
				bPortraitFaded = true;
				ConversationPanel.GetInstance().FadePortraitOut();
			}
		}
		
		
	}
	
	protected bool IsSkippingPermitted()
	{
		return true;
	}
	
	public override bool Update()
	{


		if(bUsingUnavailableCharacter)
		{
			Debug.Log("Using Unavailable Character!");	
			return false;
		}
		
		float DT = Time.deltaTime;
		fTime +=DT;
		BlendTime +=DT;
		
		if(BlendTime < 0.25f)
		{
			//Relying on updating twice a frame here. 0.3334 in the first frame.
		}

		
		BlendTime = Mathf.Min(BlendTime, 0.25f);
		
		
		//Make the portrait visible.
		UpdatePortrait(DT);
		
		//Update audio
		
		
		//Will play early if streaming 
		UpdateAudio();

		
		SyncAnimationAndAudio(DT);
		
		
		//If I am the last node, or my child node has been preloaded.
		if(NextNode == null)
		{
			//You can only skip after I am finished.
			if(CrossPlatformInput.MouseButtonHit() && IsSkippingPermitted())
			{
				CrossPlatformInput.ResetMouseButtonHit();
				Skip();
				return false;
			}
		}
		else
		{
			if(CrossPlatformInput.MouseButtonHit() && IsSkippingPermitted() && NextNode.IsPreloaded())
			{
				CrossPlatformInput.ResetMouseButtonHit();
				Skip();
				return false;
			}
		}
		
		return CheckFinished();
	}
	
	void Skip()
	{
		
	
		if(VoiceSource != null)
		{
			
			VoiceSource.Stop();
		}
		else
		{
			Debug.LogError("Skipping a DialogueNode with no VoiceSource!");
		}
		
		float TimeLeft = 0.0f;
		
		if(LipSyncController != null)
		{
			TimeLeft = LipSyncController.GetFakeFacialAnimLength() - LipSyncController.GetFakeFacialAnimTime();
		}	
		else if(VoiceSource != null)
		{
			TimeLeft = VoiceSource.clip.length - VoiceSource.time;
		}

		Messenger<float>.Broadcast(MessengerMessageType.SkippingDialogue, TimeLeft);
	}
	
	
	protected bool CheckFinished()
	{
		if(LipSyncController != null)
		{
			
			//If the voice has stopped, but the animation has finished stop. OR the voice never plays
			if(VoiceSource != null)
			{
				if(VoiceSource.clip != null)
				{
					return !(LipSyncController.GetFakeFacialAnimTime() >= LipSyncController.GetFakeFacialAnimLength() && !VoiceSource.isPlaying);
				}
				else
				{
					//No audio, just a name
					return !(LipSyncController.GetFakeFacialAnimTime() >= LipSyncController.GetFakeFacialAnimLength());
				}
			}	
			
			return !(LipSyncController.GetFakeFacialAnimTime() >= LipSyncController.GetFakeFacialAnimLength());
			

			
		}
		else
		{
			if(VoiceSource != null)
			{
				//Danger! time is 0 whilst I'm loading and not started yet!
				if(VoiceSource.clip != null)
				{
					//If I cannot load the audio, the animation could potentially be stuck in my dialogue node because I ended early.
					//So I will use the 'bVoicePlayed' check to ensure I am being updated, and If I havent been updated for 2 seconds AFTER the audio.
					//No time ended early.
					if(VoiceSource.time == 0 && !VoiceSource.isPlaying && bVoicePlayed)
					{
						return false;
					}
					//Hack to fix stuck.
					if(fTime >= VoiceSource.clip.length+2.0f)
					{
						return false;
					}
					return VoiceSource.time < VoiceSource.clip.length;
				}
			}
			
			//We NEED a voice and we dont have one.
			return true;

		}
		
	}

	void SyncAnimationAndAudio(float DT)
	{
		//Drive the characters animation from the sound.
		if(VoiceSource != null)
		{
			if(VoiceSource.isPlaying)
			{
				if(LipSyncController != null)
				{
					LipSyncController.SetFakeFaceTime(VoiceSource.time + NegativeTime + BlendTime);
					bPlayed = true;
				}
			}
			else
			{
				//Just play on, if the audio takes longer than the animation.
				if(bPlayed)
				{
					if(LipSyncController != null)
					{
						float NewTime = LipSyncController.GetFakeFacialAnimTime() + DT;
						LipSyncController.SetFakeFaceTime(NewTime);
				
					}
				}
				else
				{
					if(LipSyncController != null)
					{
						float NewTime = LipSyncController.GetFakeFacialAnimTime() + DT;
						LipSyncController.SetFakeFaceTime(NewTime);
						
					}
				}
			}
		}
		else
		{
			
			if(LipSyncController != null)
			{
				LipSyncController.SetFakeFaceTime(BlendTime);
				
			}
			
		}

	}
	
	
	public override void Unload()
	{
		
		OnPreloadComplete = null;
		
		VoiceClip = null;
		VoiceSource = null;

		if(MyCharacter == null && !bPreloaded)
		{
			Debug.LogError("Unloading a node which is already unloaded!");
		}
		
		
		if(MyCharacter != null)
		{
			//Get out of memory...?
			AnimationState Anim = MyCharacter.animation[LipSyncFullName];
			if(Anim != null)
			{
				MyCharacter.RemoveClip(Anim.clip);
			}
			
		
			Anim = null;
		}

		LipSyncClip = null;
		
		

		
		MyCharacter = null;

			
		VoiceLoader = null;
		
		bPreloaded = false;
		
		bAnimPreloaded  =false;
		bVoicePreloaded = false;
	}

	public override void Finish ()
	{
		
		AudioManager.GetInstance().FinishDucking();

		if(bUsingUnavailableCharacter)
			return;
		
		if(!bStarted)
		{
			Debug.Log("Trying to finish a DialogueNode we did not Begin");
			Debug.Log("Text:" + GetLabelText());
		}
		
		
		
		if(!bPortraitFaded)
		{
			ConversationPanel.GetInstance().FadePortraitOut();
			bPortraitFaded = true;
		}
		
		if(VoiceSource != null)
		{
			if(VoiceSource.isPlaying)
				VoiceSource.Stop();
		
		}
		
		if(MyCharacter != null)
		{
			MyCharacter.SetLayer(LayerMask.NameToLayer("Default"));
			MyCharacter.Idle();
		}
		
	}
	
	public string GetLabelText()
	{
		return "[" + CharacterColour + "]" + PublicConstants.GetCharacterDisplayName(Char)  + " : [000000]" + Dialogue;
	}
	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}

}
