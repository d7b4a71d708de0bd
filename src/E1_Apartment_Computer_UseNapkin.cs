/*
 * An item-driven hotspot that loads its dialogue a frame after waking and, on trigger, turns the
 * player character toward this object without walking, then plays it.
 */
using UnityEngine;
using System.Collections;

public class E1_Apartment_Computer_UseNapkin : ItemHotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;
	
	void Awake() {
		StartCoroutine(ReadGraph());
	}

	IEnumerator ReadGraph() {
		// Yielding a non-null value waits one frame, so Convo is null until then.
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
