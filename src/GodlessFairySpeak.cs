/*
 * Loads its dialogue one frame after waking, then on trigger queues a turn of the current player
 * character toward this object followed by the conversation.
 */
using UnityEngine;
using System.Collections;

public class GodlessFairySpeak : HotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;

	void Awake() {
		StartCoroutine(ReadGraph());
	}
	
	IEnumerator ReadGraph() {
		// The one-frame wait means Convo is still null for that first frame.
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
