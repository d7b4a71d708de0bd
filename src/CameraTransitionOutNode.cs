/*
 * Conversation step that plays the first 1.25 seconds of the current camera's transition. Begin
 * takes the transition from the camera current at that moment and starts it manually. Update
 * advances it by frame time and stops at 1.25 seconds, and Finish ends it.
 */
using UnityEngine;

public class CameraTransitionOutNode : ConversationNode
{
    protected GameCamera Cam;
    protected CameraTransition Transition;

    public CameraTransitionOutNode(float D)
    {
        Delay = D;
    }

    /// <summary>
    /// This constructor takes a camera name but does not store it. The camera is always the current
    /// one at Begin.
    /// </summary>
    public CameraTransitionOutNode(float D, string CN, ConversationNode N)
    {
        Delay = D;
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
        PreloadingCompletes(bFF);
    }

    public override void Begin()
    {
        Cam = CameraManager.GetInstance().GetCurrentCamera();
        Transition = Cam.GetTransition();
        Transition.BeginManually(Mid, End);
    }

    private void Mid()
    {
    }

    private void End()
    {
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
        Transition.End();
    }

    public override bool Update()
    {
        fTime += Time.deltaTime;
        // The clamp keeps the last frame at 1.25. For example, fTime 1.3 still passes 1.25, so
        // this node covers the span 0 to 1.25.
        Transition.ProcessUpdate(Mathf.Min(fTime, 1.25f));
        // The node ends on the first frame where fTime reaches 1.25, and Finish then calls End.
        return (fTime < 1.25f);
    }

    public override ConversationNode GetNextNode()
    {
        return NextNode;
    }
}
