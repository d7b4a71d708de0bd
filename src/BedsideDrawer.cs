/*
 * Slides a drawer 0.55 units along world X between its starting position and an open position when
 * the OpenBedsideDrawer or CloseBedsideDrawer message arrives. Each message sets the mode and
 * restarts the timer. Update then runs a 1.5 second cycle: the drawer holds still for the first
 * 0.75 seconds and moves during the last 0.75, after which Finish snaps it to the end position and
 * clears the mode.
 */
using UnityEngine;

public class BedsideDrawer : MonoBehaviour {
		
	protected const float Length = 1.5f;
	private Vector3 ClosedPosition;
	private Vector3 OpenPosition;
	protected enum ModeType {
		None,
		Open,
		Close,
	};
	
	protected ModeType Mode;
	protected float fTime;
	
	void Awake() {
		ClosedPosition = transform.position;
		OpenPosition = transform.position + ( new Vector3( .55f, 0f, 0f ) );
	}
	
	void OnEnable() {
		Messenger<bool>.AddListener( MessengerMessageType.OpenBedsideDrawer, Open );
		Messenger<bool>.AddListener( MessengerMessageType.CloseBedsideDrawer, Close );
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener( MessengerMessageType.OpenBedsideDrawer, Open );
		Messenger<bool>.RemoveListener( MessengerMessageType.CloseBedsideDrawer, Close );
	}
	
	void Open( bool b ) {
		Mode = ModeType.Open;
		fTime = 0f;
	}
	
	void Close( bool b ) {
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
				// Any fTime below 0.75 gives 0. For example, fTime 1.0 gives (1.0 - 0.75) / 0.75 =
				// 0.33 of the way.
				float Tween =  Mathf.Max( 0f, fTime - 0.75f ) / 0.75f;
				UpdatePosition( Tween );
			}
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
