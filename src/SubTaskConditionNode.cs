/*
 * Checks whether a sub task's saved state equals a given TaskState. The names are resolved to enum
 * values in the constructor, and IsValid compares them against the current save data. The node has
 * no successor of its own.
 */
using LODEnums;
using UnityEngine;

// Tests for any state on a sub task

public class SubTaskConditionNode : BaseConditionNode
{
	public string TaskName;
	public string SubTaskName;
	public PublicConstants.EpisodeTask Task;
	public PublicConstants.EpisodeSubTask SubTask;
	public PublicConstants.TaskState TestState;
	protected PublicConstants.TaskState Result;	

	public SubTaskConditionNode(string T, string ST, PublicConstants.TaskState S)
	{
		TaskName = T;
		SubTaskName = ST;
		Task = PublicConstants.GetEpisodeTask(TaskName);
		SubTask = PublicConstants.GetEpisodeSubTask(SubTaskName);
		TestState = S;
	}

	public override bool IsValid()
	{
		// The state is read fresh on each call and kept in Result. The test is exact equality with
		// TestState.
		Result = SaveGameManager.GetInstance().GetCurrentData().GetSubTaskState(Task, SubTask);
		return TestState == Result;
	}

	public override bool IsFinishedPreloading()
	{
		return true;
	}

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
	}

	public override bool Update()
	{
		return false;
	}

	public override void Finish()
	{
	}

	public override void SetNextNode(ConversationNode N)
	{
	}

	public override ConversationNode GetNextNode()
	{
		// Returns null because the node is used as a condition rather than as a step with a
		// successor.
		return null;
	}
}
