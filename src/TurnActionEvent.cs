/*
 * Turns a character toward a given transform over half a second, playing its walk animation during
 * the turn and its idle animation when the event finishes. Begin computes a rotation about the
 * vertical axis only. Update slerps toward it and reports done once fDuration has passed.
 */
using UnityEngine;

public class TurnActionEvent : ActionQueueEvent 
{
	private Character Agent;
	private Transform Target;
	private Quaternion StartQuat;
	private Quaternion EndQuat;
	protected CharacterAnimationController AnimController;
	private float fTime, fDuration = 0.5f;
	private bool Done = false;
	private bool bAnimate = true;
	
	public TurnActionEvent(Character C, Transform T)
	{
		Agent = C;		
		Target = T;
	}
	
	public override void Begin() 
	{
		Done = false;
		
		// Play turning
		if(bAnimate)
        	AnimController = Agent.PlayAnimation(Agent.GetWalkAnimationName(), 0.25f, 1.0f);
		
        StartQuat = Agent.transform.rotation;
        Vector3 TargetPos = Target.transform.position;
        Vector3 MyPos = Agent.transform.position;
        // As in FaceCharacterActionEvent, flattening the target's height keeps the agent upright.
        TargetPos.y = MyPos.y;
        EndQuat = Quaternion.LookRotation((TargetPos - MyPos).normalized, new Vector3(0, 1, 0));
	}
	
	public override bool Update()
	{
        fTime += Time.deltaTime;
		
		return !IsFinished();
	}
	
	protected bool IsFinished()
	{
		if(fTime > fDuration)
        {
            Agent.transform.rotation = EndQuat;
			return true;
        }
        else
        {
            // Example: at fTime 0.25 of 0.5, the agent is halfway through the turn.
            Agent.transform.rotation = Quaternion.Slerp(StartQuat, EndQuat, fTime / fDuration);
        }
		
		return false;
	}
	
    public override void Finish()
    {
		// Starts the idle animation before the references are cleared, so Update must not run
		// after Finish.
		Agent.PlayAnimation(Agent.GetIdleAnimName(), 0.25f, 1.0f);
		Agent = null;
		Target = null;
    }
}
