/*
 * Reads its conversation a frame after waking; on trigger the dialogue starts straight away, with
 * no walking or turning step queued before it.
 */
using UnityEngine;
using System.Collections;

public class ApartmentDoorUse : HotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;
	
	void Awake() {
		StartCoroutine(ReadGraph());
	}
	
	IEnumerator ReadGraph() {
		// Yielding a non-null value delays this load one frame, leaving Convo null.
		yield return 1;
		
		Convo = GraphReader.GetInstance().LoadConversation(ConversationText);
	}
	
	public override void Trigger () {
		ActionQueue ActsQueue = new ActionQueue();
		ActsQueue.AddEvent(new ConversationActionEvent(Convo));
		ActionQueueManager.GetInstance().Begin(ActsQueue);
	}
}
