/*
 * Plays an AudioSource as a sequencer event and keeps it aligned with the timeline across
 * scrubbing, pausing and resuming. Firing only starts the effect while the sequence is playing.
 * Each tick restarts a stopped source while the event should still sound. Pause records whether it
 * was playing, so resume can restart it at the matching offset.
 */
using UnityEngine;

[USequencerEvent("Audio/Play Effect")]
[USequencerFriendlyName("Play Effect")]
public class PlaySoundEffect : USEventBase
{
    public AudioSource Effect;
    public float Volume;
    public bool loop;

    private bool wasPlaying;

    public void Update()
    {

        // Looping or unassigned effects get a Duration of -1; otherwise Duration follows the clip
        // length.
        if (!loop && Effect)
        {
            Duration = Effect.clip.length;
        }
        else
        {
            Duration = -1;
        }
    }

    public override void FireEvent()
    {
        if (!Sequence.IsPlaying)
            return;
 
        AudioManager.GetInstance().PlayEffect(Effect, Volume);
        Effect.loop = loop;
        Effect.time = 0;
    }

    public override void ProcessEvent(float deltaTime)
    {
        if (Effect.isPlaying)
        {
            return;
        }

        if (Sequence.IsPlaying && !Effect.isPlaying)
        {
            // The effect is restarted only while the elapsed time is inside the clip, or at any
            // time when looping.
            if (deltaTime < Effect.clip.length || loop)
            {
                Debug.Log("PlayEffect:" + Effect.time + "::" + Effect.clip.length);
                Effect.Play();
            }
        }
        Effect.time = deltaTime;
    }

    public override void ManuallySetTime(float deltaTime)
    {
        if (!Effect)
            return;

        Effect.time = deltaTime;
    }

    public override void ResumeEvent()
    {
        if (!Effect)
            return;

        // The offset is sequence time minus fire time, so 5.0 minus 3.5 gives 1.5 s into the clip.
        Effect.time = Sequence.RunningTime - Firetime;

        if (wasPlaying)
            Effect.Play();
    }

    public override void PauseEvent()
    {
        wasPlaying = false;
        if (Effect)
        {
            if (Effect.isPlaying)
            {
                wasPlaying = true;
            }
        }

        if (Effect)
            Effect.Pause();
    }

    public override void StopEvent()
    {
        UndoEvent();
    }

    public override void UndoEvent()
    {
        if (!AffectedObject)
            return;

        if (Effect)
            Effect.Stop();
    }
}
