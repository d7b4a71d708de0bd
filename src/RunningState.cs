/*
 * Runs a character to a fixed target through its NavMeshAgent. The constructor sets run speed and
 * the destination at once, and Begin starts the Run animation frozen. Each unpaused Update then
 * advances the animation by the fraction of run speed the agent actually reaches.
 */
using UnityEngine;

public class RunningState : CharacterState
{
	private NavMeshAgent Agent;
	private Character Char;
	private CharacterAnimationController AnimController;
	
    public RunningState(Character C, Vector3 Target) : base(C)
	{
		Char = C;
		
		Agent = C.GetAgent();
		Agent.speed = C.RunSpeed;

		Agent.SetDestination(Target);
	}
	
	public override State GetState()
	{
		return State.Idle;
	}

	public override void Pause()
	{
		bPaused = true;
		// Pause and Resume also halt and restart the agent itself, not just the animation.
		Agent.Stop(true);
	}

	public override void Resume()
	{
		bPaused = false;
		Agent.Resume();
	}

	private float SpeedFactor = 1.0f;
	
	public override void Begin()
	{
		Messenger<Character>.Broadcast(MessengerMessageType.CharacterBeginsRunning,Char);
		AnimController = Char.PlayAnimation("Run",.25f,Agent.speed);
		AnimController.SetSpeed(0);
	}
	
	//Returns: Did remaining distance change?
	public override bool Update()
	{
		if(!bPaused)
		{
			SpeedFactor = Agent.velocity.magnitude / Agent.speed;
			AnimController.AdvanceTime(Time.deltaTime * SpeedFactor,false);
			return Agent.remainingDistance > .001f;
		}
		else
		{
			return true;
		}
	}

	public override void Finish()
	{
		Messenger<Character>.Broadcast(MessengerMessageType.CharacterEndsRunning,Char);
	}
}
