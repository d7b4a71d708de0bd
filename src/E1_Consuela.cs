/*
 * During scene setup, moves Consuela to her off-screen point when the save flag marks her as
 * unblocking the toilet; otherwise she stays where the scene placed her.
 */
using UnityEngine;

public class E1_Consuela : MonoBehaviour 
{
	void OnEnable()
	{
		Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupBegin, SetupScene);
	}
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupBegin, SetupScene);
	}
	
	void SetupScene(bool b)
	{
		SaveGameData CurrentData = SaveGameManager.GetInstance().GetCurrentData();
		if(CurrentData.GetFlag(PublicConstants.EpisodeFlag.E1_ConsuelaIsUnblockingToilet))
		{
			// send to far away
			Transform Offscreen = PointManager.GetInstance().FindPoint("ConsuelaOffScreenPoint");								
			this.transform.position = Offscreen.position;				
			GetComponent<Character>().SetTruePosition(Offscreen.position);
		}
	}
}
