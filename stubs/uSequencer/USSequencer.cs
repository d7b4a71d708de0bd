// Stand-in for uSequencer's USSequencer: plain, written from this project's callers.
using System.Collections.Generic;
using UnityEngine;

// Plays the USEventBase components below it on one timeline: FireEvent at Firetime, ProcessEvent(time since firing)
// while running, EndEvent at Firetime+Duration (an event with a negative Duration only fires), and PlaybackFinished
// once the latest event has ended; then it rewinds to 0.
public class USSequencer : MonoBehaviour
{
    public System.Action PlaybackFinished;
    public bool IsPlaying { get; private set; }
    public float RunningTime { get; private set; }

    readonly List<USEventBase> fired = new List<USEventBase>();
    readonly List<USEventBase> ended = new List<USEventBase>();

    public void Play()
    {
        IsPlaying = true;
    }

    public void SetPlaybackTime(float time)
    {
        foreach (USEventBase e in GetComponentsInChildren<USEventBase>())
        {
            if (time < e.Firetime && fired.Remove(e))
            {
                ended.Remove(e);
                e.UndoEvent();
            }
            else if (fired.Contains(e) && !ended.Contains(e))
                e.ManuallySetTime(time - e.Firetime);
        }
        RunningTime = time;
    }

    void Update()
    {
        if (!IsPlaying)
            return;
        RunningTime += Time.deltaTime;
        float end = 0;
        foreach (USEventBase e in GetComponentsInChildren<USEventBase>())
        {
            e.Sequence = this;
            end = Mathf.Max(end, e.Firetime + Mathf.Max(e.Duration, 0));
            if (RunningTime < e.Firetime)
                continue;
            if (!fired.Contains(e))
            {
                fired.Add(e);
                e.FireEvent();
            }
            if (e.Duration < 0 || ended.Contains(e))
                continue;
            if (RunningTime < e.Firetime + e.Duration)
                e.ProcessEvent(RunningTime - e.Firetime);
            else
            {
                ended.Add(e);
                e.EndEvent();
            }
        }
        if (RunningTime < end)
            return;
        IsPlaying = false;
        RunningTime = 0;
        fired.Clear();
        ended.Clear();
        if (PlaybackFinished != null)
            PlaybackFinished();
    }
}
