/*
 * Changes the animation a character uses for walking. The new name is applied in Finish, not in
 * Begin. Preload looks up the character and reports done, Update ends at once, and Unload clears
 * the reference.
 */
using UnityEngine;

public class SetWalkAnimNode : ConversationNode
{
	public PublicConstants.Character Char;
	public Character MyCharacter;
	public string NewWalkAnim;
	
	public SetWalkAnimNode(float De,PublicConstants.Character C,string NWA)
	{
		Char = C;
		Delay = De;
		NewWalkAnim = NWA;
	}
	
	public SetWalkAnimNode(float De,PublicConstants.Character C,string NWA,ConversationNode N)
	{
		Char = C;
		Delay = De;
		NewWalkAnim = NWA;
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
	
	public override bool Update()
	{
		return false;
	}
	
	public override void Finish()
	{
		// MyCharacter is set only in Preload and cleared in Unload, so Finish must run between the
		// two.
		MyCharacter.SetWalkAnimationName(NewWalkAnim);
	}
	
	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}
}
