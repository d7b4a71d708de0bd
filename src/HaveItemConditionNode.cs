/*
 * Condition that gates a menu choice. IsValid passes when the item's presence in the current
 * inventory equals bDesiredResult. The node takes no part in the flow itself: Begin, Update and
 * Finish do nothing, and GetNextNode returns null.
 */
using UnityEngine;

public class HaveItemConditionNode : BaseConditionNode
{
    public string ItemName;
    public PublicConstants.ItemType Item;
    public ConversationNode TrueNode;
    public ConversationNode FalseNode;
    public bool bDesiredResult;
    protected bool Result;

    public HaveItemConditionNode(string IN, bool b)
    {
        ItemName = IN;
        bDesiredResult = b;
    }

    public override bool IsValid()
    {
        // The item is resolved on every call rather than in Preload, so IsValid works even if the
        // node was never preloaded.
        Item = PublicConstants.GetItem(ItemName);
        Result =  SaveGameManager.GetInstance().GetCurrentData().DoesInventoryContain(Item);
        // Example: with bDesiredResult false and the item absent, Result is false, so the
        // condition passes.
        return Result == bDesiredResult;
    }

    public override bool IsFinishedPreloading()
    {
        return true;
    }
    public override void Unload()
    {
        bPreloaded = false;
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes,bool bFF)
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
        return null;
    }
}
