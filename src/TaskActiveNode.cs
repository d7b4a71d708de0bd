using UnityEngine;
using System.Collections.Generic;

public class TaskActiveNode : ConversationNode
{
	public string TaskName;
	public PublicConstants.EpisodeTask Task;	
	
	public ConversationNode TrueNode;
	public ConversationNode FalseNode;
	
	protected bool bTrueNodePreloaded;
	protected bool bFalseNodePreloaded;
	
	protected bool Result;
	
	/// <summary>
	/// Branches a conversation on whether a task is active in the current save data. Preload turns
	/// TaskName into a task value. GetChildNodesToPreload hands back both branches, or, when flags
	/// are fixed, tests the task at once and returns only the matching branch. Begin tests the task
	/// again, Update ends the node at once, and GetNextNode returns TrueNode or FalseNode from that
	/// result.
	/// </summary>
	public TaskActiveNode(float D, string TN)
	{
		Delay = D;
		TaskName = TN;
	}
	
	/// <summary>
	/// Ignored; successors come only from SetTrueFalseNodes.
	/// </summary>
	public override void SetNextNode(ConversationNode N)
	{
	}
	
	public void SetTrueFalseNodes(ConversationNode T, ConversationNode F)
	{
		TrueNode = T;
		FalseNode = F;
	}
	
	public override void GetProtectedChildNodeList(List<ConversationNode> L)
	{
		// Branches join the protected list only when PreloadsInstantly reports true.
		if(PreloadsInstantly())
		{
			if(TrueNode != null) { TrueNode.GetProtectedNodeList(L);}
			if(FalseNode != null) { FalseNode.GetProtectedNodeList(L);}
		}
	}
	
	public override void GetUnloadChildren(List<ConversationNode> DoNotUnloadThese,List<ConversationNode> UnloadList)
	{
		// Both branches are offered for unloading whatever the result was.
		UnloadBranch(TrueNode, DoNotUnloadThese, UnloadList);
		UnloadBranch(FalseNode, DoNotUnloadThese, UnloadList);
	}
	
	public override void Unload()
	{
		bPreloaded = false;	
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		Task = PublicConstants.GetEpisodeTask(TaskName); 
		PreloadingCompletes(bFF);
	}
	
	public override void Begin()
	{
		// Begin reads the task state afresh, so the branch taken follows the state at Begin rather
		// than at preload.
		Result = SaveGameManager.GetInstance().GetCurrentData().IsTaskActive(Task);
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
	
	
	/// <summary>
	/// Must match the length of the array from GetChildNodesToPreload for the same flag: 2 when
	/// both branches load, 1 when only one does.
	/// </summary>
	public override int GetNumberofChildrenToPreload(bool bFlagsFixed)
	{
		if(!bFlagsFixed)
			return 2;
		return 1;
	}
	
	public override ConversationNode[] GetChildNodesToPreload(bool bFlagsFixed)
	{
		if(!bFlagsFixed)
		{
			return new ConversationNode[2] {TrueNode, FalseNode};
		}
		else
		{
			// With fixed flags the state is read now and only the matching branch is preloaded.
			Result = SaveGameManager.GetInstance().GetCurrentData().IsTaskActive(Task);
			if(Result)
				return new ConversationNode[1] {TrueNode};
			else
				return new ConversationNode[1] {FalseNode};
		}
	}
	
	public override void ForceUnloadChildren()
	{
		if(TrueNode != null)
		{
			TrueNode.ForceUnload();
		}
		
		if(FalseNode != null)
		{
			FalseNode.ForceUnload();
		}
	}
	
	public override ConversationNode GetNextNode()
	{
		// Returns null when the chosen branch was never set.
		if(Result)
			return TrueNode;
		else
			return FalseNode;
	}
}
