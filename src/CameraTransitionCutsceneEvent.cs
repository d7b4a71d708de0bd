/*
 * Drives a camera transition as a sequencer event. Firing fetches the transition from the assigned
 * camera and starts it manually. Each tick passes the running time on to it, and ending the event
 * ends the transition.
 */
using UnityEngine;

[USequencerFriendlyName("Camera Transition")]
[USequencerEvent("Camera/Camera Transition")]
public class CameraTransitionCutsceneEvent : USEventBase
{
    public GameCamera Cam;

    public bool bOut;

    protected CameraTransition Transition;

    public override void ProcessEvent(float runningTime)
    {
        Transition.ProcessUpdate(runningTime);
    }

    public override void FireEvent()
    {
        Transition = Cam.GetTransition();
        Transition.BeginManually(Mid, End);
    }

    private void Mid()
    {

    }

    private void End()
    {

    }

    public void Update()
    {
        if (!Application.isPlaying)
        {
            // Outside play mode, the event's length follows the transition duration.
            Duration = CameraTransition.Duration;
        }
    }




    public override void EndEvent()
    {
        Transition.End();
    }
}
