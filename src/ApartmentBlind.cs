/*
 * Animates a blind by moving the gizmo of the MegaBend modifier on the same object between a
 * closed offset (y 1.5) and an opened offset (y -1.5) over half a second. Requests arrive through
 * the public Open and Close methods or through the OpenBlind and CloseBlind messages, and only the
 * message path plays a sound. The initial scene setup message reads the save data to choose the
 * starting position and fetches both sound sources, so OpenNow and CloseNow depend on that setup
 * having run first. OnOpenEvent and OnCloseEvent are raised after each tween completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ApartmentBlind : MonoBehaviour {
 
	#region Class Data
	
	protected MegaBend BendModifier;				//.. The bend modifier we will manipulate
	protected Vector3 GizmoPos;						//.. The current bend position
	protected Vector3 ClosedPos;					//.. The position of the bend modifier gizmo, when closed
	protected Vector3 OpenedPos;					//.. The position of the bend modifier gizmo when opened
		
	protected AudioSource OpenSource;
	protected AudioSource CloseSource;
	#endregion
	#region Events
	
	public event PublicConstants.SimpleCallback OnOpenEvent;
	public event PublicConstants.SimpleCallback OnCloseEvent;
	
	#endregion
	
	#region Monobehaviour
	
	void Awake() {
		BendModifier = GetComponent<MegaBend>();
		
		// Awake only stores these offsets and never moves the gizmo, so the blind keeps the
		// modifier's own position until SetupScene or a tween writes to it.
		ClosedPos = new Vector3( 0, 1.5f, 0 );
		OpenedPos = new Vector3( 0, -1.5f, 0 );
	}
	
	public void Open() {
		StartCoroutine( Open( 0.5f ) );
	}
	
	#endregion
	
	#region Scene Management
	
	void OnEnable() {
		Messenger<bool>.AddListener( MessengerMessageType.OpenBlind, OpenNow );
		Messenger<bool>.AddListener( MessengerMessageType.CloseBlind, CloseNow );
		Messenger<bool>.AddListener( MessengerMessageType.InitialSceneSetupBegin, SetupScene );
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener( MessengerMessageType.OpenBlind, OpenNow );
		Messenger<bool>.RemoveListener( MessengerMessageType.CloseBlind, CloseNow );
		Messenger<bool>.RemoveListener( MessengerMessageType.InitialSceneSetupBegin, SetupScene );
	}
	
	void SetupScene( bool b ) {
		
		SaveGameData SaveGame = SaveGameManager.GetInstance().GetCurrentData();
		// When the flag is clear nothing is assigned, so the modifier's existing gizmo position is
		// left as it is.
		if( SaveGame.GetFlag( PublicConstants.EpisodeFlag.E1_BlindsAreOpen ) ) {
			GizmoPos = OpenedPos;
			BendModifier.gizmoPos = GizmoPos; 
		}
		OpenSource = AudioManager.GetInstance().GetLevelEffect( "sfx_BlindsOpen" );
		CloseSource = AudioManager.GetInstance().GetLevelEffect( "sfx_BlindsClose" );
	}
	#endregion
	
	#region Private Methods
	
	private void OpenNow( bool b ) {
		AudioManager.GetInstance().PlayEffect( OpenSource, 1.0f );
		StartCoroutine( Open( 0.5f ) );
	}
	
	private void CloseNow( bool b ) {
		AudioManager.GetInstance().PlayEffect( CloseSource, 1.0f );
		StartCoroutine( Close( 0.5f ) );
	}
	#endregion
	
	#region Tween
	
	protected IEnumerator Open( float fDuration ) {
		float fTime = 0f;
		while (fTime < fDuration) {			
			fTime += Time.deltaTime;
			// On the last frame fTime can pass fDuration; Vector3.Lerp clamps t to 1, so the gizmo
			// stops exactly on OpenedPos. For example, 0.52 / 0.5 = 1.04 is clamped to 1.
			GizmoPos = Vector3.Lerp( ClosedPos, OpenedPos, fTime / fDuration );
			BendModifier.gizmoPos = GizmoPos;
			yield return 1;
		}
		// Raised only after the loop has finished, never at the start of the tween.
		if( OnOpenEvent != null ) OnOpenEvent();
	}
	
	public void Close() {
		StartCoroutine( Close( 0.5f ) );
	}
	
	protected IEnumerator Close( float fDuration ) {
		float fTime = 0f;
		while (fTime < fDuration) {
			fTime += Time.deltaTime;
			GizmoPos = Vector3.Lerp( OpenedPos, ClosedPos, fTime / fDuration );
			BendModifier.gizmoPos = GizmoPos;
			yield return 1;
		}
		if( OnCloseEvent != null ) OnCloseEvent();
	}
	#endregion
}
