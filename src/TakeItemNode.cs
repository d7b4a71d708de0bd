/*
 * Plays a character animation in which the character picks something up, and at a set point in the
 * clip hides a scene object and adds an item to the inventory. Preload looks up the character.
 * When the animation name holds a slash, Preload streams the clip in. Either way it registers the
 * clip under a free name and reports completion through the stored callback. Begin starts the clip
 * frozen, and each Update advances it by the frame time. Once the clip's normalized time reaches
 * TakeTime, the pickup effects fire once. Finish switches the character to a looping Idle.
 */
using UnityEngine;

public class TakeItemNode : ConversationNode
{
	public PublicConstants.Character Char;
	public Character MyCharacter;
	public string Anim;
	public string ObjectName;
	public string ItemName;
	
	/// <summary>
	/// Fraction of the clip length, compared with GetTime()/GetLength(). For example, a 2 s clip
	/// with TakeTime 0.4 fires the pickup at 0.8 s.
	/// </summary>
	public float TakeTime;
	
	
	/// <summary>
	/// Key under which the clip is added to and played from the character's animation component; it
	/// may gain "_1" suffixes to avoid clashing names.
	/// </summary>
	protected string NameOnly;
	protected PublicConstants.ItemType Item;
	protected GameObject Obj;
	protected bool Taken;
	
	protected AnimationClip AnimClip;
	protected CharacterAnimationController AnimController;
	
	protected bool bFlagsFixed;
	/// <summary>
	/// Kept so AnimStreamingFinished can report back to the caller after streaming ends.
	/// </summary>
	protected PublicConstants.FixedFlagsCallback OnPreloadComplete;
	
	public override void SetNextNode(ConversationNode N)
	{ NextNode = N; }
	
	public TakeItemNode(float De, PublicConstants.Character C, string A, string Ob, string It, float TT)
	{
		Char = C;
		Delay = De;
		Anim = A;
		ObjectName = Ob;
		ItemName = It;
		TakeTime = TT;
	}
	
	public TakeItemNode(float De, PublicConstants.Character C, string A, string Ob, string It, float TT, ConversationNode N)
	{
		Char = C;
		Delay = De;
		Anim = A;
		ObjectName = Ob;
		ItemName = It;
		TakeTime = TT;
		
		NextNode = N;
	}
	
	public override void Unload()
	{
		// The clip is removed only when this node added one (AnimClip set), looked up by the
		// possibly suffixed NameOnly.
		AnimationState AS = MyCharacter.animation[NameOnly];
		if(AS != null && AnimClip != null)
		{
			MyCharacter.animation.RemoveClip(AS.clip);
		}
		
		AnimClip = null;
		MyCharacter = null;
		Obj = null;
		bPreloaded = false;
	}
	
	public override bool PreloadsInstantly()
	{ return true; }
	
	public void AnimStreamingFinished(AnimationClip C)
	{
		AnimClip = C;
		
		// Appends "_1" until the name is free, e.g. "Take" taken gives "Take_1", then "Take_1_1".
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
		// An empty name or a name without a slash skips streaming and completes preload at once
		// with no clip, so the name is played as given.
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
		
		// In the non-streaming branches the completion callback has already run, so Obj and Item
		// are assigned after it.
		Obj = GameObject.Find(ObjectName);
		
		Item = PublicConstants.GetItem(ItemName);
	}
	

	
	string GetFullNameOfAnimation(string FullPath)
	{
		string[] Split = FullPath.Split(new char[] {'/'});
		return Split[Split.Length - 2] + "/" + Split[Split.Length - 1];
	}
	
	string GetNameOfAnimation(string FullPath)
	{
		// LastIndexOf gives -1 without a slash, so the whole string is kept. "Anims/Take" gives
		// i=5 and Substring(6, 4), which is "Take".
		int i = FullPath.LastIndexOf("/");
		string R = FullPath.Substring(i+1, FullPath.Length - (i+1));
		return R;
	}
	
	public override bool IsFinishedPreloading()
	{ return true; }
	
	public override void Begin()
	{
		fTime = 0.0f;	
		Taken = false;
		bStarted = true;
		
		// Speed 0 stops the clip playing by itself; SyncAnimationAndAudio drives its time by
		// deltaTime, and ClampForever holds the last pose.
		AnimController = MyCharacter.PlayAnimation(NameOnly, 0.25f, 1.0f, WrapMode.ClampForever);
		AnimController.SetSpeed(0.0f);
	}
	
	public override bool Update()
	{
		SyncAnimationAndAudio();
		
		if(AnimController != null)
		{
			// The node ends once the clip time reaches its length.
			return !(AnimController.GetTime() >= AnimController.GetLength());
		}
		
		return true;
	}
	
	void SyncAnimationAndAudio()
	{
		AnimController.AdvanceTime(Time.deltaTime, false);
		
		
		if(!Taken && AnimController.GetTime() / AnimController.GetLength() >= TakeTime)
		{
			AudioManager.GetInstance().PlayPickUpEffect(0.5f);
			Taken = true;
			if(ObjectName != string.Empty)
			{
				// The broadcast goes out even when the object was not found.
				Messenger <string>.Broadcast(MessengerMessageType.GameObjectDisabled,ObjectName);
				if(Obj != null)
				{
					// Hides only the renderer when there is one; otherwise the whole object is
					// deactivated.
					if(Obj.renderer != null)
					{
						Obj.renderer.enabled = false;
					}
					else
					{
						Obj.SetActive(false);
					}
				}
				else
				{
					Debug.LogWarning("Obj is Null!");
				}
			}
			
			if(Item != PublicConstants.ItemType.None)
			{
				InventoryPanel.GetInstance().TakeItem(Item, MyCharacter.GetRightHandBone().position);
				SaveGameManager.GetInstance().GetCurrentData().AddItemToInventory(Item);
			}
		}
	}
	
	public override void Finish()
	{ 
		// Replaces the take controller with a looping Idle at normal speed.
		AnimController = MyCharacter.PlayAnimation("Idle", 0.0f, 1.0f, WrapMode.Loop);
		AnimController.SetSpeed(1.0f);
	}
	
	public override ConversationNode GetNextNode()
	{ return NextNode;}
}
