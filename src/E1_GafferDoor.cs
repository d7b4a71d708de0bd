/*
 * Sets the door's rotation during scene setup: 250 degrees about y when the save flag marks it
 * open, and zero otherwise, so it always matches the saved state.
 */
using UnityEngine;

public class E1_GafferDoor : MonoBehaviour 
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
		if(CurrentData.GetFlag(PublicConstants.EpisodeFlag.E1_GafferDoorOpen)) 
		{
			transform.rotation = Quaternion.Euler(new Vector3(0.0f, 250.0f, 0.0f));
		}
		else
		{
			transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));	
		}
	}
}
