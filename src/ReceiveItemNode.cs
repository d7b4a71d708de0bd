/*
 * Plays animations on a giving and a receiving character together. At a fraction of the giver's
 * animation, it plays a receive sound and adds the item to the inventory. Preload finds both
 * characters and resolves each animation, streamed or already present. Each finishing callback
 * sets its own flag, and whichever arrives second marks the node preloaded and calls the stored
 * completion callback. Begin starts both animations at speed zero, and Update advances both each
 * frame until the giver's clip ends. Finish returns both characters to idle.
 */
using UnityEngine;

public class ReceiveItemNode : ConversationNode
{
	public PublicConstants.Character Char;
	public string Anim;
	public string ItemName;
	public float TakeTime;
	public PublicConstants.Character ReceivingChar;
	public Character ReceivingCharacter;
	public string ReceivingAnim;
	public float ReceivingOffset;

	public Character MyCharacter; 
	protected string NameOnly;
	protected string ReceivingNameOnly;
	protected PublicConstants.ItemType Item;
	protected bool Taken;

	protected AnimationClip AnimClip;
	protected CharacterAnimationController AnimController;
	protected AnimationClip ReceivingAnimClip;
	protected CharacterAnimationController ReceivingAnimController;

	protected bool bFlagsFixed;

	protected PublicConstants.FixedFlagsCallback OnPreloadComplete;

	/// <summary>
	/// These are cleared in Preload. Both must be true before preloading counts as done.
	/// </summary>
	protected bool bAnimStreamed;
	protected bool bReceivingAnimStreamed;
	
	public ReceiveItemNode(float De,PublicConstants.Character C,string A,PublicConstants.Character C2,string A2,string It,float TT)
	{
		Char = C;
		ReceivingChar = C2;
		Delay = De;
		Anim = A;
		ReceivingAnim = A2;
		ItemName = It;
		TakeTime = TT;
	}

	public ReceiveItemNode(float De,PublicConstants.Character C,string A,PublicConstants.Character C2,string A2,string It,float TT,ConversationNode N)
	{
		Char = C;
		ReceivingChar = C2;
		Delay = De;
		Anim = A;
		ReceivingAnim = A2;
		ItemName = It;
		TakeTime = TT;
		NextNode=N;
	}
	
	public override void SetNextNode(ConversationNode N)
	{
		NextNode=N;
	}
	

	/// <summary>
	/// Removes only the clips this node streamed in and added, then clears every reference so the
	/// next Preload looks the characters up again.
	/// </summary>
	public override void Unload()
	{
		AnimationState animState = MyCharacter.animation[NameOnly];
		if(animState != null && AnimClip != null)
		{
			MyCharacter.animation.RemoveClip(animState.clip);
		}
		
		AnimationState animState_1 = ReceivingCharacter.animation[ReceivingNameOnly];
		if(animState_1 != null && ReceivingAnimClip != null)
		{
			ReceivingCharacter.animation.RemoveClip(animState_1.clip);
		}
		
		AnimClip = null;
		ReceivingAnimClip = null;
		MyCharacter = null;
		ReceivingCharacter = null;
		AnimController = null;
		ReceivingAnimController = null;
		
		bPreloaded = false;
	}
	
	public override bool PreloadsInstantly()
	{
		return true;
	}
	
	/// <summary>
	/// A streamed clip is added under NameOnly, with "_1" appended while that name is already taken
	/// on the character.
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
		bAnimStreamed = true;
		// This check makes completion independent of the order in which the two animations arrive.
		if(bReceivingAnimStreamed)
		{
			SetPreloaded();
			if(OnPreloadComplete != null)
			{
				OnPreloadComplete(bFlagsFixed);
			}
		}
	}

	/// <summary>
	/// Does the same work as AnimStreamingFinished for the receiving character and its flag.
	/// </summary>
	public void ReceivingAnimStreamingFinished(AnimationClip C)
	{
		ReceivingAnimClip = C;
		while(ReceivingAnimClip != null && ReceivingCharacter.animation[ReceivingNameOnly] != null)
		{
			ReceivingNameOnly = ReceivingNameOnly + "_1";
		}
		if(ReceivingAnimClip != null)
		{
			ReceivingCharacter.animation.AddClip(ReceivingAnimClip,ReceivingNameOnly);
		}
		bReceivingAnimStreamed = true;
		if(bAnimStreamed)
		{
			SetPreloaded();
			if(OnPreloadComplete != null)
			{
				OnPreloadComplete(bFlagsFixed);
			}
		}
	}

	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		bFlagsFixed = bFF;
		OnPreloadComplete = PreloadingCompletes;
		
		// These flags must be cleared before any callback runs, because callbacks for animations
		// that are not streamed fire synchronously later in this method.
		bReceivingAnimStreamed = false;
		bAnimStreamed = false;

		MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);
		ReceivingCharacter = CharacterManager.GetInstance().GetCharacter(ReceivingChar);
		if(Anim != string.Empty)
		{
			NameOnly = Anim;
			if(Anim.Contains("/"))
			{
				NameOnly = GetNameOfAnimation(Anim);
				StreamManager.GetInstance().StreamAnimation(Anim,AnimStreamingFinished);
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
		
		// When neither animation is streamed, this branch's callback is the one that completes
		// preloading, still inside Preload.
		if(ReceivingAnim != string.Empty)
		{
			ReceivingNameOnly = ReceivingAnim;
			if(ReceivingAnim.Contains("/"))
			{
				ReceivingNameOnly = GetNameOfAnimation(ReceivingAnim);
				StreamManager.GetInstance().StreamAnimation(ReceivingAnim,ReceivingAnimStreamingFinished);
			}
			else
			{
				ReceivingAnimStreamingFinished(null);
			}
		}
		else
		{
			ReceivingAnimStreamingFinished(null);
		}

		Item = PublicConstants.GetItem(ItemName);
	}

	/// <summary>
	/// Returns the text after the last '/', so "Anims/Take" gives "Take".
	/// </summary>
	private string GetNameOfAnimation(string FullPath)
	{
		int Marker = FullPath.LastIndexOf("/");
		string NameOnly = FullPath.Substring(Marker+1,FullPath.Length - (Marker+1));
		return NameOnly;
	}

	public override bool IsFinishedPreloading()
	{
		// Unlike the one-character nodes, this reports true only after both callbacks have run.
		return (bPreloaded);
	}
	
	public override void Begin()
	{
		fTime = 0;
		// Taken is reset here so each Begin can trigger the handover again.
		Taken = false;
		bStarted = true;
		AnimController = MyCharacter.PlayAnimation(NameOnly,0.25f,1.0f,WrapMode.ClampForever);
		AnimController.SetSpeed(0);
		ReceivingAnimController = ReceivingCharacter.PlayAnimation(ReceivingNameOnly,0.25f,1.0f,WrapMode.ClampForever);
		ReceivingAnimController.SetSpeed(0);
	}
	
	
	
	public override bool Update()
	{
		SyncAnimationAndAudio();
		if(AnimController != null)
		{
			// Only the giver's animation decides when the step ends; the receiver's progress is
			// not checked.
			if(AnimController.GetTime() >= AnimController.GetLength())
			{
				return false;
			}
		}
		return true;
	}

	private void SyncAnimationAndAudio()
	{
		// Both clips are advanced by the same frame time, so they stay in step with each other.
		ReceivingAnimController.AdvanceTime(Time.deltaTime,false);
		AnimController.AdvanceTime(Time.deltaTime,false);
		if(!Taken)
		{
			// With a 3 s giver clip and TakeTime 0.5, the receive sound plays and the item is
			// added at 1.5 s.
			if(AnimController.GetTime()/AnimController.GetLength() >= TakeTime)
			{
				AudioManager.GetInstance().PlayReceiveEffect(0.5f);
				Taken = true;
				if(Item != PublicConstants.ItemType.None)
				{
					InventoryPanel.GetInstance().TakeItem(Item,MyCharacter.GetRightHandBone().position);
					SaveGameManager.GetInstance().GetCurrentData().AddItemToInventory(Item);
				}
			}
		}
	}
	
	public override void Finish()
	{
		MyCharacter.Idle();
		ReceivingCharacter.Idle();
	}
	
	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}
}
