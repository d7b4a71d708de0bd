/*
 * Sends the credits scene's setup messages one frame apart, starting a frame after Awake so other
 * scene objects can register listeners. The end and fully-finished messages go out in the same
 * frame.
 */
using UnityEngine;
using System.Collections;

public class  CreditsSceneManager: MonoBehaviour {

	void Awake()
	{
		StartCoroutine(InitialSetup());
	}
	

	IEnumerator InitialSetup()
	{
		yield return 1;
		
		Messenger<bool>.Broadcast(MessengerMessageType.InitialSceneSetupLoadSavedGame, true);
		yield return 1;
	
		Messenger<bool>.Broadcast(MessengerMessageType.InitialSceneSetupBegin, true);
		yield return 1;
	
		Debug.Log("IntialSceneSetupEnd");

		Messenger<bool>.Broadcast(MessengerMessageType.InitialSceneSetupEnd, true);

		Messenger<bool>.Broadcast(MessengerMessageType.SceneSetupFullyFinished, true);
	}
}
