/*
 * Walks the current player character to this object, turns them toward it, then plays the
 * conversation loaded from ConversationText, all queued in that order as one action queue.
 */
using UnityEngine;
using System.Collections;

public class GafferCupboardDoorUse : HotspotAction
{
	public TextAsset ConversationText ;
	protected Conversation Convo ;

	void Awake()
	{
		StartCoroutine( ReadGraph() ) ;
	}

	IEnumerator ReadGraph()
	{
		// Loading waits one frame after Awake, so Convo is still null if Trigger runs before that
		// frame has passed.
		yield return 1 ;
		Convo = GraphReader.GetInstance().LoadConversation( ConversationText );
	}

	public override void Trigger()
	{
		ActionQueue Q = new ActionQueue() ;
		Q.AddEvent( new WalkActionEvent( PlayerCharacter.GetCurrentCharacter(), this.transform ) ) ;
		Q.AddEvent( new TurnActionEvent( PlayerCharacter.GetCurrentCharacter(), this.transform ) ) ;
		Q.AddEvent( new ConversationActionEvent( Convo ) ) ;
		ActionQueueManager.GetInstance().Begin( Q );
	}
}
