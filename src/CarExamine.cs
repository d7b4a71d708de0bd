/*
 * Reads its dialogue one frame after waking; when triggered, the current player character walks to
 * this object, turns toward it, and the conversation follows.
 */
using UnityEngine;
using System.Collections;

public class CarExamine : HotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;
	
	void Awake() {
		StartCoroutine(ReadGraph());
	}

	IEnumerator ReadGraph() {
		// Yielding a non-null value resumes next frame, so Convo is null until then.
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
