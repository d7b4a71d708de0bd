/*
 * Conversation step that locks a named map location in the current save data and passes on to
 * NextNode. Preload turns the name into a MapLocation, which Begin then uses, so Preload must run
 * first. The step finishes instantly.
 */
using UnityEngine;

public class LockLocationNode : ConversationNode
{
    public string LocationName;
    public PublicConstants.MapLocation Location;

    public LockLocationNode(float D, string LN) : base()
	{
        Delay = D;
        LocationName = LN;
	}
	
	public LockLocationNode(float D, string LN,ConversationNode N) : base()
	{
        Delay = D;
        LocationName = LN;
		NextNode = N;
	}
	
	public override void SetNextNode(ConversationNode N)
	{
        NextNode = N;
	}

    public override void Unload()
    {
        bPreloaded = false;
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
    {
        // The name is resolved here rather than in the constructor, so a lookup that changes
        // between construction and preload is still caught.
        Location = PublicConstants.GetMapLocation(LocationName);
        PreloadingCompletes(bFF);
    }


    public override void Begin()
    {
        // Changes only the current save data held by SaveGameManager.
        SaveGameManager.GetInstance().GetCurrentData().LockLocation(Location);
    }

    public override bool CanFinishInstantly()
    {
        return true;
    }

    public override bool IsFinishedPreloading()
    {
        return true;
    }

    public override void Finish()
    {

    }

    public override bool Update()
    {
        return false;
    }

    public override ConversationNode GetNextNode()
    {
        return NextNode;
    }
}
