/*
 * Branching step that checks whether a named map location is unlocked in the current save and
 * continues to TrueNode or FalseNode. Preload resolves the name to a MapLocation. Begin inverts
 * the save's lock state into Result, and Result picks the next node.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IsLocationUnlockedNode : ConversationNode
{
    public string LocationName;
    public PublicConstants.MapLocation Location;
    public ConversationNode TrueNode;
    public ConversationNode FalseNode;
    protected bool bTrueNodePreloaded;
    protected bool bFalseNodePreloaded;
    protected bool Result;

    public IsLocationUnlockedNode(float D, string LN) : base()
	{
        Delay = D;
        LocationName = LN;
	}

    /// <summary>
    /// Successors come only from SetTrueFalseNodes.
    /// </summary>
    public override void SetNextNode(ConversationNode N)
	{

	}
	
	public void SetTrueFalseNodes(ConversationNode T, ConversationNode F)
	{
		TrueNode = T;
		FalseNode = F;
	}

    /// <summary>
    /// Branches count as protected only when this node PreloadsInstantly.
    /// </summary>
    public override void GetProtectedChildNodeList(List<ConversationNode> L)
    {
if (PreloadsInstantly())
        {
            if (TrueNode != null) TrueNode.GetProtectedNodeList(L);
            if (FalseNode != null) FalseNode.GetProtectedNodeList(L);
        }
    }

    /// <summary>
    /// Both branches go to UnloadBranch, whichever one Result picks.
    /// </summary>
    public override void GetUnloadChildren(List<ConversationNode> DoNotUnloadThese,List<ConversationNode> UnloadList)
    {
            UnloadBranch(TrueNode, DoNotUnloadThese, UnloadList);
            UnloadBranch(FalseNode, DoNotUnloadThese, UnloadList);
    }

    public override void Unload()
    {
        bPreloaded = false;
    }


    /// <summary>
    /// Returns 1 once flags are fixed. GetChildNodesToPreload still returns two nodes in that case.
    /// </summary>
    public override int GetNumberofChildrenToPreload(bool bFlagsFixed)
    {
        if (!bFlagsFixed)
            return 2;
        return 1;
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
    {
        Location = PublicConstants.GetMapLocation(LocationName);
        PreloadingCompletes(bFF);
    }


    public override void Begin()
    {
        // Result is true when IsMapLocationLocked reports false.
        Result = !SaveGameManager.GetInstance().GetCurrentData().IsMapLocationLocked(Location);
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
    public override ConversationNode[] GetChildNodesToPreload(bool bFlagsFixed)
    {
            // Both branches are offered whatever bFlagsFixed is, and Result is left for Begin to
            // set.
            return new ConversationNode[2] { TrueNode, FalseNode };
    }

    public override void ForceUnloadChildren()
    {
        if (TrueNode != null) TrueNode.ForceUnload();
        if (FalseNode != null) FalseNode.ForceUnload();
    }


    public override ConversationNode GetNextNode()
    {
        // Returns null when the chosen branch is unset.
        if (Result) return TrueNode;
        return FalseNode;
    }
}
