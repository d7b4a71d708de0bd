/*
 * Scene-wide singleton that plays cutscenes by name. When one finishes, it starts any conversation
 * queued during it as a new action queue.
 */
using UnityEngine;

public class CutsceneManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one returned.
    /// </summary>
    static CutsceneManager Instance;
    public USSequencer[] Cutscenes;

    protected Conversation PendingConversation;

    void Awake()
    {
        Instance = this;
    }

    public static CutsceneManager GetInstance()
    {
        return Instance;
    }

    public void PlayCutscene(string S)
    {
        // The first sequencer whose object name matches is hooked to the finish callback and
        // played; an unknown name does nothing.
        foreach (USSequencer Sequence in Cutscenes)
        {
            if (Sequence.name == S)
            {
                Sequence.PlaybackFinished = CutsceneFinished;
                Sequence.Play();
                return;
            }
        }
        return;
    }

    public void SetPendingConversation(Conversation C)
    {
        PendingConversation = C;
    }

    private void CutsceneFinished()
    {
        if (PendingConversation != null)
        {
            ActionQueue Q = new ActionQueue();

            Q.AddEvent(new ConversationActionEvent(PendingConversation));
            ActionQueueManager.GetInstance().Begin(Q);
            // Cleared so the queued conversation runs only once.
            PendingConversation = null;
        }
    }
}
