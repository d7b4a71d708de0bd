/*
 * Branching step that compares the loaded scene's name with SceneName and continues to TrueNode or
 * FalseNode. No lookup is needed, so Preload only reports completion. While flags are not fixed,
 * both branches are preloaded. Once flags are fixed, the scene check runs early and only the
 * matching branch is offered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IsInLocationNode : ConversationNode
{
    public string SceneName;
    public ConversationNode TrueNode;
    public ConversationNode FalseNode;
    protected bool bTrueNodePreloaded;
    protected bool bFalseNodePreloaded;
    protected bool Result;

	public IsInLocationNode(float D,string SN) : base()
	{
        Delay = D;
        SceneName = SN;
	}

    /// <summary>
    /// Successors come from SetTrueFalseNodes, so a next node passed here is ignored.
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
    /// Branches are added to the protected list only when this node PreloadsInstantly. Null
    /// branches are skipped.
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
    /// Both branches go to UnloadBranch, whichever one is taken.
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


    public override int GetNumberofChildrenToPreload(bool bFlagsFixed)
    {
        if (!bFlagsFixed)
            return 2;
        return 1;
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
    {
        PreloadingCompletes(bFF);
    }


    public override void Begin()
    {
        // An exact, case-sensitive string match. "Town" and "town" differ.
        Result = Application.loadedLevelName == SceneName;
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
        if (!bFlagsFixed)
            return new ConversationNode[2] { TrueNode, FalseNode };
        // This also sets Result, so a scene change before Begin is picked up again in Begin.
        Result = Application.loadedLevelName == SceneName;
        if (Result) return new ConversationNode[1] { TrueNode };
        return new ConversationNode[1] { FalseNode };
    }

    public override void ForceUnloadChildren()
    {
        if (TrueNode != null) TrueNode.ForceUnload();
        if (FalseNode != null) FalseNode.ForceUnload();
    }


    public override ConversationNode GetNextNode()
    {
        // Returns null if the chosen branch was never set.
        if (Result) return TrueNode;
        return FalseNode;
    }
}
