/*
 * Opens the map screen through the action queue when begun, passing ForceLocation along, and ends
 * the same frame with no preload work.
 */
using UnityEngine;

public class TriggerMapScreenNode : ConversationNode
{
	public bool ForceLocation;
	
	public TriggerMapScreenNode(float D, bool bF)
	{
		Delay = D;
		ForceLocation = bF;
	}
	
	public TriggerMapScreenNode(float D, bool bF, ConversationNode N)	
	{
		Delay = D;
		ForceLocation = bF;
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
		// ForceLocation from the constructor is passed straight through; this node does not act on
		// it itself.
		ActionQueueManager.GetInstance().TriggerMap(ForceLocation);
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
