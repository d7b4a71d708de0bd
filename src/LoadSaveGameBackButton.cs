/*
 * Closes the load and save panel as mouse input, then broadcasts ResumeGame.
 */
using UnityEngine;

public class LoadSaveGameBackButton : MonoBehaviour 
{
	void OnClick()
	{
		Debug.Log("On Click!");
		LoadSavePanel.GetInstance().Close(MainMenuSettings.LastInputType.Mouse);
		Messenger<bool>.Broadcast(MessengerMessageType.ResumeGame, true);
	}
}
