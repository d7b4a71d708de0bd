/*
 * Action that loads a conversation graph from its text asset one frame after Awake and, when
 * triggered, starts a new action queue holding only that conversation.
 */
using UnityEngine;
using System.Collections;

public class SimpleConversation : HotspotAction
{
    public TextAsset ConversationText;
    protected Conversation Convo;
    
	private void Awake()
	{
        StartCoroutine(ReadGraph());
	}
        
    private IEnumerator ReadGraph()
    {
        yield return 1;
        Convo = GraphReader.GetInstance().LoadConversation(ConversationText);
    }
	
    public override void Trigger()
    {
		ActionQueue TheActionQueue = new ActionQueue();
		TheActionQueue.AddEvent(new ConversationActionEvent(Convo));		
		ActionQueueManager.GetInstance().Begin(TheActionQueue);	  
    }
}
