/*
 * Rotates a character in place from its rotation at construction to a target rotation, posing the
 * walk animation to match. The constructors differ only in the optional done callback and
 * idle-when-done flag. Each one switches off the agent's own rotation updates, which Finish
 * restores before calling the callback. Update accumulates time and slerps by an eased fraction
 * until Duration has passed.
 */
using UnityEngine;

public class TurningState : CharacterState
{
	protected const float MaxDuration = 1.0f;
	
	private NavMeshAgent Agent;
	private Character Char;
	private CharacterAnimationController AnimController;
	private PublicConstants.SimpleCallback DoneCallback;
	
	protected float Duration;
	protected float fTime;
	
	protected Quaternion SourceQuat;
	protected Quaternion DestinationQuat;
	protected bool bIdleWhenDone;
	
    public TurningState(Character C, Quaternion Target) : base(C)
	{
		Agent = C.GetAgent();
		Char = C;
		
		SourceQuat = C.transform.rotation;
		DestinationQuat = Target;
		
		float Angle = Quaternion.Angle(SourceQuat,DestinationQuat);
		// Duration scales with angle up to MaxDuration: 90 degrees gives 1.0 * 90/180 = 0.5 s and
		// 180 gives 1 s. Turns of 0.5 degrees or less get a flat 0.25 s.
		if(Angle > .5f)
		{
			Duration = MaxDuration * (Angle/180);
		}
		else
		{
			Duration = 0.25f;
		}
		
		// Keeps the agent from overwriting the rotation this state sets each frame.
		Agent.updateRotation = false;
		bIdleWhenDone = true;
	}
	
    public TurningState(Character C, Quaternion Target, PublicConstants.SimpleCallback Done) : base(C)
	{
		Agent = C.GetAgent();
		Char = C;
		
		SourceQuat = C.transform.rotation;
		DestinationQuat = Target;
		
		float Angle = Quaternion.Angle(SourceQuat,DestinationQuat);
		if(Angle > .5f)
		{
			Duration = MaxDuration * (Angle/180);
		}
		else
		{
			Duration = 0.25f;
		}
		
		Agent.updateRotation = false;
		DoneCallback = Done;
		bIdleWhenDone = true;
	}
	
    public TurningState(Character C, Quaternion Target, PublicConstants.SimpleCallback Done, bool bIdle) : base(C)
	{
		Agent = C.GetAgent();
		Char = C;
		
		SourceQuat = C.transform.rotation;
		DestinationQuat = Target;
		
		float Angle = Quaternion.Angle(SourceQuat,DestinationQuat);
		if(Angle > .5f)
		{
			Duration = MaxDuration * (Angle/180);
		}
		else
		{
			Duration = 0.25f;
		}
		
		Agent.updateRotation = false;
		DoneCallback = Done;
		bIdleWhenDone = bIdle;
	}

	public override void Pause()
	{
		bPaused = true;
	}

	public override void Resume()
	{
		bPaused = false;
	}
	
	public override bool IdleWhenDone()
	{
		return bIdleWhenDone;
	}

	public override State GetState()
	{
		return State.Turning;
	}

	private float SpeedFactor = 1.0f;
	
	public override void Begin()
	{
		Messenger<Character>.Broadcast(MessengerMessageType.CharacterBeginsTurning,Char);
		AnimController = Char.PlayAnimation(Char.GetWalkAnimationName(),.25f,Char.GetWalkAnimationSpeed());
		AnimController.SetSpeed(0);
		fTime = 0;
	}
	
	private float CosineInterpolate(float start,float end,float value)
	{
		end = end - start;
		return (-end/2)*(Mathf.Cos(Mathf.PI * (value / 1))-1) + start;
	}

	public override bool Update()
	{
		// Paused updates return true without advancing fTime, so the turn continues from where it
		// stopped.
		if(!bPaused)
		{
			fTime += Time.deltaTime;
			// The eased value, scaled to 0..Duration, sets the animation time; divided by Duration
			// it becomes the slerp fraction, so pose and facing stay in step.
			float MacroTime = Duration * EZAnimation.sinusInOut(fTime,0,1,Duration);
			AnimController.SetTime(MacroTime);
			Char.transform.rotation = Quaternion.Slerp(SourceQuat,DestinationQuat,MacroTime/Duration);
			return fTime < Duration;
		}
		else
		{
			return true;
		}
	}

	public override void Finish()
	{
		Messenger<Character>.Broadcast(MessengerMessageType.CharacterEndsTurning,Char);
		Agent.updateRotation = true;
		
		if(DoneCallback != null)
		{
			DoneCallback();
		}
	}
}
