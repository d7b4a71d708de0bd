/*
 * Keeps one shared manager for a set of GameCameras and tracks which one is current. Wake
 * registers the instance, makes Main current, wakes and disables every camera in Cams, then
 * enables Main and its listener. GetInstance falls back to searching the scene when no instance
 * has been registered yet. SetCurrentCamera disables the old camera, enables the new one and
 * broadcasts NewGameCameraSet. The pause and resume messages switch the Vignetting component on
 * the current camera on and off.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
 
	#region Class Data
	
	private static CameraManager Instance;
	
	public GameCamera[] Cams;				//.. All of the GameCameras 
	public GameCamera Main;					//.. The Main camera : Camera.main
	protected GameCamera Current;			//.. The current GameCamera being run
	
	#endregion
	#region Static Accessors
	
	public static CameraManager GetInstance() {
		if( Instance == null ) {
			Debug.Log( "**Warning** No CameraManager Instance exists!" );
			Instance = FindObjectOfType( typeof( CameraManager ) ) as CameraManager;
			Instance.Wake();
		}
		return Instance;
	}
	#endregion
	#region Initializations
		
	void Wake() {
		Instance = this;
		
		Current = Main;		//.. The current camera is the main camera
		
		// Main is enabled after this loop, so if Main is also listed in Cams, its Disable call
		// here is undone.
		foreach( GameCamera C in Cams ) {
			C.Wake();
			C.Disable();
		}
		
		Current.Enable();
		Current.EnableListener();
	}
	#endregion
	#region Monobehaviour
	
	void Awake() {
		Wake();
	}
	#endregion
	#region Scene Management
	
	void OnEnable() {
		Messenger<bool>.AddListener( MessengerMessageType.PauseGame, OnPauseGame );
		Messenger<bool>.AddListener( MessengerMessageType.ResumeGame, OnResumeGame );
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener( MessengerMessageType.PauseGame, OnPauseGame );
		Messenger<bool>.RemoveListener( MessengerMessageType.ResumeGame, OnResumeGame );
	}
	
	void OnPauseGame( bool b ) {
		Vignetting V = Current.GetComponent<Vignetting>();
		if( V == null ) {
			Debug.LogError( "No Vignetting Component on current camera : " + Current.gameObject.name );
			return;
		}
		V.enabled = true;
	}
	
	void OnResumeGame( bool b ) {
		Vignetting V = Current.GetComponent<Vignetting>();
		if( V == null ) {
			Debug.LogError( "No Vignetting Component on current camera : " + Current.gameObject.name );
			return;
		}
		V.enabled = false;
	}
		
	#endregion
	#region External Managment
	
	public GameCamera GetCurrentCamera() {
		return Current;
	}

	public GameCamera GetCamera( string CamName ) {
		
		foreach( GameCamera G in Cams ) {
			if( G.name == CamName ) {
				return G;
			}
		}
		// Matches on the GameObject name and returns the first match. Null means no camera in Cams
		// has that name.
		return null;
	}

	public void SetCurrentCamera( GameCamera C ) {
		if( Current != null ) {
			Current.Disable();
		}
		Current = C;
		Current.Enable();
		
		//.. Now broadcast that one of our camera references has changed
		Messenger<GameCamera>.Broadcast( MessengerMessageType.NewGameCameraSet, Current );
	}
	#endregion
}
