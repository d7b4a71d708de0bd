/*
 * Sets up a character's portrait cameras and registers them with the character manager. On the
 * WakenTalkingHeads message, Waken configures every camera once: it renders only the Characters
 * layer, orthographic and square, over a transparent background, into the manager's shared head
 * texture. OnDestroy detaches that texture.
 */
using UnityEngine;

public class TalkingHeads : MonoBehaviour
{
	public Camera[] HeadCameras;

	protected Camera CurrentHeadCamera;
	
	protected Character Char;

	protected bool bWoken;

	public void Waken(bool b)
	{
		if(!bWoken)
		{
			bWoken = true;
			// Indexes the first camera, so at least one must be assigned.
			CurrentHeadCamera = HeadCameras[0];
			foreach(Camera Head in HeadCameras)
			{
				Head.clearFlags = CameraClearFlags.Color;
				Head.backgroundColor = new Color(0,0,0,0);
				Head.isOrthoGraphic = true;
				Head.aspect = 1;
				// Bit mask of that single layer; for example, layer index 9 gives 1 << 9 = 512.
				Head.cullingMask = 1 << LayerMask.NameToLayer("Characters");
				Head.targetTexture = TalkingHeadsManager.GetInstance().GetHeadTex();
			}
		}
	}
	
	void OnDestroy()
	{
		foreach(Camera Head in HeadCameras)
		{
			Head.targetTexture = null;
		}
	}
	
	void OnEnable()
	{
		Messenger<bool>.AddListener(MessengerMessageType.CharacterManagerTakingRegistrations,RegisterWithCM);
		Messenger<bool>.AddListener(MessengerMessageType.WakenTalkingHeads,Waken);
	}
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.CharacterManagerTakingRegistrations,RegisterWithCM);
		Messenger<bool>.RemoveListener(MessengerMessageType.WakenTalkingHeads,Waken);
	}

	public void RegisterWithCM(bool b)
	{
		Char = GetComponent<Character>();
		CharacterManager.GetInstance().RegisterTalkingHeadCams(Char.Char,HeadCameras);

	}

	public static void ForceUpdateCamera(PublicConstants.Character C)
	{
	}
}
