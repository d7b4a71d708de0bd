/*
 * On trigger, walks the current player character to this object, turns it to face the object, then
 * leaves for the level named in LevelToLoad.
 */
using UnityEngine;

public class MajorCaseExit : HotspotAction {

	public string LevelToLoad; 

	public override void Trigger () {
		ActionQueue ActsQueue = new ActionQueue();
		ActsQueue.AddEvent(new WalkActionEvent(PlayerCharacter.GetCurrentCharacter(), transform));
		ActsQueue.AddEvent(new TurnActionEvent(PlayerCharacter.GetCurrentCharacter(), transform));
		ActsQueue.AddEvent(new ExitActionEvent(LevelToLoad));
		ActionQueueManager.GetInstance().Begin(ActsQueue);
	}
}
