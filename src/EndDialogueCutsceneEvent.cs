/*
 * Closes the shared conversation panel at once when fired, if one exists, in the editor and in
 * play mode alike; it does nothing per tick.
 */
using UnityEngine;

[USequencerEvent("Dialogue/End Dialogue")]
[USequencerFriendlyName("End Dialogue")]
public class EndDialogueCutsceneEvent : USEventBase
{


    public override void ProcessEvent(float runningTime)
    {

    }

    public override void FireEvent()
    {
        ConversationPanel CP = ConversationPanel.GetInstance();
        if (CP != null)
        {
            if (!Application.isPlaying)
            {
                ConversationPanel.GetInstance().CloseInstantly();
            }
            else
            {
                ConversationPanel.GetInstance().CloseInstantly();
            }
        }
    }
}
