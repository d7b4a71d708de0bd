/*
 * During scene setup, rotates the panel to -86 degrees about z when the save flag marks it opened;
 * otherwise its scene rotation is left unchanged.
 */
using UnityEngine;

public class E1_SpeakerPanel : MonoBehaviour 
{
	void OnEnable()
	{
		Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupBegin, SetupScene);
	}
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupBegin, SetupScene);
	}
	
	private void SetupScene(bool b)
	{
		SaveGameData CurrentData = SaveGameManager.GetInstance().GetCurrentData();
		if(CurrentData.GetFlag(PublicConstants.EpisodeFlag.E1_GreenRoomSpeakerOpened)) 
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -86f));
		}
	}
}
