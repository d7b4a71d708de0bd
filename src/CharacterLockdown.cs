/*
 * Holds a lockdown flag for a character and the conversation used while it is set. The
 * conversation is parsed from a text asset one frame after Awake, so GetConversation returns null
 * until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterLockdown : MonoBehaviour
{
	private void Awake()
	{
		base.StartCoroutine(this.ReadGraph());
	}

	private IEnumerator ReadGraph()
	{
		yield return 1;
		this.LockdownConversation = GraphReader.GetInstance().LoadConversation(this.LockdownConversationText);
	}

	public bool IsLockedDown()
	{
		return this.bLockedDown;
	}

	public Conversation GetConversation()
	{
		return this.LockdownConversation;
	}

	public void Lockdown()
	{
		this.bLockedDown = true;
	}

	public void RemoveLockdown()
	{
		this.bLockedDown = false;
	}

	public TextAsset LockdownConversationText;

	protected Conversation LockdownConversation;

	protected bool bLockedDown;
}
