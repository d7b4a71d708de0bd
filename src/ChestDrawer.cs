/*
 * Slides a drawer 0.4 units along world Z between its starting position and an open position in
 * response to the chest-of-drawers messages, and plays an open or close sound once per move. Each
 * message sets the mode, restarts the timer and clears PlayedSound. Update holds the drawer still
 * for the first 0.75 seconds of the 1.5 second cycle and moves it over the rest, after which
 * Finish snaps it to the end position and clears the mode.
 */
using UnityEngine;

public class ChestDrawer : MonoBehaviour {
		
	protected const float Length = 1.5f;
	private Vector3 ClosedPosition;
	private Vector3 OpenPosition;
	protected bool PlayedSound;
	protected enum ModeType {
		None,
		Open,
		Close,
	};
	
	protected ModeType Mode;
	protected float fTime;
	
	void Awake() {
		ClosedPosition = transform.position;
		OpenPosition = transform.position + ( new Vector3( 0f, 0f, .4f ) );
	}
	
	void OnEnable() {
		Messenger<bool>.AddListener( MessengerMessageType.OpenChestOfDrawers, Open );
		Messenger<bool>.AddListener( MessengerMessageType.CloseChestOfDrawers, Close );
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener( MessengerMessageType.OpenChestOfDrawers, Open );
		Messenger<bool>.RemoveListener( MessengerMessageType.CloseChestOfDrawers, Close );
	}
	
	void Open( bool b ) {
		PlayedSound = false;
		Mode = ModeType.Open;
		fTime = 0f;
	}
	
	void Close( bool b ) {
		PlayedSound = false;
		Mode = ModeType.Close;
		fTime = 0f;
	}
	
	void Update() {
		if( Mode != ModeType.None ) {

			fTime += Time.deltaTime;
			if( fTime > Length ) {
				fTime = Length;
				Finish();
			} else {
				float Tween =  Mathf.Max( 0f, fTime - 0.75f ) / 0.75f;
				UpdatePosition( Tween );
			}
			
			if( Mode == ModeType.Open ) {
				// Opening plays its sound when the drawer starts moving at 0.75 seconds. Closing
				// plays it on the first frame, because fTime is still under 0.75 there.
				if( fTime >= 0.75f && !PlayedSound ) {
					PlaySound();
				}
			} else {
				if( fTime <= 0.75f && !PlayedSound ) {
					PlaySound();
				}
			}
		}
	}
	
	void PlaySound() {
		AudioManager AM = AudioManager.GetInstance();
		// Set before playing so that later frames in the same move skip the sound.
		PlayedSound = true;
		switch( Mode ) {
		case ModeType.Open:
			AM.PlayEffect( AM.GetLevelEffect( "ChestOpen" ), 0.5f );
			break;
		case ModeType.Close:
			AM.PlayEffect( AM.GetLevelEffect( "ChestClose" ), 0.5f );
			break;
		}
	}
	
	void UpdatePosition( float Tween ) {
		if( Mode == ModeType.Open ) {
			transform.position = Vector3.Lerp( ClosedPosition, OpenPosition, Tween );
		}
		if( Mode == ModeType.Close ) {
			transform.position = Vector3.Lerp( OpenPosition, ClosedPosition, Tween );
		}
	}
	
	void Finish() {
		
		if( Mode == ModeType.Open ) {
			transform.position = OpenPosition;
		}
		if( Mode == ModeType.Close ) {
			transform.position = ClosedPosition;
		}
		
		Mode = ModeType.None;
	}
}
