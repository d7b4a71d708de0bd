/*
 * Branches a conversation on whether a sub task's saved state is Active. Preload turns the task
 * and sub task names into enum values, and Begin reads the current save data to choose between
 * TrueNode and FalseNode. When flags are not fixed, both branches are preloaded. When they are
 * fixed, the state is read early and only the chosen branch is preloaded.
 */
using System;
using System.Collections.Generic;
using LODEnums;
using UnityEngine;

// Tests to see if a sub task is active

public class SubTaskActiveNode : ConversationNode
{
	public string TaskName;
	public PublicConstants.EpisodeTask Task;
	public string SubTaskName;
	public PublicConstants.EpisodeSubTask SubTask;
	public ConversationNode TrueNode;
	public ConversationNode FalseNode;

	protected bool bTrueNodePreloaded;
	protected bool bFalseNodePreloaded;
	protected bool Result;



	public SubTaskActiveNode(float D, string TN, string STN)
	{
		Delay = D;
		TaskName = TN;
		SubTaskName = STN;
	}

	/// <summary>
	/// Ignored, because the branches come from SetTrueFalseNodes.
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
		// Branches are protected only when PreloadsInstantly returns true.
		if (PreloadsInstantly() == true)
		{
			if (TrueNode != null)
				TrueNode.GetProtectedNodeList(L);
			if (FalseNode != null)
				FalseNode.GetProtectedNodeList(L);
		}
	}

	public override void GetUnloadChildren(List<ConversationNode> DoNotUnloadThese, List<ConversationNode> UnloadList)
	{
		UnloadBranch(TrueNode, DoNotUnloadThese, UnloadList);
		UnloadBranch(FalseNode, DoNotUnloadThese, UnloadList);
	}

	public override void Unload()
	{
		bPreloaded = false;
	}

	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		// Task and SubTask are set only here, so Begin and the fixed-flag path depend on Preload
		// having run first.
		Task = PublicConstants.GetEpisodeTask(TaskName);
		SubTask = PublicConstants.GetEpisodeSubTask(SubTaskName);
		PreloadingCompletes(bFF);
	}

	public override void Begin()
	{
			Result = SaveGameManager.GetInstance().GetCurrentData().GetSubTaskState(Task, SubTask) == PublicConstants.TaskState.Active;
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

	public override int GetNumberofChildrenToPreload(bool bFlagsFixed)
	{
		// Returns 2 while flags can still change, because either branch may be taken. Returns 1
		// once flags are fixed.
		if (bFlagsFixed == false)
			return 2;
		else return 1;
	}
	public override ConversationNode[] GetChildNodesToPreload(bool bFlagsFixed)
	{
		if (bFlagsFixed == false)
			return new ConversationNode[2] { TrueNode, FalseNode };
		else
		{
			// Reads the state now, and Begin reads it again later.
			Result = SaveGameManager.GetInstance().GetCurrentData().GetSubTaskState(Task, SubTask) == PublicConstants.TaskState.Active;
			if (Result == true)
				return new ConversationNode[1] { TrueNode };
			else return new ConversationNode[1] { FalseNode };
		}
	}
	public override void ForceUnloadChildren()
	{
		if (TrueNode != null)
			TrueNode.ForceUnload();
		if (FalseNode != null)
			FalseNode.ForceUnload();
	}

	public override ConversationNode GetNextNode()
	{
		if (Result == true)
			return TrueNode;
		else return FalseNode;
	}
}	
