/*
 * Registers the live UI prefab instance as the static instance on Awake, records whether its
 * MainMenuRoot child is in game, and finds its LoadingScreen child so UIManager can query and show
 * it.
 */
using UnityEngine;


public class UIPrefabExists : MonoBehaviour
{
	protected static UIPrefabExists Instance;

	protected bool bInGame;
	
	protected LoadingScreen LoadScreen;

	private void Awake()
	{
		Instance = this;
		
		// Need to check if we're in game.
		MainMenuRoot MMR = GetComponentInChildren(typeof(MainMenuRoot)) as MainMenuRoot;
		LoadScreen = GetComponentInChildren(typeof(LoadingScreen)) as LoadingScreen;
		
		if( MMR != null )
		{
			// bInGame stays false when no MainMenuRoot child exists.
			bInGame = MMR.InGame;	
		}
	}
	
	
	public void MakeLoadingScreenActive()
	{
		LoadScreen.SilentlyShowLoadingScreen();
	}
	
	
	public bool IsLoadingScreenActive()
	{
		// LoadScreen must have been found in Awake, as there is no null check here.
		return LoadScreen.IsActive();
	}
	
	
	public bool IsInGame()
	{
		return bInGame;
	}

	public static UIPrefabExists GetInstance()
	{
		return Instance;
	}
}
