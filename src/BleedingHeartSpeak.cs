/*
 * Reads the dialogue script a frame after waking; on trigger it turns the current player character
 * toward this object and then plays that dialogue.
 */
using UnityEngine;
using System.Collections;

public class BleedingHeartSpeak : HotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;

	void Awake() {
		StartCoroutine(ReadGraph());
	}

	IEnumerator ReadGraph() {
		// Yielding a non-null value resumes on the next frame, so Convo stays null until then.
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
