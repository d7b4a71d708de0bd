/*
 * Menu step that waits for the player's choice. SetChildren supplies the items. Begin filters them
 * into ValidItems through MenuItem.IsValid and opens the menu through CPanel once the node is
 * preloaded; if it isn't preloaded yet, Update keeps retrying. The node runs until SelectItem
 * stores an index of zero or more. GetNextNode then returns ValidItems at that index, so the index
 * refers to the filtered list, not to Items.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuNode : ConversationNode
{
    protected ConversationNode[] Items;
    protected ConversationNode[] ValidItems;
    protected bool bOpenedMenu;
    /// <summary>
    /// -1 means no choice has been made yet. Begin resets it, and Update keeps the node running
    /// while it stays negative.
    /// </summary>
    protected int SelectedItem = -1;

    public MenuNode():  base()
    {
    }

    public override void SetNextNode(ConversationNode N)
    {
    }

    public override void Unload()
    {
        bPreloaded = false;
    }

    public override void GetProtectedChildNodeList(List<ConversationNode> L)
    {
// Every item, valid or not, is asked for its protected nodes.
if (PreloadsInstantly())
        {
            foreach (ConversationNode Item in Items)
                Item.GetProtectedNodeList(L);
        }
    }

    public override void GetUnloadChildren(List<ConversationNode> DoNotUnloadThese,List<ConversationNode> UnloadList)
    {
            // If any item is on the do-not-unload list, the method returns without queuing
            // anything.
            foreach (ConversationNode Item in Items)
            {
                if (DoNotUnloadThese.Contains(Item)) return;
            }
            foreach (ConversationNode Item in Items)
            {
                if (DoNotUnloadThese.Contains(Item) == false)
                {
                    UnloadList.Add(Item);
                    // Children are only followed for items that PreloadsInstantly.
                    if (Item.PreloadsInstantly()) Item.GetUnloadChildren(DoNotUnloadThese, UnloadList);
                }
            }
    }

    public void SetChildren(ConversationNode[] I)
    {
        Items = I;
    }

    /// <summary>
    /// The index points into GetValidItems, not GetItems.
    /// </summary>
    public void SelectItem(int i)
    {
        SelectedItem = i;
    }

    public override void ForceUnloadChildren()
    {
        foreach (ConversationNode Item in Items)
            Item.ForceUnload();
    }
    
	public override ConversationNode GetNextNode()
    {
        if (SelectedItem < 0) Debug.Log("**WARNING** SelectedItem has not been selected");
        return ValidItems[SelectedItem];
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
    {
        PreloadingCompletes(bFF);
    }

    public override int GetNumberofChildrenToPreload(bool bFlagsFixed)
    {
        // Every item is preloaded, including ones that may fail their conditions at Begin.
        return Items.Length;
    }

    public override bool IsFinishedPreloading()
    {
        return true;
    }

    protected void CheckItemValidity()
    {
        List<ConversationNode> L = new List<ConversationNode>();
        foreach (ConversationNode Item in Items)
        {
            // Items that are not MenuItem are dropped, as are items whose conditions fail. Running
            // this at Begin means inventory changes up to that moment count.
            MenuItem M = Item as MenuItem;
            if (M != null)
                if (M.IsValid()) L.Add(Item);
        }
        ValidItems = L.ToArray();
    }

    public override void Begin()
    {
        SelectedItem = -1;
        bOpenedMenu = false;
        CheckItemValidity();
        // If preloading is not done yet, Update opens the menu later.
        if (IsPreloaded())
        {
            CPanel.OpenMenu(this);
            bOpenedMenu = true;
        }
    }

    public override bool Update()
    {
        if (!bOpenedMenu && IsPreloaded())
        {
            CPanel.OpenMenu(this);
            bOpenedMenu = true;
        }
        // Returns true while the node is still waiting for a choice.
        return SelectedItem < 0;
    }

    public override void Finish()
    {
    }

    public ConversationNode[] GetItems()
    {
        return Items;
    }

    public ConversationNode[] GetValidItems()
    {
        return ValidItems;
    }

    public override ConversationNode[] GetChildNodesToPreload(bool bFlagsFixed)
    {
        return Items;
    }
}
