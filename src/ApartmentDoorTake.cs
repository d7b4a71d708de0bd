/*
 * Loads its dialogue one frame after Awake; Trigger queues only the conversation, so the player
 * character neither walks nor turns first.
 */
using UnityEngine;
using System.Collections;

public class ApartmentDoorTake : HotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;
	
	void Awake() {
		StartCoroutine(ReadGraph());
	}
	
	IEnumerator ReadGraph() {
		// Loading waits a frame, so Convo is null before then.
		yield return 1;
		
		Convo = GraphReader.GetInstance().LoadConversation(ConversationText);
	}
	
	public override void Trigger () {
		ActionQueue ActsQueue = new ActionQueue();
		ActsQueue.AddEvent(new ConversationActionEvent(Convo));
		ActionQueueManager.GetInstance().Begin(ActsQueue);
	}
}
