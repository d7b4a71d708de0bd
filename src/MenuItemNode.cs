/*
 * Dialogue line that can be offered as a menu choice. It is valid only when every attached
 * BaseConditionNode passes, and MenuNode drops invalid items before showing the menu.
 */
using UnityEngine;
using System;

public class MenuItemNode : DialogueNode,MenuItem
{
    BaseConditionNode[] Conditions;
    /// <summary>
    /// The base constructor receives the same values, and the fields are then set again here.
    /// NegativeTime is stored as its absolute value, so -0.5 becomes 0.5.
    /// </summary>
    public MenuItemNode(float De, string H, PublicConstants.Character C, string D, string V,string A, int HC, bool SH, float NT) : base(De,C, D, V,A, HC,SH,NT)
    {
        Heading = H;
        Char = C;
        Dialogue = D;
        Delay = De;
        Voice = V;
        LipSyncAnim = A;
        this.HeadCamera = HC;
        ShowHead = SH;
        NegativeTime = Mathf.Abs(NT);
        CharacterColour = PublicConstants.GetCharacterColour(C);
    }

    public override void SetNextNode(ConversationNode N)
    {
        NextNode = N;
    }

    public void SetConditions(BaseConditionNode[] C)
    {
        Conditions = C;
    }

    public bool IsValid()
    {
        // With no conditions set, the item is always valid. Otherwise the first failing condition
        // stops the check and returns false.
        if (Conditions == null) return true;
        foreach (BaseConditionNode B in Conditions)
            if (!B.IsValid()) return false;
        return true;
    }

    public override void Unload()
    {
        base.Unload();
    }

}
