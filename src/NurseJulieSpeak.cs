/*
 * Loads a dialogue script one frame after waking; Trigger queues a turn toward this object for the
 * current player character, then the conversation.
 */
using UnityEngine;
using System.Collections;

public class NurseJulieSpeak : HotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;
	
	void Awake() {
		StartCoroutine(ReadGraph());
	}
	
	IEnumerator ReadGraph() {
		// One-frame deferral: Convo stays null until this line's load has run.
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
