/*
 * Plays a character's put-down animation and, at a chosen fraction of it, shows a named scene
 * object and drops an item out of the inventory. Preload finds the character and resolves the
 * animation. A path containing '/' is streamed in; a bare name is already on the character. Either
 * way the work ends in AnimStreamingFinished, which reports completion. Begin starts the animation
 * at speed zero, and Update moves it forward by frame time so the TakeTime check sees exact
 * progress. Finish puts the character back on a looping Idle.
 */
using UnityEngine;


public class PutItemNode : ConversationNode
{
	public PublicConstants.Character Char;
	public string Anim;
	public string ObjectName;
	public string ItemName;
	public float TakeTime;

	public Character MyCharacter;
	protected string AnimFullName;
	protected string NameOnly;
	protected PublicConstants.ItemType Item;
	protected GameObject Obj;
	protected bool Taken;

	protected AnimationClip AnimClip;
	protected CharacterAnimationController AnimController;

	protected bool bFlagsFixed;
	protected PublicConstants.FixedFlagsCallback OnPreloadComplete;
	
	public PutItemNode(float De,PublicConstants.Character C,string A,string Ob,string It,float TT)
	{
		Char = C;
		Delay = De;
		Anim = A;
		ObjectName = Ob;
		ItemName = It;
		TakeTime = TT;
	}	
	
	public PutItemNode(float De,PublicConstants.Character C,string A,string Ob,string It,float TT,ConversationNode N)
	{
		Char = C;
		Delay = De;
		Anim = A;
		ObjectName = Ob;
		ItemName = It;
		TakeTime = TT;
		NextNode=N;
	}
	
	public override void SetNextNode(ConversationNode N)
	{
		NextNode=N;
	}
	

	public override void Unload()
	{
		Taken = false;
		// A clip is removed only when AnimClip is set, which happens only for animations this node
		// streamed in and added.
		AnimationState animState = MyCharacter.animation[NameOnly];
		if(animState != null && AnimClip != null)
		{
			MyCharacter.animation.RemoveClip(animState.clip);
		}
		AnimClip = null;
		Obj = null;
		bPreloaded = false;
	}
	
	public override bool PreloadsInstantly()
	{
		return true;
	}
	
	
	/// <summary>
	/// Called by the stream manager with the loaded clip, or directly with null when nothing is
	/// streamed. A streamed clip gets "_1" appended until its name is free on the character: "Give"
	/// becomes "Give_1" and then "Give_1_1".
	/// </summary>
	public void AnimStreamingFinished(AnimationClip C)
	{
		AnimClip = C;
		while(AnimClip != null && MyCharacter.animation[NameOnly] != null)
		{
			NameOnly = NameOnly + "_1";
		}
		if(AnimClip != null)
		{
			MyCharacter.animation.AddClip(AnimClip,NameOnly);
		}
		SetPreloaded();
		
		if(OnPreloadComplete != null)
		{
			OnPreloadComplete(bFlagsFixed);
		}
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		bFlagsFixed = bFF;
		OnPreloadComplete = PreloadingCompletes;
		
		MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);
		// An empty Anim or a name without '/' skips streaming and completes preloading
		// synchronously inside this call.
		if(Anim != string.Empty)
		{
			NameOnly = Anim;
			if(Anim.Contains("/"))
			{
				NameOnly = GetNameOfAnimation(Anim);
				AnimFullName = GetFullNameOfAnimation(Anim);
				StreamManager.GetInstance().StreamAnimation(Anim,AnimStreamingFinished);
			}
			else
			{
				AnimFullName = Anim;
				AnimStreamingFinished(null);
			}
		}
		else
		{
			AnimStreamingFinished(null);
		}
		Obj = GameObject.Find(ObjectName);
		Item = PublicConstants.GetItem(ItemName);
	}
	
	private string GetFullNameOfAnimation(string FullPath)
	{
		string[] Splits = FullPath.Split(new char[] {'/'});
		// Keeps the last two path segments, so "Anims/Chars/Give" gives "Chars/Give". It is only
		// called for paths containing '/', so there are always at least two segments.
		return (Splits[Splits.Length-2] + "/" + Splits[Splits.Length-1]);
	}
	
	private string GetNameOfAnimation(string FullPath)
	{
		// Returns the text after the last '/', so "Anims/Give" gives "Give".
		int Marker = FullPath.LastIndexOf("/");
		string NameOnly = FullPath.Substring(Marker+1,FullPath.Length - (Marker+1));
		return NameOnly;
	}
	
	public override bool IsFinishedPreloading()
	{
		return true;
	}
	
	public override void Begin()
	{
		fTime = 0;
		bStarted = true;
		AnimController = MyCharacter.PlayAnimation(NameOnly,0.25f,1.0f,WrapMode.ClampForever);
		// With speed zero, the only thing that moves the clip is the AdvanceTime call in
		// SyncAnimationAndAudio.
		AnimController.SetSpeed(0);
	}
	
	
	
	public override bool Update()
	{
		SyncAnimationAndAudio();
		if(AnimController != null)
		{
			// ClampForever holds the last frame, so the step ends once the time reaches the clip
			// length.
			if(AnimController.GetTime() >= AnimController.GetLength())
			{
				return false;
			}
		}
		return true;
	}

	private void SyncAnimationAndAudio()
	{
		AnimController.AdvanceTime(Time.deltaTime,false);

		if(!Taken)
		{
			// TakeTime is a fraction of the clip. With a 2 s clip and TakeTime 0.6, the object
			// appears and the item drops at 1.2 s. Taken stops this from repeating until Unload
			// clears it.
			if(AnimController.GetTime()/AnimController.GetLength() >= TakeTime)
			{
				Taken = true;
				if(ObjectName != string.Empty)
				{
					Messenger<string>.Broadcast(MessengerMessageType.GameObjectEnabled, ObjectName);
					Obj.renderer.enabled = true;
				}
				if(Item != PublicConstants.ItemType.None)
				{
					InventoryPanel.GetInstance().DropItem(Item,MyCharacter.GetRightHandBone().position);
					SaveGameManager.GetInstance().GetCurrentData().RemoveItemFromInventory(Item);
				}
			}
		}
	}
	
	
	public override void Finish()
	{
		AnimController = MyCharacter.PlayAnimation("Idle",0,1.0f,WrapMode.Loop);
		AnimController.SetSpeed(1.0f);
	}
	
	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}
}
