/*
 * Two sequencer events that close or open a curtain. Firing sets the direction, calling Awake
 * first outside play mode. Each tick passes the running time to the curtain, and in the editor the
 * event's length follows the curtain's total time.
 */
using UnityEngine;


[USequencerFriendlyName("Close Curtain")]
[USequencerEvent("Props/Close Curtain")]
public class CurtainCloseCutsceneEvent : USEventBase
{
    public Curtain MyCurtain;

    public override void ProcessEvent(float runningTime)
    {
        MyCurtain.SetTime(runningTime);
    }

    public override void FireEvent()
    {
        // Outside play mode the curtain is initialised by calling Awake directly before its
        // direction is set.
        if (!Application.isPlaying)
        {
            MyCurtain.Awake();
        }

        MyCurtain.SetClosing();
    }

    public void Update()
    {
        if (!Application.isPlaying)
        {
            // The null check lets the event sit in the editor before a curtain is assigned.
            if (MyCurtain != null)
            {
                Duration = MyCurtain.TotalTime;
            }
        }
    }




    public override void EndEvent()
    {
    }
}
[USequencerFriendlyName("Open Curtain")]
[USequencerEvent("Props/Open Curtain")]
public class CurtainOpenCutsceneEvent : USEventBase
{
    public Curtain MyCurtain;

    public override void ProcessEvent(float runningTime)
    {
        MyCurtain.SetTime(runningTime);
    }

    public override void FireEvent()
    {
        if (!Application.isPlaying)
        {
            MyCurtain.Awake();
        }

        MyCurtain.SetOpening();
    }


    public void Update()
    {
        if (!Application.isPlaying)
        {
            if (MyCurtain != null)
            {
                Duration = MyCurtain.TotalTime;
            }
        }
    }
    public override void EndEvent()
    {

    }
}
