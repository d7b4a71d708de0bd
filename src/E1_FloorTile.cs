/*
 * On the initial scene setup message, places the floor tile according to the save data. When the
 * tile-removed flag is set, the tile is turned and moved aside; otherwise it sits unrotated at its
 * resting spot. Both poses are local to the parent.
 */
using UnityEngine;

public class E1_FloorTile : MonoBehaviour {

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
			transform.localRotation = Quaternion.Euler( 0f, 82.37816f, 0f );
			transform.localPosition = new Vector3( -2.826666f, 0.02028948f, -0.2535522f );
		} else {
			transform.localRotation = Quaternion.Euler( 0f, 0f, 0f );
			transform.localPosition = new Vector3( -3.519755f, 0.001575813f, -0.5609741f );		
		}
	}
	#endregion
}
