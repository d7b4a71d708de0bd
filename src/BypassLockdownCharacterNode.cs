/// <summary>
/// Conversation node that holds one character. CanBypassCharacter returns true only for that
/// character. Preload also fetches the character object into MyCharacter. Begin, Update and Finish
/// do nothing, and the node can finish instantly.
/// </summary>
public class BypassLockdownCharacterNode : ConversationNode
{
    public PublicConstants.Character Char;

    public Character MyCharacter;

    public BypassLockdownCharacterNode(float D, PublicConstants.Character C)
    {
        Delay = D;
        Char = C;
    }

    public BypassLockdownCharacterNode(float D, PublicConstants.Character C, ConversationNode N)
    {
        Delay = D;
        Char = C;
        NextNode = N;
    }

    public override void SetNextNode(ConversationNode N)
    {
        NextNode = N;
    }

    public override void Unload()
    {
        bPreloaded = false;
    }

    /// <summary>
    /// A plain equality test. A node built for character C gives true for C and false for every
    /// other character, preloaded or not.
    /// </summary>
    public bool CanBypassCharacter(PublicConstants.Character C)
    {
        return (Char == C);
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
    {
        // The lookup happens in Preload, so MyCharacter stays at its default until the node has
        // been preloaded.
        MyCharacter = CharacterManager.GetInstance().GetCharacter(Char);
        PreloadingCompletes(bFF);
    }

    public override void Begin()
    {
    }

    /// <summary>
    /// The node does nothing when it runs, so the manager may pass it in the same frame.
    /// </summary>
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
}
