/// <summary>
/// Condition that compares one episode flag in the current save data with an expected value. The
/// flag name is resolved once in the constructor. IsValid reads the flag fresh each time it is
/// called. As a node it does nothing and leads nowhere.
/// </summary>
public class ConditionNode : BaseConditionNode
{
    public string FlagName;
    public PublicConstants.EpisodeFlag Flag;
    public bool Value;

    protected bool Result;

    public ConditionNode(string F, bool V)
    {
        FlagName = F;
        // The flag is resolved at construction rather than in Preload, so changing FlagName later
        // does not change Flag.
        Flag = PublicConstants.GetEpisodeFlag(FlagName);
        Value = V;
    }

    public override bool IsValid()
    {
        // For example, with Value false the test passes only while the stored flag is false.
        Result = SaveGameManager.GetInstance().GetCurrentData().GetFlag(Flag);
        return (Value == Result);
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
        return null;
    }
}
