/*
 * Wraps the first node of a conversation tree and manages its asset loading. Preload asks that
 * node to preload and marks the conversation loaded only when the completion callback fires.
 * Unload clears the flag, unloads the nodes and frees unused resources.
 */
using UnityEngine;

public class Conversation
{
	protected ConversationNode FirstNode;
	
	public bool bFlagsFixed = false;
	
	public ConversationNode GetFirstNode()
	{
		return FirstNode;
	}
	
	public void SetFirstNode(ConversationNode N)
	{
		FirstNode = N;
	}
	
	public bool CanBypassCharacter(PublicConstants.Character C)
	{
		BypassLockdownCharacterNode Node = FirstNode as BypassLockdownCharacterNode;
		if(Node != null)
		{
			return Node.CanBypassCharacter(C);
		}
		else
		{
			return false;
		}
	}
	
	//Preloading 
	
	protected bool bPreloaded = false;
	
	public void Preload()
	{
		if(!bPreloaded)
		{
			FirstNode.PreloadProper(FinishedPreloading,bFlagsFixed);
		}
	}
	
	private void FinishedPreloading(bool bFlagsFixed)
	{
		bPreloaded = true;
		
	}
	
	public bool IsPreloaded()
	{
		return bPreloaded;
	}
	
	public void Unload()
	{
		bPreloaded = false;
		
		FirstNode.ForceUnload();
		
		Resources.UnloadUnusedAssets();
	}
}
