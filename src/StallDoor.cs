/*
 * Swings a stall door by rotating it 85 degrees about Y over half a second with cubic easing:
 * negative to open, positive to close. Rotations are relative (ANIM_MODE.By), so repeated opens
 * keep turning the door further. The messages and the left and right arrow keys both trigger it.
 */
using UnityEngine;

public class StallDoor : MonoBehaviour {

	#region Scene Management
	
	void OnEnable() {
		Messenger<bool>.AddListener( MessengerMessageType.OpenStallDoor, OpenNow );
		Messenger<bool>.AddListener( MessengerMessageType.CloseStallDoor, CloseNow );
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener( MessengerMessageType.OpenStallDoor, OpenNow );
		Messenger<bool>.RemoveListener( MessengerMessageType.CloseStallDoor, CloseNow );
	}
	
	void Update() {
		if (Input.GetKeyDown( KeyCode.LeftArrow ) ) { OpenNow( true );	}
		if (Input.GetKeyDown( KeyCode.RightArrow ) )  { CloseNow( false ); }
	}
	
	void OpenNow( bool b ) {		
		AnimateRotation.Do (	
			gameObject, 
			EZAnimation.ANIM_MODE.By, 
			new Vector3( 0.0f, -85.0f, 0.0f ), 
			EZAnimation.cubicInOut, 
			0.50f
		);
	}
	
	void CloseNow( bool b ) {		
		AnimateRotation.Do (	
			gameObject, 
			EZAnimation.ANIM_MODE.By, 
			new Vector3( 0.0f, 85.0f, 0.0f ), 
			EZAnimation.cubicInOut, 
			0.50f
		);
	}
	#endregion
}
