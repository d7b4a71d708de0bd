/*
 * Queues a walk to this exit, a turn to face it and an exit event carrying LevelToLoad, then
 * starts them as one action queue.
 */
using UnityEngine;

public class GreenRoomExit : HotspotAction
{
	public string LevelToLoad ;

	public override void Trigger()
	{
		ActionQueue Q = new ActionQueue() ;
		Q.AddEvent( new WalkActionEvent( PlayerCharacter.GetCurrentCharacter(), this.transform ) ) ;
		Q.AddEvent( new TurnActionEvent( PlayerCharacter.GetCurrentCharacter(), this.transform ) ) ;
		Q.AddEvent( new ExitActionEvent( LevelToLoad ) ) ;
		ActionQueueManager.GetInstance().Begin( Q );
	}
}
