/*
 * Turns a character to face another character over half a second, as an action queue event. Begin
 * looks up the target through CharacterManager and works out a level facing rotation. Each Update
 * advances time and slerps toward that rotation, reporting done once fDuration has passed.
 */
using UnityEngine;

public class FaceCharacterActionEvent : ActionQueueEvent 
{
	private Character Agent;
	private PublicConstants.Character TargetChar;
	private Transform Target;
	private Quaternion StartQuat;
	private Quaternion EndQuat;
	private float fTime, fDuration = 0.5f;
	private bool Done = false;
	
	public FaceCharacterActionEvent(Character C, PublicConstants.Character Ch)
	{
		Agent = C;		
		TargetChar = Ch;
	}
	
	public override void Begin() 
	{
		Done = false;
		
        StartQuat = Agent.transform.rotation;
        Target = CharacterManager.GetInstance().GetCharacter(TargetChar).transform;
        Vector3 TargetPos = Target.transform.position;
        Vector3 MyPos = Agent.transform.position;
        // Matching heights keeps the rotation about the vertical axis only, so the agent does not
        // tilt.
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
            // Example: at fTime 0.25 of 0.5, the agent is halfway between the two rotations; past
            // 0.5 it snaps to EndQuat.
            Agent.transform.rotation = Quaternion.Slerp(StartQuat, EndQuat, fTime / fDuration);
        }
		
		return false;
	}
	
    /// <summary>
    /// Clears references, so Update must not run after Finish.
    /// </summary>
    public override void Finish()
    {
		Agent = null;
		Target = null;
    }
}
