/*
 * Sets a named episode flag to a fixed boolean in the current save data. Preload turns the name
 * into an enum value, Begin writes it, and the step ends immediately.
 */
using UnityEngine;

public class SetFlagNode : ConversationNode
{
	public string FlagName;
	public PublicConstants.EpisodeFlag Flag;
	public bool Value;
	
		
	public SetFlagNode(float D,string FN,bool V)
	{
		Delay = D;
		FlagName = FN;
		Value = V;
	}
	
	public SetFlagNode(float D,string FN,bool V,ConversationNode N)
	{
		Delay = D;
		FlagName = FN;
		Value = V;
		NextNode = N;
	}
	
	public override void SetNextNode(ConversationNode N)
	{
		NextNode=N;
	}
	
	public override void Unload()
	{
		bPreloaded = false;
	}
	
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		Flag = PublicConstants.GetEpisodeFlag(FlagName);
		PreloadingCompletes(bFF);
	}
	
	public override void Begin()
	{
		// Begin needs Preload to have set Flag first. Otherwise the default enum value is written.
		SaveGameManager.GetInstance().GetCurrentData().SetFlag(Flag,Value);
	}

	public override bool CanFinishInstantly()
	{
		return true;
	}

	public override bool IsFinishedPreloading()
	{
		return (true);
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
