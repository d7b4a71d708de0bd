/*
 * Marks which character the player controls and places it at scene setup. Awake caches the
 * Character and makes sure a GamepadController exists. It then either makes this instance the
 * static current player or disables its NavMeshAgent and gamepad. When the InitialSceneSetupBegin
 * message arrives, an enabled player warps to the most recently used exit and idles instantly,
 * unless DoNotFindNearestEntrance was called first.
 */
using UnityEngine;

public class PlayerCharacter : MonoBehaviour
{
	private static PlayerCharacter CurrentPlayerCharacter;
	/// <summary>
	/// Static, so each Awake overwrites it with its own object's gamepad.
	/// </summary>
	private static GamepadController Gamepad;
	
	public bool bEnabled;
	
	private Character MyCharacter;
	
	protected bool FindLastEntrance = true;
	
	#region Statics
	
	public static PlayerCharacter GetCurrent()
	{
		return CurrentPlayerCharacter;
	}
	
	public static Character GetCurrentCharacter()
	{
		// Requires a current player; with none set this throws a NullReferenceException.
		return CurrentPlayerCharacter.GetCharacter();
	}
	
	#endregion
	
    void Awake()
	{
		MyCharacter = GetComponent<Character>();
		
		Gamepad = GetComponent<GamepadController>();
		if(Gamepad == null)
		{
			Gamepad = gameObject.AddComponent<GamepadController>();
		}
		
		if(bEnabled)
		{
			CurrentPlayerCharacter = this;
		}
		else
		{
			NavMeshAgent A = GetComponent<NavMeshAgent>();
			A.enabled = false;
			Gamepad.Deactivate();
		}
	}
	
	public void DoNotFindNearestEntrance()
	{
		FindLastEntrance = false;
	}
	
	void OnEnable()
	{
		Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupBegin, SceneSetupBegins);
	}
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupBegin, SceneSetupBegins);
	}
	
	void SceneSetupBegins(bool b)
	{
		if(bEnabled && FindLastEntrance)
		{
			EntrancePoint P = EntrancePointManager.GetInstance().GetMostRecentlyUsedExit();
			
			if(P == null)
			{
				Debug.Log("**WARNING** No entrance point found for scene");
				return;
			}
			
			MyCharacter.Warp(P.transform);
			MyCharacter.Idle(true);
		}
	}
	
	public void Activate()
	{
		if(CurrentPlayerCharacter != this)
		{
			if(CurrentPlayerCharacter != null)
			{
				CurrentPlayerCharacter.Deactivate();
			}
			CurrentPlayerCharacter = this;
		}
	}
	
	protected void Deactivate()
	{
		
	}
	
	public Character GetCharacter()
	{
		return MyCharacter;
	}
}
