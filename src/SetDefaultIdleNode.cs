/*
 * Changes which animation a character uses as its default idle. The change is applied in Finish,
 * not in Begin. Preload looks up the character; Begin only resets timing, and Update ends at once.
 */
using UnityEngine;

public class SetDefaultIdleNode : ConversationNode
{
	public PublicConstants.Character Char;
	public Character MyCharacter;
	public string NewIdleAnim;
	public bool bPlayIdle;
	public bool bImmediately;
	
	public SetDefaultIdleNode(float De,PublicConstants.Character C,string NIA,bool bI,bool bImm)
	{
		Char = C;
		Delay = De;
		NewIdleAnim = NIA;
		bPlayIdle = bI;
		bImmediately = bImm;
	}
	
	public SetDefaultIdleNode(float De,PublicConstants.Character C,string NIA,bool bI,bool bImm,ConversationNode N)
	{
		Char = C;
		Delay = De;
		NewIdleAnim = NIA;
		bPlayIdle = bI;
		bImmediately = bImm;
		NextNode = N;
	}
	
	public override void SetNextNode(ConversationNode N)
	{
		NextNode=N;
	}
	
	public override void Unload()
	{
		MyCharacter = null;
		bPreloaded = false;
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);
		PreloadingCompletes(bFF);
	}

	public override bool IsFinishedPreloading()
	{
		return true;
	}
	
	public override void Begin()
	{
		fTime = 0;
		bStarted = true;
	}

	public override bool CanFinishInstantly()
	{
		return true;
	}

	public override bool Update()
	{
		return false;
	}
	
	/// <summary>
	/// The character is fetched in Preload and cleared in Unload, so Finish must run between the
	/// two.
	/// </summary>
	public override void Finish()
	{
		MyCharacter.SetDefaultIdle(NewIdleAnim);
		if(bPlayIdle)
		{
			CharacterAnimationController Idle = MyCharacter.PlayAnimation(NewIdleAnim,0,1.0f,WrapMode.Loop);
			// Forces the controller's ANIM_STATE_2 slot to full weight and samples the animation,
			// so the new pose shows immediately instead of after blending.
			AnimationState anim_state = Idle.GetAnimState(CharacterAnimationController.AnimSlot.ANIM_STATE_2);
			anim_state.weight = 1.0f;
			MyCharacter.animation.Sample();
		}
	}
	
	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}
}
