/*
 * Plays the owner's idle animation on Begin, passing 0 rather than 0.25 as the transition argument
 * when built as instant, and otherwise does nothing; its Update always returns true.
 */
using UnityEngine;

public class IdleState : CharacterState
{
	private Character MyChar;
	
	protected bool bInstant;
	
	public IdleState(Character C, bool Instant) : base(C)
	{
		bInstant = Instant;
	}
	
	public IdleState(Character C) : base(C)
	{
		bInstant = false;
	}

	public override State GetState()
	{
		return State.Idle;
	}

	public override void Begin()
	{
		CharacterAnimationController AC = null;
		if(bInstant)
		{
			AC = Owner.PlayAnimation(Owner.GetIdleAnimName(),0f,1);
		}
		else
		{
			AC = Owner.PlayAnimation(Owner.GetIdleAnimName(),.25f,1);
		}
		AC.SetSpeed(1);
	}

	public override void Pause()
	{
	}

	public override void Resume()
	{
	}

	public override bool Update()
	{
		return true;
	}

	public override void Finish()
	{
	}
}
