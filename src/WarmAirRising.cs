/*
 * On the initial scene setup message, shows the renderer only when the save data has both the
 * floor-tile-removed and thermostat-turned-up flags set. In every other case the renderer is
 * hidden.
 */
using UnityEngine;

public class WarmAirRising : MonoBehaviour {

	#region Scene Management
	
	void OnEnable() {
		Messenger<bool>.AddListener( MessengerMessageType.InitialSceneSetupBegin, SetupScene );
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener( MessengerMessageType.InitialSceneSetupBegin, SetupScene );
	}
	
	void SetupScene( bool b ) {
		
		SaveGameData SaveGame = SaveGameManager.GetInstance().GetCurrentData();
		if( SaveGame.GetFlag( PublicConstants.EpisodeFlag.E1_FloorTileRemoved ) ) {
			if( SaveGame.GetFlag( PublicConstants.EpisodeFlag.E1_ThermostatTurnedUp ) ) {
				renderer.enabled = true;
				
			} else {
				renderer.enabled = false;
			}
		} else {
			renderer.enabled = false;
		}
	}
	#endregion
}
