/*
 * Base for character states, each built for one owner: subclasses override Begin, per-frame
 * Update, Finish and Pause/Resume. By default a state reports Idle, asks to idle when done and its
 * Update returns true.
 */
using UnityEngine;

public abstract class CharacterState
{
	public enum State
	{
		Idle,
		Walking,
		Running,
		FreeWalking,
		Turning
	}
	
	protected Character Owner;
	
	protected bool bPaused;
	
	public CharacterState(Character C)
	{
		Owner = C;
	}
	
	public virtual State GetState()
	{
		return State.Idle;
	}
	
	public virtual bool IdleWhenDone()
	{
		return true;
	}
	
	public virtual void Begin()
	{
		
	}
	
	//Returns: Does not owe next state?
	public virtual bool Update()
	{
		return true;
	}
	
	public virtual void Finish()
	{
	
	}
	
	public abstract void Pause();
	
	public abstract void Resume();
}
