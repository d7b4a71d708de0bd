/*
 * An item-driven hotspot that loads its dialogue one frame after waking and, on trigger, turns the
 * player character toward this object before playing it.
 */
using UnityEngine;
using System.Collections;

public class MelUseNapkin : ItemHotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;

	void Awake() {
		StartCoroutine(ReadGraph());
	}

	IEnumerator ReadGraph() {
		// Convo remains null until this deferred load runs on the next frame.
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
