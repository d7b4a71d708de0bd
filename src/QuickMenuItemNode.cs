/*
 * A menu entry node that does nothing when run. Preload completes at once, Update ends
 * immediately, and IsValid decides from the attached conditions whether the entry applies.
 */
using UnityEngine;

public class QuickMenuItemNode : ConversationNode, MenuItem
{
	private BaseConditionNode[] Conditions;
	
	public QuickMenuItemNode(float De,string H)
	{
		Heading=H;
		Delay=De;
	}

	public override void SetNextNode(ConversationNode N)
	{
		NextNode=N;
	}
	
	public void SetConditions(BaseConditionNode[] C)
	{
		Conditions = C;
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
	
	/// <summary>
	/// Returns true when no conditions are set, including an empty array. Otherwise it returns
	/// false at the first condition whose IsValid fails.
	/// </summary>
	public bool IsValid()
	{
		if(Conditions == null)
		{
			return true;
		}
		foreach(BaseConditionNode C in Conditions)
		{
			if(!C.IsValid())
			{
				return false;
			}
		}
		return true;
	}
}
