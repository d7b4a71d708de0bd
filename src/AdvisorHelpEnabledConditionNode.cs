/// <summary>
/// Condition that passes when the player's help setting includes the advisor. The setting is read
/// from the profile each time IsValid is called. As a node it does no work and leads to no next
/// node.
/// </summary>
public class AdvisorHelpEnabledConditionNode : BaseConditionNode
{
    public AdvisorHelpEnabledConditionNode()
    {
    }

    public override bool IsValid()
    {
        ProfileManager.HelpType Help = ProfileManager.GetInstance().GetHelp();
        // This is true for Advisor and for Both, and false for every other help type.
        return (Help == ProfileManager.HelpType.Advisor) || (Help == ProfileManager.HelpType.Both);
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

    /// <summary>
    /// Returns null because this node is tested, not stepped through.
    /// </summary>
    public override ConversationNode GetNextNode()
    {
        return null;
    }
}
