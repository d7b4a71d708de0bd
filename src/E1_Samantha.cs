/*
 * Subscribes to the initial scene setup message with a handler whose body is empty, so setup
 * changes nothing here.
 */
using UnityEngine;

public class E1_Samantha : MonoBehaviour {

	#region Scene Management
	
	void OnEnable() {
		Messenger<bool>.AddListener( MessengerMessageType.InitialSceneSetupBegin, SetupScene );
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener( MessengerMessageType.InitialSceneSetupBegin, SetupScene );
	}
	
	void SetupScene( bool b ) {
	}
	#endregion
}
