/*
 * Loads the dialogue one frame after waking; on trigger it queues a walk of the current player
 * character to this object, a turn toward it, then the conversation.
 */
using UnityEngine;
using System.Collections;

public class PhoneBoothExamine : HotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;
	
	void Awake() {
		StartCoroutine(ReadGraph());
	}
	
	IEnumerator ReadGraph() {
		// Yielding a non-null value resumes next frame, so Convo stays null until then.
		yield return 1;
		
		Convo = GraphReader.GetInstance().LoadConversation(ConversationText);
	}
	
	public override void Trigger () {
		ActionQueue ActsQueue = new ActionQueue();
		ActsQueue.AddEvent(new WalkActionEvent(PlayerCharacter.GetCurrentCharacter(), transform));
		ActsQueue.AddEvent(new TurnActionEvent(PlayerCharacter.GetCurrentCharacter(), transform));
		ActsQueue.AddEvent(new ConversationActionEvent(Convo));
		ActionQueueManager.GetInstance().Begin(ActsQueue);
	}
}
