/*
 * Cutscene event that switches the active game camera to Cam, remembering the previous camera on
 * fire so UndoEvent can restore it.
 */
using UnityEngine;
using USequencerFSM;

[USequencerEvent("Camera/Switch Game Camera")]
public class SwitchGameCameraCutsceneEvent : USEventBase
{
    public GameCamera Cam;
    protected GameCamera OldCam;

	public override void FireEvent()
	{
	    OldCam = CameraManager.GetInstance().GetCurrentCamera();
	    CameraManager.GetInstance().SetCurrentCamera(Cam);
	}
    
    public override void UndoEvent()
    {
        CameraManager.GetInstance().SetCurrentCamera(OldCam);
    }

	public override void ProcessEvent (float deltaTime)
	{
	    
	}
}
