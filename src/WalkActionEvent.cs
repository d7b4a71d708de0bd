/*
 * Walks a character to a transform's position as an action queue event. It hands the movement to
 * Character.WalkTo and stays active until the completion callback fires.
 */
using UnityEngine;

public class WalkActionEvent : ActionQueueEvent 
{
	private Character Agent;
	private Transform Target;
	private bool Done = false;
	private bool IdleWhenDone;
	
	public WalkActionEvent(Character C, Transform T, bool bIdleWhenDone)
	{
		Agent = C;		
		Target = T;
		IdleWhenDone = bIdleWhenDone;
	}

    public WalkActionEvent(Character C, Transform T)
    {
        Agent = C;
        Target = T;
        // The two-argument form always idles on arrival.
        IdleWhenDone = true;
    }
	
	public override void Begin() 
	{
		Done = false;
		
		// The target position is read once here, so later moves of the transform are not followed.
		Agent.WalkTo(Target.position, this.MarkAsDone, IdleWhenDone);			
	}
	
	private void MarkAsDone()
	{
		Done = true;	
	}
	
	public override bool Update()
	{
		// Keeps the event running until WalkTo calls MarkAsDone.
		return !Done;
	}
	
    public override void Finish()
    {
		Agent = null;
		Target = null;
    }
}
