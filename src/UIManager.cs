/*
 * Makes sure a UI prefab instance exists: on Awake it instantiates one when none is registered,
 * and replaces an existing one that is not in game with a fresh copy whose loading screen is shown
 * silently. DestroyUI removes only the copy made by that replacement. GetConversationPanel
 * instantiates the prefab on demand and, outside play mode, runs each panel's editor setup by
 * hand.
 */
using UnityEngine;
 
public class UIManager : MonoBehaviour
{
	protected static UIManager Instance;

	protected static GameObject CurrentPrefab;

	public GameObject UIPrefab;

	private void Awake()
	{
		// Without a prefab the manager neither registers as Instance nor creates any UI.
		if( UIPrefab == null )
			return;

		Instance = this;

		UIPrefabExists PreExisting = UIPrefabExists.GetInstance();
		
		if( PreExisting == null )
		{
			Instantiate(UIPrefab);				
		}
		else
		{			
			if( !PreExisting.IsInGame() )
			{
				bool LoadingScreenActive = PreExisting.IsLoadingScreenActive();				
				
				Destroy(PreExisting.gameObject);
				Object Obj = Instantiate(UIPrefab);
				// Only this path sets CurrentPrefab, so DestroyUI only removes UI created here.
				CurrentPrefab = Obj as GameObject;
				
				// The new one created could be inactive, so show its loading screen.
				UIPrefabExists NewPreExisting = UIPrefabExists.GetInstance();
				NewPreExisting.MakeLoadingScreenActive();
			}
		}
	}
	
	public void DestroyUI()
	{
		if( CurrentPrefab != null )
		{
			EZAnimator.instance.StopAll();
			// EZAnimator animations are stopped and the hierarchy deactivated before immediate
			// destruction; clearing CurrentPrefab makes a second call do nothing.
			CurrentPrefab.SetActiveRecursively(false);
			DestroyImmediate(CurrentPrefab);
			CurrentPrefab = null;
		}
	}

	public static UIManager GetInstance()
	{
		// Falls back to searching the scene when no manager has registered itself.
		if( Instance == null )
			Instance = FindObjectOfType(typeof(UIManager)) as UIManager;

		return Instance;
	}

	public ConversationPanel GetConversationPanel()
	{
		ConversationPanel CP = ConversationPanel.GetInstance();

		if( CP == null )
		{
			Debug.LogWarning("No ConversationPanel in scene - Instantiating UI prefab.");
			GameObject UI = Instantiate(UIPrefab) as GameObject;
			
			// Outside play mode, each panel's EditorAwake is called by hand, and the hotspot panel
			// also gets EditorStart.
			if( !Application.isPlaying )
			{
				LoadingScreen LS = UI.GetComponentInChildren<LoadingScreen>();
				LS.EditorAwake();
			
				LoadSavePanel LSP = UI.GetComponentInChildren<LoadSavePanel>();
				LSP.EditorAwake();
				
				InventoryPanel IP = UI.GetComponentInChildren<InventoryPanel>();
				IP.EditorAwake();
				
				HotspotPanel HP = UI.GetComponentInChildren<HotspotPanel>();
				HP.EditorAwake();
				HP.EditorStart();
				
				RadialMenuPanel RMP = UI.GetComponentInChildren<RadialMenuPanel>();
				RMP.EditorAwake();
				
				UserInterfaceCamera UIC = UI.GetComponentInChildren<UserInterfaceCamera>();
				UIC.EditorAwake();
			}
			
			
			// Looked up again after instantiation; if still missing, an error is logged and null
			// is returned.
			ConversationPanel CPNew = ConversationPanel.GetInstance();
			
			if( CPNew == null )
				Debug.LogError("Instantiating UI failed!");
			
			return CPNew;
		}

		return CP;
	}
}
