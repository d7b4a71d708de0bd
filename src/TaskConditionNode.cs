using UnityEngine;

/// <summary>
/// Tests whether a task's saved state equals TestState; IsValid does the check, and the node's
/// playback methods do no work.
/// </summary>
public class TaskConditionNode : BaseConditionNode
{
	public string TaskName;
	public PublicConstants.EpisodeTask Task;	
	public PublicConstants.TaskState TestState;
	
	protected PublicConstants.TaskState Result;
	
	public TaskConditionNode(string T, PublicConstants.TaskState S)
	{
		TaskName = T;
		// Unlike the other task nodes, the task is resolved here in the constructor, so IsValid
		// works without a preload.
		Task = PublicConstants.GetEpisodeTask(TaskName);
		
		TestState = S;
	}
	
	public override bool IsValid()
	{
		// Read afresh on every call, so the answer follows the current save data.
		Result = SaveGameManager.GetInstance().GetCurrentData().GetTaskState(Task);	
		return TestState == Result;
	}
	
	public override bool IsFinishedPreloading()
	{ return true; }
	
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
	{ return null; }
	
}
