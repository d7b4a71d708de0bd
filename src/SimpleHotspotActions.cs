using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// A simple version of the Conversation hotspot action, where one of two
/// pre-defined dialogs is played, based on the value of one condition flag.
/// </summary>
public class SimpleDoubleConversation : HotspotAction
{
    ///<summary> Body of text to display when the flag equals Value </summary>
    public TextAsset Conversation1Text;
    protected Conversation Convo1;

	///<summary> Body of text to display when the flag does not equal Value </summary>
    public TextAsset Conversation2Text;
    protected Conversation Convo2;

    /// <summary> Flag to test </summary>
    public PublicConstants.EpisodeFlag Condition;

    /// <summary> Desired value of the flag to test </summary>
    public bool Value = false;

    private void Awake()
    {
        StartCoroutine(ReadGraph());
    }

    private IEnumerator ReadGraph()
    {
		yield return 1;
        Convo1 = GraphReader.GetInstance().LoadConversation(Conversation1Text);
        Convo2 = GraphReader.GetInstance().LoadConversation(Conversation2Text);
    }

    /// <summary>
    /// Override of the default trigger action to do a complex run-time check
    /// and set off a conversation.
    /// </summary>
    public override void Trigger()
    {
        if (SaveGameManager.GetInstance().GetCurrentData().GetFlag(Condition) == Value)
        {
            ActionQueue Q = new ActionQueue();

            ConversationActionEvent E = new ConversationActionEvent(Convo1);
            Q.AddEvent(E);

            ActionQueueManager.GetInstance().Begin(Q);
        }
        else
        {
            ActionQueue Q = new ActionQueue();

            ConversationActionEvent E = new ConversationActionEvent(Convo2);
            Q.AddEvent(E);

            ActionQueueManager.GetInstance().Begin(Q);
        }
    }

}

/// <summary>
/// A simple hotspot action which walks the character to a place and exits the level.
/// </summary>
public class SimpleExitHotspotAction : HotspotAction
{
    ///<summary> Name of level to load after this action is completed. </summary>
    public string LevelToLoad;

    /// <summary>
    /// Override of the HotspotAction default trigger, building and running an ActionQueue
    /// to walk to the hotspot and then exit the level.
    /// </summary>
    public override void Trigger()
    {
        ActionQueue Q = new ActionQueue();

        Q.AddEvent(new WalkActionEvent(PlayerCharacter.GetCurrentCharacter(), this.transform));
        Q.AddEvent(new TurnActionEvent(PlayerCharacter.GetCurrentCharacter(), this.transform));
        Q.AddEvent(new ExitActionEvent(LevelToLoad));

        ActionQueueManager.GetInstance().Begin(Q);
    }
}
