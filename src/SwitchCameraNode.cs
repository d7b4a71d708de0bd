/*
 * Switches the active game camera. Preload resolves the camera by name once, and Begin makes it
 * current. The node finishes instantly and then hands over to NextNode.
 */
using LODEnums;
using UnityEngine;

public class SwitchCameraNode : ConversationNode
{
	public string CameraName;
	protected GameCamera Cam;

	public SwitchCameraNode(float D, string CN)
	{
		Delay = D;
		CameraName = CN;
	}

	/// <summary>
	/// Lets the successor be given up front instead of through SetNextNode.
	/// </summary>
	public SwitchCameraNode(float D, string CN, ConversationNode N)
	{
		Delay = D;
		CameraName = CN;
		NextNode = N;
	}
	
	public override void SetNextNode(ConversationNode N)
	{
		NextNode = N;
	}
	
	public override void Unload()
	{
		Cam = null;
		bPreloaded = false;
	}
	
	protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
	{
		// The camera is cached here, so Begin uses whatever this lookup returned, including null
		// if no camera matched.
		Cam = CameraManager.GetInstance().GetCamera(CameraName);
		PreloadingCompletes(bFF);
	}

	public override void Begin()
	{
		CameraManager.GetInstance().SetCurrentCamera(Cam);	
	}

	public override bool CanFinishInstantly()
	{
		return true;
	}

	public override bool IsFinishedPreloading()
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
