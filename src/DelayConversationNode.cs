using UnityEngine;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

//This class needs to preload and unload something, and keep it in memory until the next begins.
//The controller will say preload this, it will preload, call it's children, and state that it has children.
//When it is making the children load, it will provide the callback they need.
//Each child will call the callback when it has finished loading.

//It can count the number of callbacks and fire it's own callback when complete.
public class DelayConversationNode : ConversationNode
{
	protected float Counter;
	
	public DelayConversationNode(float D)
	{
		Delay = D;
	}
	public DelayConversationNode(float D, ConversationNode N)
	{
		Delay = D;
		NextNode = N;
	}
	
	public override void SetNextNode(ConversationNode N)
	{
		NextNode = N;
	}

	public override void Unload()
	{
		bPreloaded = false;
	}
	
	public override bool PreloadsInstantly ()
	{
		return Delay < 1.0f && GetNumberofChildrenToPreload(false) > 0;
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		bThisNodePreloaded = true;
		
		//All we need to do if not preload instantly callback..
		if(!PreloadsInstantly())
		{
			//We're done here.
			SetPreloaded();
			if(PreloadingCompletes != null)
				PreloadingCompletes(bFF);
		}
		else
		{
		}
		
	}

	public override void Begin ()
	{
		Counter = 0;
	}
	
	public override bool CanFinishInstantly()
	{
		return false;
	}

	public override bool IsFinishedPreloading ()
	{
		return true;
	}

	public override void Finish()
	{
	}
	
	public override bool Update()
	{
		Counter+=Time.deltaTime;
		return Counter <= Delay;
		
	}
	
	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}

}
