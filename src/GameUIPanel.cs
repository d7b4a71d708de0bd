/*
 * Runs the in-game HUD: a sprite cursor that follows the virtual input position and swaps to an
 * exit cursor over exit hotspots, four buttons that slide down from above the screen and back up,
 * keyboard shortcuts for the map, inventory, task list and load/save panels, and a fly-in alert
 * when a task is added or a location unlocked. Messenger handlers, added in OnEnable and removed
 * in OnDisable, set the shared flags bEnabled, bSceneLoading, bButtonsIn and bInTransit. Update
 * reads those flags each frame to decide which shortcuts and button moves are allowed.
 */
using UnityEngine;

public class GameUIPanel : MonoBehaviour 
{
	public UIPanel Panel;
	public UISprite MouseCursor;
	public UISprite ExitMouseCursor;
	
	public UISprite FallthroughSprite;
	
	public DeluxeImageButton MapButton;
	public DeluxeImageButton InventoryButton;
	public DeluxeImageButton TaskListButton;
	public DeluxeImageButton SystemButton;
	
	public UISprite TaskIcon;
	public UILabel TaskLabel;
	/// <summary>
	/// Scene-placed pose of the task alert, saved by SetupButtons before the icon is shrunk to
	/// zero; each task alert starts from it.
	/// </summary>
	protected Vector3 TaskIconPosition;
	protected Vector3 TaskIconScale;
	protected Vector3 TaskLabelScale;

	public UISprite LocationIcon;
	public UILabel LocationLabel;
	protected Vector3 LocationIconPosition;
	protected Vector3 LocationIconScale;
	protected Vector3 LocationLabelScale;
	
	/// <summary>
	/// Worked example: a button placed at y 500 rests at 500 + (-25) = 475 and hides at 475 + 175 =
	/// 650, above its rest spot.
	/// </summary>
	protected Vector3 OffScreenButtonVector = new Vector3(0, 175, 0);
	protected Vector3 OriginalButtonVector = new Vector3(0, -25, 0);
	
	protected Vector3 MapButtonPosition;
	protected Vector3 InventoryButtonPosition;
	protected Vector3 TaskListButtonPosition;
	protected Vector3 SystemButtonPosition;
	
	protected Vector3 MapButtonOutPosition;
	protected Vector3 InventoryButtonOutPosition;
	protected Vector3 TaskListButtonOutPosition;
	protected Vector3 SystemButtonOutPosition;
	
	/// <summary>
	/// True from the start of a pop in or pop out until FinishIn or FinishOut runs; while set,
	/// Update ignores shortcuts and button moves.
	/// </summary>
	protected bool bInTransit;
	protected bool bButtonsIn;
	
	/// <summary>
	/// Gates shortcuts and button popping in Update; cleared whenever an action queue, pause,
	/// inventory or level load begins.
	/// </summary>
	protected bool bEnabled;
	
	/// <summary>
	/// Stops OnActionQueueEnds from turning bEnabled back on while a level loads; only
	/// OnSceneLoadingFinished clears it.
	/// </summary>
	protected bool bSceneLoading;

	/// <summary>
	/// Stays null until the scene's setup ends, so Click plays nothing before then.
	/// </summary>
	protected AudioSource ClickSound;
	
	/// <summary>
	/// The hardware cursor is hidden because the sprite cursors are drawn in its place;
	/// SetupButtons runs here so the saved poses exist before any handler can start an alert.
	/// </summary>
	void Awake() {
		NGUITools.SetActiveSelf(ExitMouseCursor.gameObject, false);
		Screen.showCursor = false;
		SetupButtons();
	}
	
	/// <summary>
	/// Each AddListener here has a matching RemoveListener in OnDisable with the same handler, so a
	/// disabled panel gets no messages.
	/// </summary>
	void OnEnable() {
		Messenger<bool>.AddListener(MessengerMessageType.ActionQueueBegins, OnActionQueueBegins);
		Messenger<bool>.AddListener(MessengerMessageType.ActionQueueEnds, OnActionQueueEnds);
		
		Messenger<bool>.AddListener(MessengerMessageType.PauseGame, OnPauseGame);
		Messenger<bool>.AddListener(MessengerMessageType.ResumeGame, OnResumeGame);
		
		Messenger<bool>.AddListener(MessengerMessageType.InventoryOpens, OnInventoryOpens);
		Messenger<bool>.AddListener(MessengerMessageType.InventoryCloses, OnInventoryCloses);
		
		Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupEnd, OnSceneLoadingFinished);
		
		Messenger<string>.AddListener(MessengerMessageType.PreparingToLoadLevel, OnLevelLoad);
		
		Messenger<Hotspot>.AddListener(MessengerMessageType.CurrentHotspotChanges, OnCurrentHotspotChanged);
		Messenger<Hotspot>.AddListener(MessengerMessageType.MouseEntersHotspot, OnMouseEntersHotspot);
		Messenger<Hotspot>.AddListener(MessengerMessageType.MouseExitsHotspot, OnMouseExitsHotspot);
		
		Messenger<string>.AddListener(MessengerMessageType.PreparingToLoadLevel, OnLevelBeginsLoading);

		Messenger<string>.AddListener(MessengerMessageType.TaskAdded, OnTaskAdded);
		Messenger<string>.AddListener(MessengerMessageType.NewMapLocationUnlocked, OnLocationUnlocked);
		
		Messenger<float>.AddListener(MessengerMessageType.SkippingDialogue, OnDialogueSkipped);

		Messenger<bool>.AddListener(MessengerMessageType.HideVisualAlert, HideVisualAlert);
	}
	
	void OnDisable() {
		Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueBegins, OnActionQueueBegins);
		Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueEnds, OnActionQueueEnds);
		
		Messenger<bool>.RemoveListener(MessengerMessageType.PauseGame, OnPauseGame);
		Messenger<bool>.RemoveListener(MessengerMessageType.ResumeGame, OnResumeGame);
		
		Messenger<bool>.RemoveListener(MessengerMessageType.InventoryOpens, OnInventoryOpens);
		Messenger<bool>.RemoveListener(MessengerMessageType.InventoryCloses, OnInventoryCloses);
		
		Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupEnd, OnSceneLoadingFinished);
		
		Messenger<string>.RemoveListener(MessengerMessageType.PreparingToLoadLevel, OnLevelLoad);
		
		Messenger<Hotspot>.RemoveListener(MessengerMessageType.CurrentHotspotChanges, OnCurrentHotspotChanged);
		Messenger<Hotspot>.RemoveListener(MessengerMessageType.MouseEntersHotspot, OnMouseEntersHotspot);
		Messenger<Hotspot>.RemoveListener(MessengerMessageType.MouseExitsHotspot, OnMouseExitsHotspot);
		
		Messenger<string>.RemoveListener(MessengerMessageType.PreparingToLoadLevel, OnLevelBeginsLoading);
		
		Messenger<string>.RemoveListener(MessengerMessageType.TaskAdded, OnTaskAdded);
		Messenger<string>.RemoveListener(MessengerMessageType.NewMapLocationUnlocked, OnLocationUnlocked);

		Messenger<float>.RemoveListener(MessengerMessageType.SkippingDialogue, OnDialogueSkipped);

		Messenger<bool>.RemoveListener(MessengerMessageType.HideVisualAlert, HideVisualAlert);
	}

	protected void HideVisualAlert(bool b)
	{
		StopAnims();
	}

	protected void OnDialogueSkipped(float f)
	{
		StopAnims();
	}

	/// <summary>
	/// Hides the running alert and drops it so Update stops stepping it; does nothing when no alert
	/// is running.
	/// </summary>
	protected void StopAnims()
	{
		if(CurrentAlert != null)
		{
			CurrentAlert.Stop();
		}
		CurrentAlert = null;
	}

	/// <summary>
	/// Only one alert runs at a time, so any running one is stopped first. The icon grows from zero
	/// scale and then flies to the map button's rest position; the label starts flattened to zero
	/// height so it unfolds vertically.
	/// </summary>
	protected void OnLocationUnlocked(string L)
	{
		StopAnims();

		CurrentAlert = new VisualAlert();
		CurrentAlert.Icon = LocationIcon;
		CurrentAlert.Label = LocationLabel;
		CurrentAlert.IconStartPosition = LocationIconPosition;
		CurrentAlert.IconEndPosition = MapButtonPosition;
		CurrentAlert.IconStartScale = Vector3.zero;
		CurrentAlert.IconEndScale = LocationIconScale;
		CurrentAlert.LabelStartScale = LocationLabelScale;
		CurrentAlert.LabelStartScale.y = 0;
		CurrentAlert.LabelEndScale = LocationLabelScale;
		CurrentAlert.Begin();
	}

	protected VisualAlert CurrentAlert;

	/// <summary>
	/// Same sequence as a location alert, but the icon flies to the task list button's rest
	/// position.
	/// </summary>
	protected void OnTaskAdded(string T)
	{
		StopAnims();
		CurrentAlert = new VisualAlert();
		CurrentAlert.Icon = TaskIcon;
		CurrentAlert.Label = TaskLabel;
		CurrentAlert.IconStartPosition = TaskIconPosition;
		CurrentAlert.IconEndPosition = TaskListButtonPosition;
		CurrentAlert.IconStartScale = Vector3.zero;
		CurrentAlert.IconEndScale = TaskIconScale;
		CurrentAlert.LabelStartScale = TaskLabelScale;
		CurrentAlert.LabelStartScale.y = 0;
		CurrentAlert.LabelEndScale = TaskLabelScale;
		CurrentAlert.Begin();
	}
	
	/// <summary>
	/// A level starting to load is handled like an action queue starting: buttons leave and input
	/// is disabled.
	/// </summary>
	protected void OnLevelBeginsLoading(string L)
	{
		OnActionQueueBegins(true);
	}
	
	/// <summary>
	/// Sets both cursors either way, so exactly one of them is shown after the current hotspot
	/// changes.
	/// </summary>
	protected void OnCurrentHotspotChanged(Hotspot H) {
		if(H.IsExitHotspot()) {
			NGUITools.SetActive(MouseCursor.gameObject, false);
			NGUITools.SetActive(ExitMouseCursor.gameObject, true);
		} else {
			NGUITools.SetActive(MouseCursor.gameObject, true);
			NGUITools.SetActive(ExitMouseCursor.gameObject, false);	
		}
	}
	
	/// <summary>
	/// Only switches to the exit cursor; the normal cursor comes back in OnMouseExitsHotspot.
	/// </summary>
	protected void OnMouseEntersHotspot(Hotspot H) {
		if(H.IsExitHotspot()) {
			NGUITools.SetActive(MouseCursor.gameObject, false);
			NGUITools.SetActive(ExitMouseCursor.gameObject, true);
		}
	}
	
	protected void OnMouseExitsHotspot(Hotspot H) {
		NGUITools.SetActive(MouseCursor.gameObject, true);
		NGUITools.SetActive(ExitMouseCursor.gameObject, false);
	}
	
	/// <summary>
	/// Buttons that are in or moving are sent out, and bSceneLoading keeps them disabled until
	/// OnSceneLoadingFinished.
	/// </summary>
	protected void OnLevelLoad(string L) {
		if(bInTransit || bButtonsIn) {
			if(MapButton!=null) {
				PopButtonsOut();
			}
		}
		bSceneLoading = true;
		bEnabled = false;
	}
	
	public void Click() {
		if(ClickSound!=null) {
			AudioManager.GetInstance().PlayEffect(ClickSound, .5f);
		}	
	}
	
	protected void OnSceneLoadingFinished(bool b) {
		ClickSound = AudioManager.GetInstance().GetLevelEffect("Click");
		bSceneLoading = false;
		bEnabled = true;
	}
	
	protected void OnInventoryOpens(bool b) {
		OnActionQueueBegins(b);
	}
	
	protected void OnInventoryCloses(bool b) {
		OnActionQueueEnds(b);
	}
	
	protected void OnPauseGame(bool b) {
		StopAnims();
		OnActionQueueBegins(b);
	}
	
	protected void OnResumeGame(bool b) {
		OnActionQueueEnds(b);
	}
	
	/// <summary>
	/// Buttons that are shown or still sliding are sent out. The MapButton check matches
	/// SetupButtons, which leaves the button poses unset when there is no MapButton.
	/// </summary>
	protected void OnActionQueueBegins(bool b) {
		if(MapButton!=null) {
			if(bButtonsIn) {
				PopButtonsOut();
			} else if(bInTransit) {
				PopButtonsOut();
			}
		}
		bEnabled = false;
	}
	
	/// <summary>
	/// Input is not re-enabled mid-load; OnSceneLoadingFinished does that instead.
	/// </summary>
	protected void OnActionQueueEnds(bool b) {
		if(!bSceneLoading) {
			bEnabled = true;
		}
	}
	
	/// <summary>
	/// Does nothing when MapButton is unset. Otherwise it saves each alert sprite's scene pose,
	/// hides the sprites, and computes a rest and a hidden position for each button.
	/// </summary>
	protected void SetupButtons() {
		if(MapButton!=null) {
			TaskIconPosition = TaskIcon.transform.localPosition;
			TaskIconScale = TaskIcon.transform.localScale;
			// Icons start at zero scale and inactive, and labels with zero height, which matches
			// the alert's first-stage start values.
			TaskIcon.transform.localScale = Vector3.zero;
			NGUITools.SetActive(TaskIcon.gameObject, false);	
			
			TaskLabelScale = TaskLabel.transform.localScale;
			Vector3 v = TaskLabelScale;
			v.y = 0;
			TaskLabel.transform.localScale = v;
			NGUITools.SetActive(TaskLabel.gameObject, false);	
				
	
			LocationIconPosition = LocationIcon.transform.localPosition;
			LocationIconScale = LocationIcon.transform.localScale;
			LocationIcon.transform.localScale = Vector3.zero;
			NGUITools.SetActive(LocationIcon.gameObject, false);
			
			LocationLabelScale = LocationLabel.transform.localScale;
			v = LocationLabelScale;
			v.y = 0;
			LocationLabel.transform.localScale = v;
			NGUITools.SetActive(LocationLabel.gameObject, false);
						
			
			// Rest positions are the scene positions moved down by OriginalButtonVector; hidden
			// positions are those moved up by OffScreenButtonVector.
			MapButtonPosition = MapButton.transform.localPosition + OriginalButtonVector;
			InventoryButtonPosition = InventoryButton.transform.localPosition + OriginalButtonVector;
			TaskListButtonPosition = TaskListButton.transform.localPosition + OriginalButtonVector;
			SystemButtonPosition = SystemButton.transform.localPosition + OriginalButtonVector;
			
			MapButtonOutPosition = MapButtonPosition + OffScreenButtonVector;
			InventoryButtonOutPosition = InventoryButtonPosition + OffScreenButtonVector;
			TaskListButtonOutPosition = TaskListButtonPosition + OffScreenButtonVector;
			SystemButtonOutPosition = SystemButtonPosition + OffScreenButtonVector;
			
			// Buttons start hidden; PopButtonsIn brings them down.
			MapButton.transform.localPosition = MapButtonOutPosition;
			InventoryButton.transform.localPosition = InventoryButtonOutPosition;
			TaskListButton.transform.localPosition = TaskListButtonOutPosition;
			SystemButton.transform.localPosition = SystemButtonOutPosition;
			
			MapButton.SetClickedCallback(MapButtonClicked);
			InventoryButton.SetClickedCallback(InventoryButtonClicked);
			TaskListButton.SetClickedCallback(TaskListButtonClicked);
			SystemButton.SetClickedCallback(SystemButtonClicked);
		}
	}
	
	protected void SystemButtonClicked(MainMenuSettings.LastInputType L) {
		Click();
		MainMenuRoot.GetInstance().OpenFromButton();	
	}
	
	protected void MapButtonClicked(MainMenuSettings.LastInputType L) {
		Click();
		MapUIPanel.GetInstance().Open(false);
	}
	
	protected void InventoryButtonClicked(MainMenuSettings.LastInputType L) {
		Click();
		InventoryScreenPanel.GetInstance().Open();
	}
	
	protected void TaskListButtonClicked(MainMenuSettings.LastInputType L) {
		Click();
		TaskListPanel.GetInstance().Open(true);
	}
	
	/// <summary>
	/// When the inventory lockout flag is set, only the system button slides in. FinishIn hangs on
	/// the system button's animation, which always runs, and every slide lasts 0.25 s, so the other
	/// buttons arrive at about the same time.
	/// </summary>
	protected void PopButtonsIn() {
		bInTransit = true;
		if(!SaveGameManager.GetInstance().GetCurrentData().GetFlag(PublicConstants.EpisodeFlag.E1_LockOutInventoryScreen)) {
			AnimatePosition.Do(MapButton.gameObject, EZAnimation.ANIM_MODE.FromTo, MapButtonOutPosition, MapButtonPosition, 
				EZAnimation.backOut, .25f, 0f, null, null);
			AnimatePosition.Do(InventoryButton.gameObject, EZAnimation.ANIM_MODE.FromTo, InventoryButtonOutPosition, InventoryButtonPosition, 
				EZAnimation.backOut, .25f, 0f, null, null);
			AnimatePosition.Do(TaskListButton.gameObject, EZAnimation.ANIM_MODE.FromTo, TaskListButtonOutPosition, TaskListButtonPosition, 
				EZAnimation.backOut, .25f, 0f, null, null);
		}
		AnimatePosition.Do(SystemButton.gameObject, EZAnimation.ANIM_MODE.FromTo, SystemButtonOutPosition, SystemButtonPosition, 
			EZAnimation.backOut, .25f, 0f, null, FinishIn);
	}
	
	protected void FinishIn(EZAnimation A) {
		bButtonsIn = true;
		bInTransit = false;
		// Clicks come back only once the buttons are fully in place.
		SystemButton.ResumeClicks();
		MapButton.ResumeClicks();
		InventoryButton.ResumeClicks();
		TaskListButton.ResumeClicks();
	}
	
	protected void PopButtonsOut() {
		bInTransit = true;
		if(!SaveGameManager.GetInstance().GetCurrentData().GetFlag(PublicConstants.EpisodeFlag.E1_LockOutInventoryScreen)) {
			AnimatePosition.Do(MapButton.gameObject, EZAnimation.ANIM_MODE.FromTo, MapButtonPosition, MapButtonOutPosition, 
				EZAnimation.backIn, .25f, 0f, null, null);
			AnimatePosition.Do(InventoryButton.gameObject, EZAnimation.ANIM_MODE.FromTo, InventoryButtonPosition, InventoryButtonOutPosition, 
				EZAnimation.backIn, .25f, 0f, null, null);
			AnimatePosition.Do(TaskListButton.gameObject, EZAnimation.ANIM_MODE.FromTo, TaskListButtonPosition, TaskListButtonOutPosition, 
				EZAnimation.backIn, .25f, 0f, null, null);
		}
		AnimatePosition.Do(SystemButton.gameObject, EZAnimation.ANIM_MODE.FromTo, SystemButtonPosition, SystemButtonOutPosition, 
			EZAnimation.backIn, .25f, 0f, null, FinishOut);
		// Clicks are cut off at once, not when the slide ends, so a button cannot be pressed while
		// leaving.
		MapButton.IgnoreClicks();
		InventoryButton.IgnoreClicks();
		TaskListButton.IgnoreClicks();
		SystemButton.IgnoreClicks();
	}
	
	protected void FinishOut(EZAnimation A) {
		bButtonsIn = false;
		bInTransit = false;
	}
	
	/// <summary>
	/// Steps the running alert first, then moves both cursors and handles shortcuts and button
	/// popping.
	/// </summary>
	void Update() {
		
		if(CurrentAlert != null)
		{
			CurrentAlert.Update();
		}

		Vector3 mousePos = CrossPlatformInput.GetVirtualInputPosition(0);
		// Shifts to centre-based coordinates on a 1920x1080 layout: input (960, 540) maps to (0,
		// 0).
		mousePos.x -= 1920/2;
		mousePos.y -= 1080/2;
		MouseCursor.transform.localPosition = mousePos;
		ExitMouseCursor.transform.localPosition = mousePos;
		if(MapButton!=null) {
			// The shortcuts and button moves below run only while enabled and with no slide in
			// progress.
			if(bEnabled) {
				if(!bInTransit) {
					MapUIPanel mapPanel = MapUIPanel.GetInstance();
					if(Input.GetKeyDown(KeyCode.M)) {
						if(!mapPanel.IsOpen())
							mapPanel.Open(false);
					}
					InventoryScreenPanel inventoryScreenPanel = InventoryScreenPanel.GetInstance();
					if(Input.GetKeyDown(KeyCode.F5)) {
						if(!inventoryScreenPanel.IsOpen())
							inventoryScreenPanel.Open();
					}
					TaskListPanel taskListPanel = TaskListPanel.GetInstance();
					if(Input.GetKeyDown(KeyCode.F7)) {
						if(!taskListPanel.IsOpen())
							taskListPanel.Open(true);
					}
					LoadSavePanel loadSavePanel = LoadSavePanel.GetInstance();
					if(Input.GetKeyDown(KeyCode.F3)) {
						if(!loadSavePanel.IsOpen()) {
							// The PauseGame broadcast also reaches OnPauseGame here, which sends
							// the buttons out and clears bEnabled. F3 and F4 open the same panel
							// with a different first argument.
							Messenger<bool>.Broadcast(MessengerMessageType.PauseGame, true);
							loadSavePanel.Open(false, true);
						}
					}
					if(Input.GetKeyDown(KeyCode.F4)) {
						if(!loadSavePanel.IsOpen()) {
							loadSavePanel.Open(true, true);
							Messenger<bool>.Broadcast(MessengerMessageType.PauseGame, true);
						}
					}
					// Buttons come in when the input layer reports them opened, and go out once
					// the cursor drops to y 407 or lower. For example, raw y 950 gives 410 and
					// they stay; raw y 947 gives 407 and they leave.
					if(!bButtonsIn) {
						if(CrossPlatformInput.GameButtonsOpened()) {			
							PopButtonsIn();
						}
					} else {
						if(mousePos.y <= 407f) {
							PopButtonsOut();
						}
					}
				}
			} else {
				// While disabled, F8, F6 and M close the task list, inventory and map; the map
				// closes only when its exit button is active.
				TaskListPanel taskListPanel = TaskListPanel.GetInstance();
				if(Input.GetKeyDown(KeyCode.F8)) {
					if(taskListPanel.IsOpen())
						taskListPanel.Close(true);
				}
				InventoryScreenPanel inventoryScreenPanel = InventoryScreenPanel.GetInstance();
				if(Input.GetKeyDown(KeyCode.F6)) {
					if(inventoryScreenPanel.IsOpen())
						inventoryScreenPanel.Close();
				}
				MapUIPanel mapPanel = MapUIPanel.GetInstance();
				if(Input.GetKeyDown(KeyCode.M)) {
					if(mapPanel.IsOpen() && mapPanel.ExitButton.gameObject.activeSelf)
						mapPanel.Close();
				}
			}
		}
	}
}
