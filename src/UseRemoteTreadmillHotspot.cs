/*
 * Plays one of two conversations depending on a saved episode flag. When the current save's
 * Condition flag equals Value, Convo1 runs; otherwise Convo2 runs. Either one is queued alone,
 * with no walk or turn beforehand.
 */
using UnityEngine;
using System.Collections;

public class UseRemoteTreadmillHotspot : ItemHotspotAction
{
	public TextAsset Conversation1Text ;
	protected Conversation Convo1 ;

	public TextAsset Conversation2Text ;
	protected Conversation Convo2 ;

	public PublicConstants.EpisodeFlag Condition ;
	public bool Value ;

	void Awake()
	{
		StartCoroutine( ReadGraph() ) ;
	}
	
	IEnumerator ReadGraph()
	{
		// Both conversations load one frame after Awake, so both are null if Trigger runs before
		// that frame has passed.
		yield return 1 ;
		Convo1 = GraphReader.GetInstance().LoadConversation( Conversation1Text );
		Convo2 = GraphReader.GetInstance().LoadConversation( Conversation2Text );
	}
	
	public override void Trigger()
	{
		if ( SaveGameManager.GetInstance().GetCurrentData().GetFlag( Condition ) == Value )
		{
			ActionQueue Q = new ActionQueue() ;
			Q.AddEvent( new ConversationActionEvent( Convo1 ) ) ;
			ActionQueueManager.GetInstance().Begin( Q );
		}
		else
		{
			ActionQueue Q = new ActionQueue() ;
			Q.AddEvent( new ConversationActionEvent( Convo2 ) ) ;
			ActionQueueManager.GetInstance().Begin( Q );
		}
	}
}
