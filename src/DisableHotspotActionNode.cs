using UnityEngine;
using System;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

//This class needs to preload and unload something, and keep it in memory until the next begins.
//The controller will say preload this, it will preload, call it's children, and state that it has children.
//When it is making the children load, it will provide the callback they need.
//Each child will call the callback when it has finished loading.
//It can count the number of callbacks and fire it's own callback when complete.
public class DisableHotspotActionNode : ConversationNode
{
	public string HotspotName;
	protected Hotspot Spot;
	protected HotspotAction.ActionType Action;
	
	public DisableHotspotActionNode(float D, string ON, HotspotAction.ActionType A)
	{
		Delay = D;
		HotspotName = ON;
		Action = A;
	}
	public DisableHotspotActionNode(float D, string ON, HotspotAction.ActionType A, ConversationNode N)
	{
		Delay = D;
		HotspotName = ON;
		Action = A;
		NextNode = N;
	}
	
	public override void SetNextNode(ConversationNode N)
	{
		NextNode = N;
	}

	public override void Unload()
	{
		Spot = null;
		bPreloaded = false;
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		Spot = HotspotManager.GetInstance().GetHotspot(HotspotName);
		
		PreloadingCompletes(bFF);
		
	}

	public override void Begin ()
	{
		Spot.DisableHotspotAction(Action);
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
