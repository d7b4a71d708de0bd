/*
 * Steers a character from gamepad input. Each unpaused Update aims the NavMeshAgent at the point
 * one velocity vector ahead of the character, and advances the walk animation by hand in
 * proportion to the agent's actual speed. Update returns false once stick velocity falls below
 * GamepadController.MinWalkingSpeed.
 */
using UnityEngine;

public class FreeWalkingState : CharacterState
{
	protected NavMeshAgent Agent;
	protected Character Char;
	protected CharacterAnimationController AnimController;
	protected GamepadController Controller;
	
	protected bool bIdleWhenDone = true;
	
    public FreeWalkingState(Character C, GamepadController G) : base(C)
	{
		Char = C;
		Controller = G;
		
		Agent = C.GetAgent();
		Agent.speed = C.WalkSpeed;
		bIdleWhenDone = true;
		
	}
	
	public override bool IdleWhenDone()
	{
		return bIdleWhenDone;
	}
	
	public override State GetState()
	{
		return State.FreeWalking;
	}
	
	private float SpeedFactor = 1.0f;
	
	public override void Begin()
	{
		Messenger<Character>.Broadcast(MessengerMessageType.CharacterBeginsWalking,Char);
		AnimController = Char.PlayAnimation(Char.GetWalkAnimationName(),.25f,Char.GetWalkAnimationSpeed());
		// Speed 0 stops automatic playback, so only AdvanceTime in Update moves the animation.
		AnimController.SetSpeed(0);
	}

	public override void Pause()
	{
		bPaused = true;
	}

	public override void Resume()
	{
		bPaused = false;
	}

	public override bool Update()
	{
		if(!bPaused)
		{
			Vector3 VelocityVector = Controller.GetVelocity();
			
			// Fraction of walk speed actually reached: agent velocity 0.75 against speed 1.5 gives
			// 0.5, so the animation runs at half rate.
			SpeedFactor = Agent.velocity.magnitude / Agent.speed;
			
			Agent.SetDestination(Char.transform.position + VelocityVector);
			
			AnimController.AdvanceTime(Time.deltaTime * SpeedFactor * Char.GetWalkAnimationSpeed(),false);
			return VelocityVector.magnitude >= GamepadController.MinWalkingSpeed;
		}
		else
		{
			return true;
		}
	}

	public override void Finish()
	{
		Messenger<Character>.Broadcast(MessengerMessageType.CharacterEndsWalking,Char);
	}
}
