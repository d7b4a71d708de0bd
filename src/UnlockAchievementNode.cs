using UnityEngine;

/// <summary>
/// Turns an achievement name into an achievement value at Preload, logging a warning that names it.
/// Begin only checks the name's prefix, and the node then finishes the same frame.
/// </summary>
public class UnlockAchievementNode : ConversationNode
{
	public string AchievementName;
	public PublicConstants.Achievement Achievement;
	
	public UnlockAchievementNode(float D, string Ach)
	{
		Delay = D;
		AchievementName = Ach;
	}
	
	public UnlockAchievementNode(float D, string Ach, ConversationNode N)
	{
		Delay = D;
		AchievementName = Ach;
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
		Achievement = PublicConstants.GetAchievement(AchievementName);
		// The warning is logged when the node preloads, before Begin runs.
		Debug.LogWarning("*** UNLOCK ACHIEVEMENT :: " + AchievementName + "***");
		
		PreloadingCompletes(bFF);
	}
	
	public override void Begin()
	{
		// Case-sensitive prefix check; a name without "SLOP" at the front logs an error.
		if(!AchievementName.StartsWith("SLOP"))
		{
			Debug.LogError("BAD ACHIEVEMENT NAME!");
		}
		else
		{
		}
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
	{
    	return NextNode;
	}
}
