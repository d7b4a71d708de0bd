/*
 * Owns the shared render texture and material that character portraits draw into, reached through
 * a static instance set in Start. Start creates a 1024x1024 texture with a 16-bit depth buffer,
 * unless marked Incompatible or already created. It then broadcasts WakenTalkingHeads so each
 * TalkingHeads points its cameras at that texture. Before returning the material or texture, both
 * getters disable every registered head camera and enable only the requested one, so just that
 * head renders into the shared texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalkingHeadsManager : MonoBehaviour
{
	protected RenderTexture HeadTex;
	protected Material HeadMaterial;
	
	public bool Incompatible;
	
	protected static TalkingHeadsManager Instance;
	
	public static TalkingHeadsManager GetInstance()
	{
		return Instance;
	}
	
	void Start()
	{
		// Set before the broadcast below, since Waken reads the texture through GetInstance.
		Instance = this;
		
		if(!(Incompatible || HeadTex != null))
		{	
			HeadMaterial = new Material(Shader.Find("Ixsafen/DynamicPortrait3"));
			HeadTex = new RenderTexture(1024,1024,16);
			HeadTex.Create();
			HeadMaterial.SetTexture("_MainTex",HeadTex);
		}
		Messenger<bool>.Broadcast(MessengerMessageType.WakenTalkingHeads,true);
	}

	public Material GetDynamicMaterial(PublicConstants.Character C,int HeadCam)
	{
		IEnumerable<Camera[]> AllCameras = CharacterManager.GetInstance().GetTalkingHeadsCameraValues();
		foreach(Camera[] Cameras in AllCameras)
		{
			foreach(Camera Cam in Cameras)
			{
				Cam.enabled = false;
			}
		}
		
		Camera DesiredCam;
		if(CharacterManager.GetInstance().GetTalkingHeadsCamera(C,HeadCam,out DesiredCam))
		{
			DesiredCam.enabled = true;
			DesiredCam.gameObject.SetActive(true);
		}
		
		return GetInstance().GetHeadMaterial();
	}
	
	public Texture GetDynamicTexture(PublicConstants.Character C,int HeadCam)
	{
		IEnumerable<Camera[]> AllCameras = CharacterManager.GetInstance().GetTalkingHeadsCameraValues();
		foreach(Camera[] Cameras in AllCameras)
		{
			foreach(Camera Cam in Cameras)
			{
				Cam.enabled = false;
			}
		}
		
		Camera DesiredCam;
		if(CharacterManager.GetInstance().GetTalkingHeadsCamera(C,HeadCam,out DesiredCam))
		{
			DesiredCam.enabled = true;
			DesiredCam.gameObject.SetActive(true);
		}
		
		return HeadTex;
	}
	
	public void EditorAwake()
	{
		Start();
	}
	
	void OnDestroy()
	{
		Destroy(HeadMaterial);
		Destroy(HeadTex);
	}

	public RenderTexture GetHeadTex()
	{
		return HeadTex;
	}

	public Material GetHeadMaterial()
	{
		return HeadMaterial;
	}
}
