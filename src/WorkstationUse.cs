using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the dialogue one frame after Awake; Trigger queues a walk of the player character to this
/// object, a turn toward it, then the conversation.
/// </summary>
public class WorkstationUse : HotspotAction {
	public TextAsset ConversationText;
	protected Conversation Convo;
	
	void Awake() {
		StartCoroutine(ReadGraph());
	}
	
	/// <summary>
	/// Convo stays null until this one-frame-deferred load has run.
	/// </summary>
	IEnumerator ReadGraph() {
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
