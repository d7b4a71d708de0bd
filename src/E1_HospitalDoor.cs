/*
 * On the initial scene setup message, sets the door's world rotation from the save data: about
 * 54.5 degrees around Y when the back-in-bed flag is set, otherwise 270 degrees.
 */
using UnityEngine;

public class E1_HospitalDoor : MonoBehaviour {
	
	#region Scene Management
	
	void OnEnable() {
		Messenger<bool>.AddListener( MessengerMessageType.InitialSceneSetupBegin, SetupScene );
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener( MessengerMessageType.InitialSceneSetupBegin, SetupScene );
	}
	
	void SetupScene( bool b ) {
		
		SaveGameData SaveGame = SaveGameManager.GetInstance().GetCurrentData();

		if( SaveGame.GetFlag( PublicConstants.EpisodeFlag.E1_KyleBackInBed ) ) {
			transform.rotation = Quaternion.Euler( new Vector3( 0, 54.49738f, 0 ) );
		} else {
			transform.rotation = Quaternion.Euler( new Vector3( 0, 270, 0 ) );			
		}
	}
	#endregion
}
