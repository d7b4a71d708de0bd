using UnityEngine;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

//This class needs to preload and unload something, and keep it in memory until the next begins.
//The controller will say preload this, it will preload, call it's children, and state that it has children.
//When it is making the children load, it will provide the callback they need.
//Each child will call the callback when it has finished loading.
//It can count the number of callbacks and fire it's own callback when complete.
public class DisableObjectNode : ConversationNode
{
	public string ObjectName;
	public bool Recursive;
	
	protected GameObject Obj;

	public DisableObjectNode(float D, string ON, bool Recursive)
	{
		Delay = D;
		ObjectName = ON;
		this.Recursive = Recursive;
		Obj = GameObject.Find(ObjectName);
	}
	public DisableObjectNode(float D, string ON, bool Recursive, ConversationNode N)
	{
		Delay = D;
		ObjectName = ON;
		this.Recursive = Recursive;
		NextNode = N;
		Obj = GameObject.Find(ObjectName);
	}
	
	public override void SetNextNode(ConversationNode N)
	{
		NextNode = N;
	}

	public override void Unload()
	{
		bPreloaded = false;
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		if(Obj == null)
			Obj = GameObject.Find(ObjectName);
		PreloadingCompletes(bFF);
		
	}

	public override void Begin ()
	{
		Messenger<string>.Broadcast(MessengerMessageType.GameObjectDisabled, ObjectName);
		
		//Do this after the delay...
		if(Obj.renderer == null) 
		{
			if(Recursive)
				Obj.SetActiveRecursively(false);
			else
				Obj.SetActive(false);
		}
		else
		{
			Obj.renderer.enabled = false;
		}
	}

	public override bool CanFinishInstantly()
	{
		return true;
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
		return false;
	}
	
	public override ConversationNode GetNextNode()
	{
		return NextNode;
	}

}
