using UnityEngine;

/// <summary>
/// Preloads a conversation, opens it and runs until it ends, then unloads it so that it can play again.
/// A locked-down player character plays its lockdown conversation instead, unless the conversation
/// may bypass the lockdown.
/// </summary>
public class ConversationActionEvent : ActionQueueEvent
{
	protected Conversation Convo;
	protected bool bOpened;
	protected bool bEnded;

	public ConversationActionEvent(Conversation C)
	{
		Convo = C;
	}

	public override void Begin()
	{
		PlayerCharacter Player = PlayerCharacter.GetCurrent();
		if (Player != null)
		{
			Character C = Player.GetCharacter();
			if (C.IsLockedDown() && !Convo.CanBypassCharacter(C.Char))
			{
				Convo = C.GetLockdownConversation();
			}
		}
		bOpened = false;
		bEnded = false;
		Convo.Preload();
	}

	public override bool Update()
	{
		if (!bOpened && Convo.IsPreloaded())
		{
			bOpened = true;
			Messenger<bool>.AddListener(MessengerMessageType.EndConversation, ConversationEnds);
			ConversationManager.GetInstance().Open(Convo);
		}
		return !bEnded;
	}

	private void ConversationEnds(bool b)
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.EndConversation, ConversationEnds);
		bEnded = true;
	}

	public override void Finish()
	{
		Convo.Unload();
		Convo = null;
	}
}
