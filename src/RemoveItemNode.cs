/*
 * Removes an item from the saved inventory when the node begins. Unless the node is silent, it
 * also shows the drop in the inventory panel. Preload turns ItemName into an item type, and Update
 * ends the step immediately.
 */
using UnityEngine;

public class RemoveItemNode : ConversationNode
{
	public string ItemName;

	protected PublicConstants.ItemType Item;
	/// <summary>
	/// When true, the panel animation is skipped but the save data still loses the item. Only the
	/// three-argument constructor can set it.
	/// </summary>
	protected bool bSilent;
	
	public RemoveItemNode(float De,string It,bool bS)
	{
		Delay = De;
		ItemName = It;
		bSilent = bS;
	}	
	
	public RemoveItemNode(float De,string It)
	{
		Delay = De;
		ItemName = It;
		bSilent = false;
	}	
	
	public RemoveItemNode(float De,string It,ConversationNode N)
	{
		Delay = De;
		ItemName = It;
		NextNode=N;
		bSilent = false;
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
		Item = PublicConstants.GetItem(ItemName);
		PreloadingCompletes(bFF);
	}
	
	public override bool IsFinishedPreloading()
	{
		return true;
	}
	
	public override void Begin()
	{
		fTime = 0;
		bStarted = true;
		// An item name that resolves to None leaves both the panel and the save data untouched.
		if(Item != PublicConstants.ItemType.None)
		{
			if(!bSilent)
			{
				// The drop is shown at Vector3.zero, not at a character's hand.
				InventoryPanel.GetInstance().DropItem(Item,Vector3.zero);
			}
			SaveGameManager.GetInstance().GetCurrentData().RemoveItemFromInventory(Item);
		}
	}
	
	public override bool Update()
	{
		return false;
	}
	
	public override void Finish()
	{
	}
	
	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}
}
