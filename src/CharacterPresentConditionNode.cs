/// <summary>
/// Condition that passes when the character manager can find the given character, either as a
/// normal character or as an invisible one. It is checked again on each IsValid call. As a node it
/// does no work and returns no next node.
/// </summary>
public class CharacterPresentConditionNode : BaseConditionNode
{
    public PublicConstants.Character Char;

    public CharacterPresentConditionNode(PublicConstants.Character C)
    {
        Char = C;
    }

    public override bool IsValid()
    {
        Character TmpChar = null;
        TmpChar = CharacterManager.GetInstance().GetCharacter(Char);
        // The invisible lookup is tried only when the normal one returns null. False comes back
        // only when both lookups fail.
        if (TmpChar == null)
        {
            InvisibleCharacter TmpInvis = CharacterManager.GetInstance().GetInvisibleCharacter(Char);
            if (TmpInvis == null)
            {
                return false;
            }
        }
        return true;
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
        // Returns null because a condition is tested for its result, not stepped through.
        return null;
    }
}
