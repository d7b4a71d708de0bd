/*
 * Base class for a chain of conversation nodes that load their resources ahead of playback and
 * then play one after another. A manager calls PreloadProper: a node whose PreloadsInstantly is
 * true loads itself and then its children, while any other node loads only itself. Each child
 * reports back through ChildrenPreloadedToo, and the node's own load reports through
 * ThisNodePreloaded. Whichever of these arrives last marks the node preloaded and fires the stored
 * callback. The unload walks collect nodes the same way, following only nodes that preload
 * instantly and skipping nodes that are protected.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;


public abstract class ConversationNode
{
	/// <summary>
	/// Set by ForceUnload and cleared by SetPreloaded, so a node reached twice during one
	/// force-unload walk does not recurse into its children again.
	/// </summary>
	protected bool bForceUnloaded = false;
	protected bool bPreloaded = false;
	protected bool bStarted = false;
	protected bool bPreloadInProgress = false;
	protected ConversationNode NextNode;
	public string Heading;
	protected float Priority = 1.0f;

	private PublicConstants.FixedFlagsCallback PreloadingCompleteCallback;
	protected bool bThisNodePreloaded = false;
	/// <summary>
	/// Counts ChildrenPreloadedToo calls since the last reset, and is compared with
	/// GetNumberofChildrenToPreload to detect completion.
	/// </summary>
	protected int NumChildrenPreloaded = 0;
	
	protected float Delay;

	protected ConversationPanel CPanel;
	protected AnimationState CurrentAnimState;
	
	protected float fTime;
	
	public abstract ConversationNode GetNextNode();
	public abstract void SetNextNode(ConversationNode N);
	
	public virtual bool IsPreloaded() { return bPreloaded; }
	public abstract void Unload();
	
	public abstract bool IsFinishedPreloading();
	
	
	protected ConversationNode()
	{
		
	}
	
	/// <summary>
	/// Completes the node only if every child has already reported. For example, with one child
	/// that reported first, the count is 1, which equals 1, so the callback fires here.
	/// </summary>
	void ThisNodePreloaded(bool bFlagsFixed)
	{
		bThisNodePreloaded = true;
		
		if(NumChildrenPreloaded == GetNumberofChildrenToPreload(bFlagsFixed))
		{
			//This node is the last one to preload.
			SetPreloaded();

			if(PreloadingCompleteCallback != null)
				PreloadingCompleteCallback(bFlagsFixed);
		}
	
	}
	
	public virtual void UnloadFinal()
	{
		Unload();
		
	}
	public virtual void ForceUnload()
	{
		if(bPreloaded)
			UnloadFinal();
		
		// This guard also ends the walk on a chain that loops back on itself.
		if(!bForceUnloaded)
		{
			bForceUnloaded = true;
			//IF bForceUnloaded is true it means 'Do not unload I am back in the tree'
			ForceUnloadChildren();
		}
		
		
	}
	public virtual void ForceUnloadChildren()
	{
		ConversationNode Node = GetNextNode();
		if(Node != null)
			Node.ForceUnload();
	}
	//Inefficient
	public virtual void GetUnloadChildren(List<ConversationNode> DoNotUnloadThese, List<ConversationNode> UnloadList)
	{
		ConversationNode Node = GetNextNode();
		
		if(Node != null)
		{
			if(!DoNotUnloadThese.Contains(Node))
			{
				UnloadList.Add(Node);
				
				// Only nodes that preload instantly have loaded their children, so the walk
				// descends only through them.
				if(Node.PreloadsInstantly())
					Node.GetUnloadChildren(DoNotUnloadThese, UnloadList);
			}
		}
	}

	// One branch of a condition, with its children, unless it is kept or not wired.
	protected void UnloadBranch(ConversationNode Node, List<ConversationNode> DoNotUnloadThese, List<ConversationNode> UnloadList)
	{
		if(Node == null || DoNotUnloadThese.Contains(Node)) return;
		UnloadList.Add(Node);
		if(Node.PreloadsInstantly()) Node.GetUnloadChildren(DoNotUnloadThese, UnloadList);
	}
	

	/// <summary>
	/// Counterpart of ThisNodePreloaded, used when a child finishes before this node's own load has
	/// reported.
	/// </summary>
	protected void ChildrenPreloadedToo( bool bFlagsFixed )
	{
		NumChildrenPreloaded++;
		
		if(NumChildrenPreloaded == GetNumberofChildrenToPreload(bFlagsFixed) && bThisNodePreloaded)
		{
			//Last one!!!
			SetPreloaded();

			if(PreloadingCompleteCallback != null)
			{
				PreloadingCompleteCallback(bFlagsFixed);
			}
		}
		else
		{
		
		}
		

	}
	
	
	public virtual bool PreloadsInstantly()
	{
		return true;
	}
	

	/// <summary>
	/// Returns 0 or 1 to match the single NextNode. Subclasses with branches override this.
	/// </summary>
	public virtual int GetNumberofChildrenToPreload(bool bFlagsFixed)
	{
		if(NextNode == null)
			return 0;	
		
		return 1;
	}
	
	public void SetPreloaded()
	{
		bForceUnloaded = false;
		bPreloaded = true;
		bPreloadInProgress = false;
	}
	
	//Called by the manager.
	public virtual void PreloadProper(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFlagsFixed)
	{
		
		// A second request while loading is in progress gets an immediate answer instead of a
		// duplicate load.
		if(!bPreloadInProgress)
		{
		
			bPreloadInProgress = true;
			
			if(PreloadsInstantly())
			{
				//Call my preload function.
				//Call the next one.
				Preload_ThenChildren(PreloadingCompletes, bFlagsFixed);
			}
			else
			{
				Preload_StopHere(PreloadingCompletes, bFlagsFixed);
			}
		}
		else
		{
			//Answer straight away.
			if(PreloadingCompletes != null)
				PreloadingCompletes(bFlagsFixed);
		}
		
	}
	
	public int GetNumberofChildrenPreloaded()
	{
		return NumChildrenPreloaded;
	}
	
	public void ZeroLoadedChildren()
	{
		NumChildrenPreloaded = 0;
	}
	
	//You only use these child preload functions when you are making a node stop.
	public virtual void Preload_ThenChildren(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFlagsFixed)
	{
		// A node that is not yet preloaded resets its counters and stores the callback before
		// loading, so that completions from an earlier pass cannot be mixed into this one.
		if(!bPreloaded)
		{
			bThisNodePreloaded = false;
			NumChildrenPreloaded = 0;
			PreloadingCompleteCallback = PreloadingCompletes;
			
			Preload(ThisNodePreloaded, bFlagsFixed);
			
			ConversationManager.GetInstance().Preloaded(this);
			
			// With no children, the caller is told directly, not through ThisNodePreloaded or
			// ChildrenPreloadedToo.
			if(GetNumberofChildrenToPreload(bFlagsFixed) > 0)
			{
				//Preload children and call 'ChildrenPreloadedToo' for each one.
				PreloadChildren(ChildrenPreloadedToo, bFlagsFixed);
			}
			else
			{
				//No children, just notify that we are done.
				if(PreloadingCompletes != null)
					PreloadingCompletes(bFlagsFixed);
			}
		}
		else
		{	
			// The node is already loaded, so its own Preload is skipped and it is marked as
			// self-done. It still re-registers with the manager and walks its children, because
			// those may have been unloaded.
			bPreloadInProgress = false;
			bThisNodePreloaded = true;
			NumChildrenPreloaded = 0;
			PreloadingCompleteCallback = PreloadingCompletes;
			
			ConversationManager.GetInstance().Preloaded(this);

			if(GetNumberofChildrenToPreload(bFlagsFixed) > 0)
			{
				//Preload children and call 'ChildrenPreloadedToo' for each one.
				PreloadChildren(ChildrenPreloadedToo, bFlagsFixed);
			}
			else
			{
				//No children, just notify that we are done.
				if(PreloadingCompletes != null)
					PreloadingCompletes(bFlagsFixed);
			}
		}
	}
	
	public virtual void Preload_StopHere(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFlagsFixed)
	{
		if(!bPreloaded)
		{
			//Pass Callback so that we know when to execute the delegate.
			
			PreloadingCompleteCallback = PreloadingCompletes;
			// The caller's callback goes straight to Preload, so the subclass's own completion
			// ends the request. Children are not touched here.
			Preload(PreloadingCompletes, bFlagsFixed);
			ConversationManager.GetInstance().Preloaded(this);
		}
		else
		{
			ConversationManager.GetInstance().Preloaded(this);
			bPreloadInProgress = false;
			if(PreloadingCompletes != null)
				PreloadingCompletes(bFlagsFixed);
		}
	}
	
	public bool IsPreloading()
	{
		return bPreloadInProgress;
	}
	
	/// <summary>
	/// The default implementation marks the node loaded synchronously and never calls
	/// PreloadingComplete. Completion is then reported by the child counting or by the no-children
	/// path in Preload_ThenChildren.
	/// </summary>
	protected virtual void Preload(PublicConstants.FixedFlagsCallback PreloadingComplete, bool bFF)
	{
		//DEFAULT IS ALREADY PRELOADED.
		bThisNodePreloaded = true;
		SetPreloaded();
	}
	
	/// <summary>
	/// Gathers the nodes to keep loaded. The Contains check prevents duplicates when branches
	/// rejoin.
	/// </summary>
	public void GetProtectedNodeList(List<ConversationNode> L)
	{

		
		if(!L.Contains(this))
		{
			L.Add(this);
		}
		
		if(PreloadsInstantly())
			GetProtectedChildNodeList(L);
		
	}
	
	public virtual void GetProtectedChildNodeList(List<ConversationNode> L)
	{
		
		if(PreloadsInstantly())
		{
			ConversationNode N = GetNextNode();
			if(N != null)
				N.GetProtectedNodeList(L);
		}
	}
	
	public virtual ConversationNode[] GetChildNodesToPreload(bool bFlagsFixed)
	{
		// The array may hold a null entry when there is no next node. PreloadChildren skips nulls.
		return new ConversationNode[]{GetNextNode()};
	}
	
	public virtual void PreloadChildren(PublicConstants.FixedFlagsCallback PreloadingComplete, bool bFlagsFixed)
	{
		ConversationNode[] Kids = GetChildNodesToPreload(bFlagsFixed);
		
		foreach(ConversationNode Kid in Kids)
		{
			if(Kid != null)
				Kid.PreloadProper(PreloadingComplete, bFlagsFixed);
		}
		
	}
	

	
	public virtual bool CanFinishInstantly()
	{
		return false;
	}
	
	public abstract void Begin();
	
	public abstract bool Update();
	
	public abstract void Finish();
	
	public void SetConversationPanel(ConversationPanel P)
	{
		CPanel = P;
	}
	
	public float GetDelay()
	{
		return Delay;
	}
	

	
	
	public void SetPriority(float P)
	{
		Priority = P;
	}
	
	public float GetPriority()
	{
		return Priority;
	}

}
