/*
 * Loads the assigned conversation asset through GraphReader when fired, and hands it to the
 * CutsceneManager, which starts it once the cutscene finishes.
 */
using UnityEngine;


[USequencerEvent("Conversation/BeginConversation")]
public class BeginConversationCutsceneEvent : USEventBase
{
    public TextAsset Conversation;
    protected Conversation Convo;

    public override void FireEvent()
    {
        Convo = GraphReader.GetInstance().LoadConversation(Conversation);
        CutsceneManager.GetInstance().SetPendingConversation(Convo);
    }

    public override void UndoEvent()
    {

    }

    public override void ProcessEvent(float deltaTime)
    {
    }
}
