/*
 * Fetches the dialogue from ConversationText a frame after Awake; Trigger builds a queue that
 * turns the player character to this object, then runs the conversation.
 */
using UnityEngine;
using System.Collections;

public class MelExamine : HotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;

	void Awake() {
		StartCoroutine(ReadGraph());
	}

	IEnumerator ReadGraph() {
		// Loading is put off by one frame, so until it runs Convo holds null.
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
