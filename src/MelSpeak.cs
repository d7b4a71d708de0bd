/*
 * Loads its conversation a frame after waking; when triggered, the current player character turns
 * toward this object before that conversation starts.
 */
using UnityEngine;
using System.Collections;

public class MelSpeak : HotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;

	void Awake() {
		StartCoroutine(ReadGraph());
	}
	
	IEnumerator ReadGraph() {
		// Yielding any non-null value waits one frame, so Convo is null before then.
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
