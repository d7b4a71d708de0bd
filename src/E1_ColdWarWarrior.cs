/*
 * Places the Cold War Warrior character during scene setup with the same branching as
 * E1_BleedingHeart, also keyed on E1_BleedingHeartInGreenRoom and LoadingSaveGame. With the flag
 * set, a normal entry sends it off-screen with its hotspot disabled, and a load seats it. With the
 * flag clear, a load sends it away, and a normal entry seats it. At setup end it writes the
 * opposite of ToggleFlag into that same flag. Both scripts write that flag on
 * InitialSceneSetupEnd, so the value left depends on the order they are called.
 */
using UnityEngine;

public class E1_ColdWarWarrior : MonoBehaviour 
{
	protected bool ToggleFlag = false;
	protected bool LoadingSaveGame = false;
	
	void OnEnable()
	{
		Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupBegin, SetupScene);
		Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupEnd, SetupSceneEnd);
		Messenger<SaveGameData>.AddListener(MessengerMessageType.LoadSavedGameData, LoadSaveGame);
		Messenger<bool>.AddListener(MessengerMessageType.PreSavedGameData, PreSaveGame);
	}
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupBegin, SetupScene);
		Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupEnd, SetupSceneEnd);
		Messenger<SaveGameData>.RemoveListener(MessengerMessageType.LoadSavedGameData, LoadSaveGame);
		Messenger<bool>.RemoveListener(MessengerMessageType.PreSavedGameData, PreSaveGame);						
	}
	
	void PreSaveGame(bool b)
	{
		LoadingSaveGame = false;
	}
	
	void LoadSaveGame(SaveGameData SGD)
	{
		LoadingSaveGame = true;
	}
		
	void SetupScene(bool b)
	{
		SaveGameData CurrentData = SaveGameManager.GetInstance().GetCurrentData();
		// Keyed on the Bleeding Heart flag: when it is set, a normal entry moves this character
		// off-screen.
		if(CurrentData.GetFlag(PublicConstants.EpisodeFlag.E1_BleedingHeartInGreenRoom))
		{
			Hotspot ColdWarWarriorSpot = HotspotManager.GetInstance().GetHotspot("ColdWarWarrior");
			if (!LoadingSaveGame)
			{
				ColdWarWarriorSpot.DisableHotspot(false);

				// send to far away
				Transform Offscreen = PointManager.GetInstance().FindPoint("IcemanOffScreenPoint");								
				this.transform.position = Offscreen.position;				
				GetComponent<Character>().SetTruePosition(Offscreen.position);					
				
				// set the flag to true (or false)
				ToggleFlag = true;
			}
			else
			{
				ColdWarWarriorSpot.EnableHotspot(false);
				ToggleFlag = false;
				
				Transform SitPoint = PointManager.GetInstance().FindPoint("IcemanSitPoint");								
				this.transform.position = SitPoint.position;				
				GetComponent<Character>().SetTruePosition(SitPoint.position);						
			}
		}
		else
		{
			if(LoadingSaveGame)
			{
				// set 'em offscreen
				Hotspot ColdWarWarriorSpot = HotspotManager.GetInstance().GetHotspot("ColdWarWarrior");
				ColdWarWarriorSpot.DisableHotspot(false);

				// send to far away
				Transform Offscreen = PointManager.GetInstance().FindPoint("IcemanOffScreenPoint");								
				this.transform.position = Offscreen.position;				
				GetComponent<Character>().SetTruePosition(Offscreen.position);					
				
				// set the flag to true (or false)
				ToggleFlag = true;				
			}
			else
			{
				Transform SitPoint = PointManager.GetInstance().FindPoint("IcemanSitPoint");								
				this.transform.position = SitPoint.position;				
				GetComponent<Character>().SetTruePosition(SitPoint.position);						
			}
		}
	}
	
	void SetupSceneEnd(bool b)
	{
		// Stores the inverse of ToggleFlag, so true here clears the shared flag.
		if(ToggleFlag)
		{
			SaveGameData CurrentData = SaveGameManager.GetInstance().GetCurrentData();
			CurrentData.SetFlag(PublicConstants.EpisodeFlag.E1_BleedingHeartInGreenRoom, false);		
		}
		else
		{
			SaveGameData CurrentData = SaveGameManager.GetInstance().GetCurrentData();
			CurrentData.SetFlag(PublicConstants.EpisodeFlag.E1_BleedingHeartInGreenRoom, true);	
		}
	}
}
