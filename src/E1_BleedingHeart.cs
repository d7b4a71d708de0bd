/*
 * Places the Bleeding Heart character during scene setup and records in the save data whether it
 * is in the green room. At setup start it reads the E1_BleedingHeartInGreenRoom flag and whether a
 * saved game is being loaded. It then either moves the character to its sit point, or sends it
 * off-screen with its hotspot disabled, noting the outcome in ToggleFlag. At setup end ToggleFlag
 * is written back as the flag. LoadSaveGame and PreSaveGame set and clear LoadingSaveGame, so
 * their timing relative to setup decides which branch runs.
 */
using UnityEngine;

public class E1_BleedingHeart : MonoBehaviour 
{
	/// <summary>
	/// Value written to the save flag when setup ends. It keeps its earlier value in the branch
	/// that only seats the character.
	/// </summary>
	protected bool ToggleFlag = false;
	/// <summary>
	/// True after a saved-data load message, until the next pre-save message.
	/// </summary>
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
		// With the flag clear, a normal entry sends the character away and sets the flag, while a
		// load seats it with its hotspot enabled and clears the flag.
		if(!CurrentData.GetFlag(PublicConstants.EpisodeFlag.E1_BleedingHeartInGreenRoom))
		{
			Hotspot BleedingHeartSpot = HotspotManager.GetInstance().GetHotspot("BleedingHeart");
			if (!LoadingSaveGame)
			{
				BleedingHeartSpot.DisableHotspot(false);

				// send to far away
				Transform Offscreen = PointManager.GetInstance().FindPoint("BleedingHeartOffScreenPoint");								
				this.transform.position = Offscreen.position;				
				GetComponent<Character>().SetTruePosition(Offscreen.position);					
				
				// set the flag to true (or false)
				ToggleFlag = true;
			}
			else
			{
				BleedingHeartSpot.EnableHotspot(false);
				ToggleFlag = false;
				
				Transform SitPoint = PointManager.GetInstance().FindPoint("BleedingHeartSitPoint");								
				this.transform.position = SitPoint.position;				
				GetComponent<Character>().SetTruePosition(SitPoint.position);						
			}
		}
		else
		{
			// With the flag set, a load sends the character away and keeps the flag set, while a
			// normal entry only seats it.
			if(LoadingSaveGame)
			{
				// set 'em offscreen
				Hotspot BleedingHeartSpot = HotspotManager.GetInstance().GetHotspot("BleedingHeart");
				BleedingHeartSpot.DisableHotspot(false);

				// send to far away
				Transform Offscreen = PointManager.GetInstance().FindPoint("BleedingHeartOffScreenPoint");								
				this.transform.position = Offscreen.position;				
				GetComponent<Character>().SetTruePosition(Offscreen.position);					
				
				// set the flag to true (or false)
				ToggleFlag = true;				
			}
			else
			{
				Transform SitPoint = PointManager.GetInstance().FindPoint("BleedingHeartSitPoint");								
				this.transform.position = SitPoint.position;				
				GetComponent<Character>().SetTruePosition(SitPoint.position);						
			}
		}
	}
	
	void SetupSceneEnd(bool b)
	{
		if(ToggleFlag)
		{
			SaveGameData CurrentData = SaveGameManager.GetInstance().GetCurrentData();
			CurrentData.SetFlag(PublicConstants.EpisodeFlag.E1_BleedingHeartInGreenRoom, true);		
		}
		else
		{
			SaveGameData CurrentData = SaveGameManager.GetInstance().GetCurrentData();
			CurrentData.SetFlag(PublicConstants.EpisodeFlag.E1_BleedingHeartInGreenRoom, false);	
		}
	}
}
