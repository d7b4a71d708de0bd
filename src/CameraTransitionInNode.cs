/*
 * Conversation step that plays the second part of the current camera's transition, driven frame by
 * frame from Update. Begin takes the transition from whichever camera is current at that moment.
 * Update feeds it a time offset by 1.25 seconds until 1.25 seconds have passed, and Finish ends
 * it.
 */
using UnityEngine;

public class CameraTransitionInNode : ConversationNode
{
    public CameraTransition Transition;

    protected GameCamera Cam;

    public CameraTransitionInNode(float D)
    {
        Delay = D;
    }

    public CameraTransitionInNode(float D, ConversationNode N)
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
        // Mid and End are empty callbacks. Progress comes only from the ProcessUpdate calls in
        // Update.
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
        // The manager calls Finish once Update has returned false, so the transition ends only
        // after its 1.25 seconds.
        Transition.End();
    }

    public override bool Update()
    {
        fTime += Time.deltaTime;
        // Adding 1.25 makes this node play the span from 1.25 upward. For example, 0.5 seconds in
        // passes 1.75.
        Transition.ProcessUpdate(1.25f + fTime);
        // Returning true keeps the manager ticking the node. It returns false once 1.25 seconds
        // have built up.
        return (fTime < 1.25f);
    }

    public override ConversationNode GetNextNode()
    {
        return NextNode;
    }
}
