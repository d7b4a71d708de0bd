/*
 * On the initial scene setup message, starts looping treadmill audio when the save data holds a
 * treadmill speed flag. The belt loop is the same for every speed. The motor loop comes from the
 * first flag found set, checked in the order slow, medium, fast. With none of these flags set, no
 * sound plays.
 */
using UnityEngine;

public class E1_Treadmill : MonoBehaviour {
	
	#region Scene Management
	
	void OnEnable() {
		Messenger<bool>.AddListener( MessengerMessageType.InitialSceneSetupBegin, SetupScene );
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener( MessengerMessageType.InitialSceneSetupBegin, SetupScene );
	}
	
	void SetupScene( bool b ) {
		
		AudioManager AM = AudioManager.GetInstance();
		
		// The belt source is fetched even when no speed flag is set, but it is only played inside
		// a branch.
		AudioSource _Belt = AM.GetLevelEffect( "sfx_Treadmill_LOOP_2" );
		AudioSource _Motor = null;
		
		SaveGameData SaveGame = SaveGameManager.GetInstance().GetCurrentData();
		if( SaveGame.GetFlag( PublicConstants.EpisodeFlag.E1_KyleOnTreadmill_Slow ) ) {
			_Motor = AM.GetLevelEffect( "sfx_FanSmallLoop" );
			AM.PlayEffect( _Belt, 0.25f );  _Belt.loop = true;
			AM.PlayEffect( _Motor, 0.25f ); _Motor.loop = true;
		} else if( SaveGame.GetFlag( PublicConstants.EpisodeFlag.E1_KyleOnTreadmill_Medium ) ) {
			_Motor = AM.GetLevelEffect( "sfx_FanMedLoop" );
			AM.PlayEffect( _Belt, 0.25f );  _Belt.loop = true;
			AM.PlayEffect( _Motor, 0.25f ); _Motor.loop = true;
		} else if( SaveGame.GetFlag( PublicConstants.EpisodeFlag.E1_KyleOnTreadmill_Fast ) ) {
			_Motor = AM.GetLevelEffect( "sfx_FanLargerLoop" );
			AM.PlayEffect( _Belt, 0.25f );	_Belt.loop = true;
			AM.PlayEffect( _Motor, 0.25f );	_Motor.loop = true;
		}
	}
	#endregion
}
