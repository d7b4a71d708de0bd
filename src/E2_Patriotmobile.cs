/*
 * Drives a vehicle's engage and disengage cycle from messages or the P key. Engaging queues the
 * "Take 001" clip forward from its start, and disengaging queues it backward from its end. Update
 * watches the clip time to finish each phase, which starts or stops every particle system in
 * PSystems. Each frame the wheels turn at a speed that follows the clip's progress during a phase,
 * is the full WheelSpeed while engaged, and is zero otherwise.
 */
using UnityEngine;

public class E2_Patriotmobile : MonoBehaviour {

	protected bool bEngaged;
	protected bool bDisengaging;
	protected bool bEngaging;
	
	public Vector3 WheelSpeed;
	protected Vector3 CurrentWheelSpeed;
	
	public ParticleSystem[] PSystems;
	public GameObject[] Wheels;
	protected AnimationState AnimState;
	
	#region Scene Management
	
	void OnEnable() {
		Messenger<bool>.AddListener( MessengerMessageType.EngagePatriotmobile, Engage );
		Messenger<bool>.AddListener( MessengerMessageType.DisengagePatriotmobile, Disengage );
		Messenger<bool>.AddListener( MessengerMessageType.InitialSceneSetupBegin, SetupScene );
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener( MessengerMessageType.EngagePatriotmobile, Engage );
		Messenger<bool>.RemoveListener( MessengerMessageType.DisengagePatriotmobile, Disengage );
		Messenger<bool>.RemoveListener( MessengerMessageType.InitialSceneSetupBegin, SetupScene );
	}
	
	public void SetupScene( bool b ) {
	}
	#endregion
	
	#region Engaging
	public void Engage( bool b ) {
		bEngaging = true;
		AnimState = animation.CrossFadeQueued( "Take 001" );
		AnimState.time = 0f;
		AnimState.speed = 1f;
	}
	
	public void Disengage( bool b ) {
		bDisengaging = true;
		AnimState = animation.CrossFadeQueued( "Take 001" );
		// Starting at the clip length with speed -1 plays the clip backwards toward time 0.
		AnimState.time = AnimState.length;
		AnimState.speed = -1f;
	}
	
	private void FinishEngaging() {
		bEngaging = false;
		bEngaged = true;
		foreach( ParticleSystem PS in PSystems ) {
			PS.Play();
		}
	}
	
	private void FinishDisengaging() {
		bDisengaging = false;
		bEngaged = false;
		foreach( ParticleSystem PS in PSystems ) {
			PS.Stop();
		}
	}
	#endregion
	#region Wheel Control
	void UpdateWheels() {
		if( bEngaging || bDisengaging ) {
			if( AnimState != null ) {
				// For example, halfway through a 2 second clip, time 1.0 gives lerp 0.5 and half
				// of WheelSpeed. Playing backwards lowers it toward zero.
				float lerp = AnimState.time / AnimState.length;
				CurrentWheelSpeed = Vector3.Lerp( Vector3.zero, WheelSpeed, lerp );
			} else {
				CurrentWheelSpeed = WheelSpeed;
			}
		} else if ( bEngaged ) {
			CurrentWheelSpeed = WheelSpeed;
		} else {
			CurrentWheelSpeed = Vector3.zero;
		}
		
		foreach( GameObject G in Wheels ) {
			G.transform.Rotate( CurrentWheelSpeed * Time.deltaTime );
		}
	}
	#endregion
	
	void Update() {
		
		UpdateWheels();
		
		// Phases
		if( bEngaging ) {
			if( AnimState != null ) {
				if( AnimState.time >= AnimState.length ) {
					FinishEngaging();
				}
			} else {
				FinishEngaging();
			}
		}
		if( bDisengaging ) {
			if( AnimState != null ) {
				// Reverse playback counts as finished within 0.01 seconds of the start, rather
				// than only at exactly zero.
				if( AnimState.time <= 0.01 ) {
					FinishDisengaging();
				}
			} else {
				FinishDisengaging();
			}
		}
		
		if (Input.GetKeyDown( KeyCode.P ) ) {
			if( bEngaged ) {
				Disengage( true );
			} else {
				Engage( true );
			}
		}
	}
}
