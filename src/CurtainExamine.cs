/*
 * Loads its dialogue one frame after waking; on trigger the current player character is turned
 * toward this object before the conversation is played.
 */
using UnityEngine;
using System.Collections;

public class CurtainExamine : HotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;
	
	void Awake() {
		StartCoroutine(ReadGraph());
	}
	
	IEnumerator ReadGraph() {
		// Yielding a non-null value waits one frame, leaving Convo null until then.
		yield return 1;
		
		Convo = GraphReader.GetInstance().LoadConversation(ConversationText);
	}
	
	public override void Trigger () {
		ActionQueue ActsQueue = new ActionQueue();
		ActsQueue.AddEvent(new TurnActionEvent(PlayerCharacter.GetCurrentCharacter(), transform));
		ActsQueue.AddEvent(new ConversationActionEvent(Convo));
		ActionQueueManager.GetInstance().Begin(ActsQueue);
	}
}
