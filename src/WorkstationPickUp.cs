/*
 * Loads its dialogue a frame after waking; on trigger the player character walks here, turns to
 * face the character set in Char, and then the conversation plays.
 */
using UnityEngine;
using System.Collections;

public class WorkstationPickUp : HotspotAction {
	public TextAsset ConversationText;
	/// <summary>
	/// Chosen in the inspector; only the current player character is turned toward it.
	/// </summary>
	public PublicConstants.Character Char;
	protected Conversation Convo;
	
	void Awake() {
		StartCoroutine(ReadGraph());
	}
	
	IEnumerator ReadGraph() {
		yield return 1;
		
		Convo = GraphReader.GetInstance().LoadConversation(ConversationText);
	}
	
	public override void Trigger () {
		ActionQueue ActsQueue = new ActionQueue();
		ActsQueue.AddEvent(new WalkActionEvent(PlayerCharacter.GetCurrentCharacter(), transform));
		ActsQueue.AddEvent(new FaceCharacterActionEvent(PlayerCharacter.GetCurrentCharacter(), Char));
		// The character fetched for Mel is always turned toward Kyle, whatever Char is set to.
		ActsQueue.AddEvent(new FaceCharacterActionEvent(CharacterManager.GetInstance().GetCharacter(PublicConstants.Character.Mel), PublicConstants.Character.Kyle)); 
		ActsQueue.AddEvent(new ConversationActionEvent(Convo));
		ActionQueueManager.GetInstance().Begin(ActsQueue);
	}
}
