/*
 * When begun, asks the conversation manager to load the level named ExitName; it has no preload
 * work and ends the same frame.
 */
using UnityEngine;

public class TriggerExitNode : ConversationNode
{
	public string ExitName;
	
	public TriggerExitNode(float D, string EN)
	{
		Delay = D;
		ExitName = EN;
	}
	
	public TriggerExitNode(float D, string EN, ConversationNode N)
	{
		Delay = D;
		ExitName = EN;
		NextNode = N;
	}
	
	public override void SetNextNode(ConversationNode N)
	{ NextNode = N; }
	
	public override void Unload()
	{
		bPreloaded = false;
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		PreloadingCompletes(bFF);
	}
	
	public override void Begin()
	{
		// The load request goes out at Begin; Update then returns false, so the node finishes
		// right away.
		ConversationManager.GetInstance().LoadLevel(ExitName);
	}
	
	public override bool CanFinishInstantly()
	{ return true; }
	
	public override bool IsFinishedPreloading()
	{ return true; }
	
	public override void Finish()
	{
		
	}
	
	public override bool Update()
	{
		return false;
	}
	
	public override ConversationNode GetNextNode()
	{return NextNode;}
}
