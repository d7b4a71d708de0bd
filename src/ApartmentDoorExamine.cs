/*
 * Loads a dialogue script a frame after waking and, on trigger, plays it at once, with no walk or
 * turn queued before it.
 */
using UnityEngine;
using System.Collections;

public class ApartmentDoorExamine : HotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;
	
	void Awake() {
		StartCoroutine(ReadGraph());
	}
	
	IEnumerator ReadGraph() {
		// Convo stays null until this one-frame-deferred load runs.
		yield return 1;
		
		Convo = GraphReader.GetInstance().LoadConversation(ConversationText);
	}
	
	public override void Trigger () {
		ActionQueue ActsQueue = new ActionQueue();
		ActsQueue.AddEvent(new ConversationActionEvent(Convo));
		ActionQueueManager.GetInstance().Begin(ActsQueue);
	}
}
