/*
 * An action queue event whose only effect is loading its level through the LoadingScreen when it
 * finishes.
 */
using UnityEngine;

public class ExitActionEvent : ActionQueueEvent
{
	protected string LevelToLoad;
	public ExitActionEvent(string Level)
	{
		LevelToLoad = Level;	
	}
	
    public override void Begin() 
	{
	}
	
    public override bool Update()
	{
		// Reports no further work on the first update.
		return false;
	}
	
    public override void Finish()
	{
		LoadingScreen.GetInstance().LoadLevel(LevelToLoad);
	}
}
