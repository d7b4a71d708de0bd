using UnityEngine;

/// <summary>
/// Unlocks a map location in the current save data when begun. The location value comes from
/// LocationName at Preload, and the node ends the same frame.
/// </summary>
public class UnlockLocationNode : ConversationNode
{
	public string LocationName;
	public PublicConstants.MapLocation Location;
	
	public UnlockLocationNode(float D, string LN)
	{
		Delay = D;
		LocationName = LN;
	}
	
	public UnlockLocationNode(float D, string LN, ConversationNode N)
	{
		Delay = D;
		LocationName = LN;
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
		// Begin uses this value, so Preload has to run first; an unresolved name reaches
		// UnlockLocation as whatever GetMapLocation returns.
		Location = PublicConstants.GetMapLocation(LocationName);
		PreloadingCompletes(bFF);
	}
	
	public override void Begin()
	{
    	// unlock the location in the save file
    	SaveGameManager.GetInstance().GetCurrentData().UnlockLocation(Location, true);
	}
	
	public override bool CanFinishInstantly()
	{ return true; }
	
	public override bool IsFinishedPreloading()
	{ return true; }
	
	public override void Finish()
	{
	}
	
	/// <summary>
	/// Returning false lets the conversation move on the same frame the unlock happens.
	/// </summary>
	public override bool Update()
	{
		return false;
	}
	
	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}
}
