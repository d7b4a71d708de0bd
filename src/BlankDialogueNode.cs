/*
 * Dialogue node whose constructor sets its fields after the base call. It stores the negative time
 * as an absolute value (-0.5 becomes 0.5) and looks up the character's colour.
 */
using UnityEngine;

public class BlankDialogueNode : DialogueNode
{
    public BlankDialogueNode(float De, PublicConstants.Character C, string D, string V, string A, int HC, bool SH, float NT) : base(De, C, D, V, A, HC, SH, NT)
    {
        Char = C;
        Dialogue = D;
        Delay = De;
        Voice = V;
        LipSyncAnim = A;
        HeadCamera = HC;
        ShowHead = SH;
        NegativeTime = Mathf.Abs(NT);
        CharacterColour = PublicConstants.GetCharacterColour(C);
    }
}
