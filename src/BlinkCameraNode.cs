/// <summary>
/// Conversation step that cuts to a named camera behind a blink. Preload finds the camera by name.
/// Begin starts the blink with SwitchCamera as its callback. Update keeps the node running until
/// that callback has made the camera current and set Finished.
/// </summary>
public class BlinkCameraNode : ConversationNode
{
    public string CameraName;

    protected GameCamera Cam;
    protected bool Finished;

    public BlinkCameraNode(float D, string CN)
    {
        Delay = D;
        CameraName = CN;
    }

    public BlinkCameraNode(float D, string CN, ConversationNode N)
    {
        Delay = D;
        CameraName = CN;
        NextNode = N;
    }

    public override void SetNextNode(ConversationNode N)
    {
        NextNode = N;
    }

    public override void Unload()
    {
        // Clearing the camera means another Preload is needed before this node can switch again.
        Cam = null;
        bPreloaded = false;
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
    {
        Cam = CameraManager.GetInstance().GetCamera(CameraName);
        PreloadingCompletes(bFF);
    }

    public override void Begin()
    {
        CameraBlink.GetInstance().Blink(SwitchCamera);
        Finished = false;
    }

    /// <summary>
    /// The blink effect calls this. The switch happens here rather than in Begin so the cut falls
    /// inside the blink.
    /// </summary>
    private void SwitchCamera()
    {
        CameraManager.GetInstance().SetCurrentCamera(Cam);
        Done();
    }

    private void Done()
    {
        Finished = true;
    }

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
        // While this returns true, the manager keeps ticking the node and does not advance.
        return !Finished;
    }

    public override ConversationNode GetNextNode()
    {
        return NextNode;
    }
}
