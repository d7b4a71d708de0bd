// Stand-in for uSequencer's USEventBase: plain, written from this project's callers.
using UnityEngine;

// One event on a USSequencer's timeline; the sequencer sets Sequence and calls these as it plays.
public abstract class USEventBase : MonoBehaviour
{
    public GameObject AffectedObject;
    public float Firetime;
    public float Duration;
    public USSequencer Sequence { get; set; }

    public abstract void FireEvent();
    public abstract void ProcessEvent(float runningTime);
    public virtual void EndEvent() { }
    public virtual void StopEvent() { }
    public virtual void PauseEvent() { }
    public virtual void ResumeEvent() { }
    public virtual void UndoEvent() { }
    public virtual void ManuallySetTime(float deltaTime) { }
}
