/*
 * Manages one loading-screen panel that covers scene changes, with levels loaded asynchronously by
 * name. LoadLevel either shows the panel at once, or first runs the current camera's transition:
 * the panel appears at the transition's midpoint and the load starts at its end. The panel is
 * hidden again one frame after the SceneSetupFullyFinished message. bActive tracks whether the
 * panel is showing.
 */
using static PublicConstants;
using System.Collections;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	/// <summary>
	/// Set by both Awake and EditorAwake, so GetInstance returns whichever of them ran last.
	/// </summary>
	protected static LoadingScreen Instance;

	protected string LevelToLoad;

	protected bool bActive;

	public UIPanel Panel;

	public bool IsActive()
	{
		return this.bActive;
	}

	public static LoadingScreen GetInstance()
	{
		return LoadingScreen.Instance;
	}

	public void EditorAwake()
	{
		LoadingScreen.Instance = this;
		NGUITools.SetActive(this.Panel.gameObject, false);
		this.bActive = false;
	}

	private void Awake()
	{
		LoadingScreen.Instance = this;
		NGUITools.SetActive(this.Panel.gameObject, false);
		this.bActive = false;
	}

	private void OnEnable()
	{
		Messenger<bool>.AddListener(MessengerMessageType.SceneSetupFullyFinished, new Callback<bool>(this.HideLoadingScreen));
	}

	private void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.SceneSetupFullyFinished, new Callback<bool>(this.HideLoadingScreen));
	}

	public void SilentlyShowLoadingScreen()
	{
		NGUITools.SetActive(this.Panel.gameObject, true);
		this.bActive = true;
	}

	public void HideLoadingScreen(bool b)
	{
		base.StartCoroutine(this.HideLoadingScreen());
	}

	private IEnumerator HideLoadingScreen()
	{
		// Waits one frame first. In the Menu and Credits scenes, the whole UI is destroyed through
		// UIManager instead of just hiding the panel.
		yield return 1;
		if (Application.loadedLevelName == "Menu" || Application.loadedLevelName == "Credits")
		{
			UIManager uim = UIManager.GetInstance();
			if (uim != null)
			{
				uim.DestroyUI();
			}
		}
		else
		{
			NGUITools.SetActive(this.Panel.gameObject, false);
		}
		this.bActive = false;
		yield break;
	}

	private void Update()
	{
	}

	public void LoadLevel(string L)
	{
		this.LoadLevel(L, true);
	}

	public void LoadSavedGame(SaveGameData D)
	{
		NGUITools.SetActive(this.Panel.gameObject, true);
		this.bActive = true;
		string S = D.GetSceneName();
		// Hands the save data to SceneManager before the asynchronous load starts.
		SceneManager.GetInstance().SetSaveGameToLoad(D);
		Messenger<string>.Broadcast(MessengerMessageType.PreparingToLoadLevel, S);
		Messenger<string>.Broadcast(MessengerMessageType.LoadingLevel, S);
		Application.LoadLevelAsync(S);
	}

	public void LoadLevel(string L, bool UseLoadingEffect)
	{
		if (!UseLoadingEffect)
		{
			NGUITools.SetActive(this.Panel.gameObject, true);
			this.bActive = true;
			Messenger<string>.Broadcast(MessengerMessageType.PreparingToLoadLevel, L);
			Messenger<string>.Broadcast(MessengerMessageType.LoadingLevel, L);
			Application.LoadLevelAsync(L);
			// Without the effect, the hide is scheduled immediately instead of waiting for the
			// setup message, and it takes effect one frame later.
			this.HideLoadingScreen(true);
		}
		else
		{
			// Stored because LoadCallback runs later, from the transition, and needs the level
			// name.
			this.LevelToLoad = L;
			Messenger<string>.Broadcast(MessengerMessageType.PreparingToLoadLevel, L);
			GameCamera CurrentCamera = CameraManager.GetInstance().GetCurrentCamera();
			CurrentCamera.GetTransition().Begin(new SimpleCallback(this.MidCallback), new SimpleCallback(this.LoadCallback));
		}
	}

	private void MidCallback()
	{
		NGUITools.SetActive(this.Panel.gameObject, true);
		this.bActive = true;
	}

	private void LoadCallback()
	{
		Messenger<string>.Broadcast(MessengerMessageType.LoadingLevel, this.LevelToLoad);
		Application.LoadLevelAsync(this.LevelToLoad);
	}
}
