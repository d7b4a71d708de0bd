/// <summary>
/// Conversation step that records a sub-task in the current save data. Preload turns the task and
/// sub-task names into enum values, and Begin passes both to the save data. Begin uses whatever
/// those fields hold at the time, so a node begun before Preload sends their default values. The
/// step ends on its first Update and reports that it can finish instantly.
/// </summary>
public class AddSubTaskNode : ConversationNode
{
    public string TaskName;
    public PublicConstants.EpisodeTask Task;
    public string SubTaskName;
    public PublicConstants.EpisodeSubTask SubTask;

    public AddSubTaskNode(float D, string TN, string STN)
    {
        Delay = D;
        TaskName = TN;
        SubTaskName = STN;
    }

    public AddSubTaskNode(float D, string TN, string STN, ConversationNode N)
    {
        Delay = D;
        TaskName = TN;
        SubTaskName = STN;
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
        // The names are resolved here, not in the constructor, so changing TaskName or SubTaskName
        // takes effect at the next preload.
        Task = PublicConstants.GetEpisodeTask(TaskName);
        SubTask = PublicConstants.GetEpisodeSubTask(SubTaskName);
        PreloadingCompletes(bFF);
    }

    public override void Begin()
    {
        SaveGameManager.GetInstance().GetCurrentData().AddSubTask(Task, SubTask);
    }

    /// <summary>
    /// Returning true lets the manager move on in the same frame, instead of asking the panel to
    /// close after the node's delay.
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
