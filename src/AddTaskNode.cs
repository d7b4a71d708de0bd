/// <summary>
/// Conversation step that adds one episode task to the current save data. Preload resolves TaskName
/// into a task value and Begin records it. Update is false at once and the node can finish
/// instantly, so the manager passes over it without waiting.
/// </summary>
public class AddTaskNode : ConversationNode
{
    public string TaskName;
    public PublicConstants.EpisodeTask Task;

    public AddTaskNode(float D, string TN)
    {
        Delay = D;
        TaskName = TN;
    }

    public AddTaskNode(float D, string TN, ConversationNode N)
    {
        Delay = D;
        TaskName = TN;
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

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
    {
        // Begin uses this value, so the node must be preloaded before it begins.
        Task = PublicConstants.GetEpisodeTask(TaskName);
        PreloadingCompletes(bFF);
    }

    public override void Begin()
    {
        SaveGameManager.GetInstance().GetCurrentData().AddTask(Task);
    }

    /// <summary>
    /// Returning true lets the manager go straight on to the next node.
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
