/*
 * Drives one root menu that works either as the pre-game title menu or, when InGame is set, as the
 * in-game pause menu, with a yes/no quit confirmation panel beside it. Awake builds the button
 * arrays and wires each button's click callback. Open must come after the arrays exist, because it
 * highlights through them. Messenger events toggle bEnabled and ModalScreenOpen, and Update only
 * reads input while bEnabled is true. In Update, the flags bFullyClosed, bQuitMenuOpen and bOpen
 * are checked in that order to pick one input branch per frame.
 */
using UnityEngine;

public class MainMenuRoot : MonoBehaviour 
{
	/// <summary>
	/// Starts false and only becomes true through SceneSetupEnd or ActionQueueEnds, so Update
	/// ignores all input until one of those events arrives.
	/// </summary>
	protected bool bEnabled;		
	/// <summary>
	/// Set in Awake, so the most recently awakened menu is the one GetInstance returns.
	/// </summary>
	protected static MainMenuRoot Instance;

	public bool InGame;
	public UIPanel Panel;
	public UIPanel QuitPanel;

	public UISprite Background;
	public UISprite QuitBackground;

	public UILabel VersionLabel;
	public TextAsset VersionText;

	public RootMenuButton NewGameButton;
	public RootMenuButton ResumeGameButton;
	public RootMenuButton LoadGameButton;	
	public RootMenuButton SaveGameButton;	
	public RootMenuButton HelpButton;
	public RootMenuButton SettingsButton;	
	public RootMenuButton QuitButton;

	public UILabel QuitLabel;
	public RootMenuButton QuitYesButton;
	public RootMenuButton QuitNoButton;

	public ControlBar ControlsBar;
	public ControlBar QuitControlsBar;

	/// <summary>
	/// Ordered button arrays for controller navigation; an index into one of them selects the
	/// highlighted button.
	/// </summary>
	protected RootMenuButton[] PreGameButtonList;
	protected RootMenuButton[] InGameButtonList;
	protected RootMenuButton[] QuitButtonList;

	/// <summary>
	/// An index of -1 means no button is highlighted; pressing the action button then does nothing.
	/// </summary>
	protected int PreGameButtonIndex = -1;
	protected int InGameButtonIndex = -1;
	protected int QuitButtonIndex = -1;

	/// <summary>
	/// Update picks its branch in the order bFullyClosed, bQuitMenuOpen, bOpen; if all three are
	/// false, as after Close(false), no menu input is read.
	/// </summary>
	protected bool bOpen;
	protected bool bQuitMenuOpen;
	protected bool bFullyClosed = true;

	/// <summary>
	/// Stays null until SceneSetupEnd loads it, so any Click before then is silent.
	/// </summary>
	protected AudioSource ClickSound;

	/// <summary>
	/// One flag shared by the task, map and inventory screens, so any of their close events clears
	/// it, even if another screen is still open.
	/// </summary>
	protected bool ModalScreenOpen;

	MainMenuSettings.LastInputType LastInput;

	public static MainMenuRoot GetInstance()
	{
		return Instance;
	}

	/// <summary>
	/// Plays the click at half volume through the AudioManager, and only once the level effect has
	/// been loaded.
	/// </summary>
	public void Click()
	{			
		if (ClickSound != null)
		{
			AudioManager.GetInstance().PlayEffect(ClickSound, 0.5f);
		}
	}

	/// <summary>
	/// The pre-game list always has five entries, while the in-game list drops the Help and New
	/// Game slots when those buttons are unassigned.
	/// </summary>
	void CreateButtonLists()
	{
		PreGameButtonList = new RootMenuButton[5];
		PreGameButtonList[0] = NewGameButton;
		PreGameButtonList[1] = LoadGameButton;
		PreGameButtonList[2] = HelpButton;
		PreGameButtonList[3] = SettingsButton;
		PreGameButtonList[4] = QuitButton;


		// The four cases give in-game lists of 7, 6, 6 or 5 entries; for example, with no
		// HelpButton but a NewGameButton there are six entries, and Settings sits at index 4.
		if (HelpButton != null)
		{
			if(NewGameButton != null)
			{			
				InGameButtonList = new RootMenuButton[7];
				InGameButtonList[0] = ResumeGameButton;
				InGameButtonList[1] = NewGameButton;
				InGameButtonList[2] = LoadGameButton;	
				InGameButtonList[3] = SaveGameButton;	
				InGameButtonList[4] = HelpButton;
				InGameButtonList[5] = SettingsButton;	
				InGameButtonList[6] = QuitButton;	 
			}
			else
			{
				InGameButtonList = new RootMenuButton[6];
				InGameButtonList[0] = ResumeGameButton;			
				InGameButtonList[1] = LoadGameButton;	
				InGameButtonList[2] = SaveGameButton;	
				InGameButtonList[3] = HelpButton;	
				InGameButtonList[4] = SettingsButton;	
				InGameButtonList[5] = QuitButton;	 
			}
		}
		else
		{
			if (NewGameButton != null)
			{		
				InGameButtonList = new RootMenuButton[6];
				InGameButtonList[0] = ResumeGameButton;
				InGameButtonList[1] = NewGameButton;
				InGameButtonList[2] = LoadGameButton;	
				InGameButtonList[3] = SaveGameButton;	
				InGameButtonList[4] = SettingsButton;	
				InGameButtonList[5] = QuitButton;	 
			}
			else
			{
				InGameButtonList = new RootMenuButton[5];
				InGameButtonList[0] = ResumeGameButton;			
				InGameButtonList[1] = LoadGameButton;	
				InGameButtonList[2] = SaveGameButton;	
				InGameButtonList[3] = SettingsButton;	
				InGameButtonList[4] = QuitButton;	 
			}
		}

		QuitButtonList = new RootMenuButton[2];
		QuitButtonList[0] = QuitYesButton;
		QuitButtonList[1] = QuitNoButton;
	}

	/// <summary>
	/// CreateButtonLists has to run before Open, since Open and ShowMenuPanel walk the arrays; a
	/// pause menu only hides its panel and waits for input in Update.
	/// </summary>
	void Awake()
	{		
		Instance = this;
		SetupVersionLabel();
		CreateButtonLists();
		SetButtonCallbacks();

		ControlsBar.WideAwake();
		QuitControlsBar.WideAwake();

		// The quit confirmation always starts hidden, whichever mode the menu is in.
		NGUITools.SetActive(QuitPanel.gameObject, false);

		if (InGame == false)
		{
			Open();
		}
		else
		{		
			NGUITools.SetActive(Panel.gameObject, false);				
		}
	}

	void SetupVersionLabel()
	{
		if(VersionLabel != null && VersionText != null)
			VersionLabel.text = VersionText.text;		
	}

	/// <summary>
	/// Every subscription here has a matching removal in OnDisable, and the pairs must stay in step
	/// so no handler is left registered on a disabled object.
	/// </summary>
	void OnEnable() 
	{		
		Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupEnd, SceneSetupEnd);
		Messenger<string>.AddListener(MessengerMessageType.LoadingLevel, OnLevelLoad);
		Messenger<bool>.AddListener(MessengerMessageType.ActionQueueBegins, ActionQueueBegins);
		Messenger<bool>.AddListener(MessengerMessageType.ActionQueueEnds, ActionQueueEnds);

		Messenger<string>.AddListener(MessengerMessageType.PreparingToLoadLevel, OnSceneBeginsLoading);		

		// The task, map and inventory screens all share the same two handlers, which feed the
		// single ModalScreenOpen flag.
		Messenger<bool>.AddListener(MessengerMessageType.TaskScreenOpens, ModalScreenOpens);
		Messenger<bool>.AddListener(MessengerMessageType.TaskScreenCloses, ModalScreenCloses);

		Messenger<bool>.AddListener(MessengerMessageType.MapScreenOpens, ModalScreenOpens);
		Messenger<bool>.AddListener(MessengerMessageType.MapScreenCloses, ModalScreenCloses);

		Messenger<bool>.AddListener(MessengerMessageType.InventoryScreenOpens, ModalScreenOpens);
		Messenger<bool>.AddListener(MessengerMessageType.InventoryScreenCloses, ModalScreenCloses);
	}

	void OnDisable() 
	{		
		Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueBegins, ActionQueueBegins);
		Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueEnds, ActionQueueEnds);
		Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupEnd, SceneSetupEnd);
		Messenger<string>.RemoveListener(MessengerMessageType.LoadingLevel, OnLevelLoad);
		Messenger<string>.RemoveListener(MessengerMessageType.PreparingToLoadLevel, OnSceneBeginsLoading);		

		Messenger<bool>.RemoveListener(MessengerMessageType.TaskScreenOpens, ModalScreenOpens);
		Messenger<bool>.RemoveListener(MessengerMessageType.TaskScreenCloses, ModalScreenCloses);

		Messenger<bool>.RemoveListener(MessengerMessageType.MapScreenOpens, ModalScreenOpens);
		Messenger<bool>.RemoveListener(MessengerMessageType.MapScreenCloses, ModalScreenCloses);

		Messenger<bool>.RemoveListener(MessengerMessageType.InventoryScreenOpens, ModalScreenOpens);
		Messenger<bool>.RemoveListener(MessengerMessageType.InventoryScreenCloses, ModalScreenCloses);
	}

	/// <summary>
	/// While an action queue runs, menu input is switched off; ActionQueueEnds turns it back on.
	/// </summary>
	void ActionQueueBegins(bool b)
	{
		bEnabled = false;
	}

	void ActionQueueEnds(bool b)
	{		
		bEnabled = true;
	}

	void ModalScreenOpens(bool b)
	{
		ModalScreenOpen = true;
	}

	void ModalScreenCloses(bool b)
	{
		ModalScreenOpen = false;
	}

	void OnSceneBeginsLoading(string L)
	{		
		bEnabled = false;
	}	

	void OnConversationBegin(bool b)
	{
		bEnabled = false;
	}

	void OnConversationEnd(bool b)
	{
		bEnabled = true;
	}

	void OnLevelLoad(string S)
	{		
		bEnabled = false;
	}

	/// <summary>
	/// Fetching the click effect here is what makes Click audible, and input is enabled from this
	/// point on.
	/// </summary>
	void SceneSetupEnd(bool b)
	{
		ClickSound = AudioManager.GetInstance().GetLevelEffect("Click");
		bEnabled = true;		
	}	

	/// <summary>
	/// Resume and Save are only wired in game mode; the other callbacks assume their buttons are
	/// assigned, apart from New Game and Help.
	/// </summary>
	void SetButtonCallbacks()
	{
		if(NewGameButton != null)
			NewGameButton.SetClickedCallback(NewGame);
		
		LoadGameButton.SetClickedCallback(LoadGame);
		
		if(HelpButton != null)
			HelpButton.SetClickedCallback(Tutorial);

		SettingsButton.SetClickedCallback(Settings);
		QuitButton.SetClickedCallback(Quit);

		QuitYesButton.SetClickedCallback(ReallyQuit);
		QuitNoButton.SetClickedCallback(DoNotQuit);

		// The pre-game menu has no resume or save action.
		if (InGame == true)
		{
			ResumeGameButton.SetClickedCallback(ResumeGame);
			SaveGameButton.SetClickedCallback(SaveGame);
		}
	}

	public void Open()
	{		
		Open(false);

	}

	/// <summary>
	/// Highlights only the entry whose position equals QuitButtonIndex and clears the others, so an
	/// index of -1 clears every highlight.
	/// </summary>
	void UpdateQuitMenu()
	{		
		for(int x=0; x < QuitButtonList.Length; ++x)
		{
			if (QuitButtonIndex == x)
				QuitButtonList[x].SetBackground(true);
			else
				QuitButtonList[x].SetBackground(false);
		}
	}

	void UpdateInGameMenu()
	{		
		for (int x=0; x < InGameButtonList.Length; ++x)
		{
			if(InGameButtonIndex == x)
				InGameButtonList[x].SetBackground(true);
			else
				InGameButtonList[x].SetBackground(false);			
		}
	}

	void UpdatePreGameMenu()
	{		
		for (int x=0; x < PreGameButtonList.Length; ++x)
		{
			if(PreGameButtonIndex == x)
				PreGameButtonList[x].SetBackground(true);
			else
				PreGameButtonList[x].SetBackground(false);			
		}
	}

	/// <summary>
	/// In game mode this also shows the background sprite, and it enables whichever button list
	/// matches the mode.
	/// </summary>
	void ShowMenuPanel()
	{
		NGUITools.SetActiveSelf(Panel.gameObject, true);		
		if(InGame == true)
		{
			NGUITools.SetActiveSelf(Background.gameObject, true);

			foreach(RootMenuButton B in InGameButtonList)
				B.Enable();
		}
		else
		{
			foreach(RootMenuButton B in PreGameButtonList )
				B.Enable();
		}
	}

	/// <summary>
	/// bNew is true only when the player opens the menu (Escape, Button7 or OpenFromButton).
	/// Reopening from the quit or load/save screens passes false, so no second pause message is
	/// sent.
	/// </summary>
	public void Open(bool bNew)
	{		
		Click();
		ShowMenuPanel();		
		ControlsBar.Show();
		
		bOpen = true;
		bFullyClosed = false;

		// In game mode, a controller opening starts with the first entry (Resume) highlighted,
		// while a mouse opening highlights nothing.
		if (InGame == true)
		{

			if(LastInput == MainMenuSettings.LastInputType.Controller)
			{
				InGameButtonIndex = 0;
				UpdateInGameMenu();
			}
			else
			{
				InGameButtonIndex = -1;
				UpdateInGameMenu();
			}
		}
		else
		{
			if (CrossPlatformInput.IsControllerAvailable()
			    || LastInput == MainMenuSettings.LastInputType.Controller)
			{
				PreGameButtonIndex = -1;
			    UpdatePreGameMenu();	
			}
			else
			{
				PreGameButtonIndex = 0;
				UpdatePreGameMenu();	
			}
		}
		
		// If a modal screen is already open, OpeningRootMenu is broadcast instead of PauseGame;
		// Close chooses between ResumeGame and ClosingRootMenu in the same way.
		if (InGame == true && bNew == true)
		{			
			if(ModalScreenOpen == false)
				Messenger<bool>.Broadcast(MessengerMessageType.PauseGame, true);
			else
				Messenger<bool>.Broadcast(MessengerMessageType.OpeningRootMenu, true);
		}
	}

	public void Close()
	{		
		Close(true);		
	}

	public void SetFullyClosed()
	{		
		bOpen = false;
		bFullyClosed = true;			
	}
	
	public bool IsModalScreenOpen()
	{		
		return ModalScreenOpen;
	}

	/// <summary>
	/// Close(false) hides the panel but leaves bFullyClosed false, so no resume message is sent and
	/// the Escape/Button7 open branch in Update stays inactive while another screen is showing.
	/// </summary>
	public void Close(bool bFully)
	{				
		bOpen = false;
		NGUITools.SetActive(Panel.gameObject, false);
		if(bFully == true)
			bFullyClosed = true;
		
		if(InGame == true && bFully == true)
		{			
			if(ModalScreenOpen == false)
				Messenger<bool>.Broadcast(MessengerMessageType.ResumeGame, true);
			else
				Messenger<bool>.Broadcast(MessengerMessageType.ClosingRootMenu, true);
		}

	}

	/// <summary>
	/// Bound to HelpButton. It clears the current save data, then fully closes the menu before the
	/// level loads.
	/// </summary>
	void Tutorial(MainMenuSettings.LastInputType L)
	{				
		Click();

		LastInput = L;
		SaveGameManager.GetInstance().ClearCurrentData();		
		Close();
		LoadingScreen.GetInstance().LoadLevel("Tutorial", false);		
	}

	void NewGame(MainMenuSettings.LastInputType L)
	{				
		Click();		
		LastInput = L;
		SaveGameManager.GetInstance().ClearCurrentData();
		Close();
		LoadingScreen.GetInstance().LoadLevel("Scene5", false);		
	}

	void ResumeGame(MainMenuSettings.LastInputType L)
	{				
		Click();
		LastInput = L;
		Close();
	}

	/// <summary>
	/// Marks the menu fully closed so that Escape in Update closes the load/save panel, and
	/// registers Open as the callback that brings the menu back when that panel closes.
	/// </summary>
	void SaveGame(MainMenuSettings.LastInputType L)
	{						
		Click();
		LastInput = L;
		NGUITools.SetActive(Panel.gameObject, false);		
		bOpen = false;
		bFullyClosed = true;

		LoadSavePanel.GetInstance().SetClosedCallback(Open);
		LoadSavePanel.GetInstance().Open(true, false);
		

	}

	/// <summary>
	/// Same hand-off as SaveGame; only the first argument passed to the load/save panel's Open
	/// differs.
	/// </summary>
	void LoadGame(MainMenuSettings.LastInputType L)
	{						
		Click();
		LastInput = L;
		NGUITools.SetActive(Panel.gameObject, false);		
		bOpen = false;
		bFullyClosed = true;
		
		LoadSavePanel.GetInstance().SetClosedCallback(Open);
		LoadSavePanel.GetInstance().Open(false, false);
	}

	/// <summary>
	/// Closes without a resume broadcast, so the game stays paused while settings are open, and
	/// passes on the input type that triggered it.
	/// </summary>
	void Settings(MainMenuSettings.LastInputType L)
	{						
		Click();
		LastInput = L;
		Close(false);
		MainMenuSettings.GetInstance().Open(LastInput);		
	}

	/// <summary>
	/// Setting bQuitMenuOpen moves Update into the quit branch on the next frame.
	/// </summary>
	void Quit(MainMenuSettings.LastInputType L)
	{				
		Click();
		LastInput = L;
		bOpen = false;
		bQuitMenuOpen = true;
		NGUITools.SetActive(Panel.gameObject, false);
		ControlsBar.Hide();
		OpenQuitPanel();
	}

	/// <summary>
	/// The quit label, panel and optional background are shown, and the yes/no buttons are enabled
	/// before any highlighting happens.
	/// </summary>
	void OpenQuitPanel()
	{
		NGUITools.SetActiveSelf(QuitLabel.gameObject, true);
		NGUITools.SetActiveSelf(QuitPanel.gameObject, true);
		if(QuitBackground != null)
			NGUITools.SetActiveSelf(QuitBackground.gameObject, true);

		for(int x=0; x < QuitButtonList.Length; ++x)
		{
			QuitButtonList[x].Enable();
		}		
		// A controller gets Yes (index 0) highlighted; a mouse gets no highlight.
		if (LastInput == MainMenuSettings.LastInputType.Controller)
		{
			QuitButtonIndex = 0;
		}
		else
		{
			QuitButtonIndex = -1;
		}

		QuitControlsBar.Show();

		UpdateQuitMenu();		
	}

	void Help(MainMenuSettings.LastInputType L)
	{				
		Click();
		LastInput = L;
		HelpPanel.GetInstance().Open();
		Close(true);
	}

	/// <summary>
	/// Calls Open() rather than Open(true), so no extra pause message is broadcast.
	/// </summary>
	void DoNotQuit(MainMenuSettings.LastInputType L)
	{				
		Click();
		LastInput = L;
		bOpen = true;
		bQuitMenuOpen = false;
		NGUITools.SetActive(QuitPanel.gameObject, false);	
		Open();
	}

	/// <summary>
	/// From the title menu this exits the application; in game it loads the Menu level instead.
	/// </summary>
	void ReallyQuit(MainMenuSettings.LastInputType L)
	{					
		Click();
		LastInput = L;

		if (InGame == false)
		{
			Application.Quit();
		}
		else
		{
			NGUITools.SetActive(QuitPanel.gameObject, false);	
			LoadingScreen.GetInstance().LoadLevel("Menu", false);
		}
	}

	/// <summary>
	/// The i &gt;= 0 guard makes an action press do nothing while no entry is highlighted.
	/// </summary>
	void ActivateInGameMenu(int i)
	{
		LastInput = MainMenuSettings.LastInputType.Controller;
		if(i >= 0)
			InGameButtonList[i].ControllerClick();
	}

	void ActivatePreGameMenu(int i)
	{
		LastInput = MainMenuSettings.LastInputType.Controller;
		if(i >= 0)
			PreGameButtonList[i].ControllerClick();
	}

	void ActivateQuitMenu(int i)
	{
		LastInput = MainMenuSettings.LastInputType.Controller;
		if(i >= 0)
			QuitButtonList[i].ControllerClick();
	}

	/// <summary>
	/// Entry point for an on-screen menu button; it records mouse input and opens with bNew true so
	/// the game pauses.
	/// </summary>
	public void OpenFromButton()
	{
		LastInput = MainMenuSettings.LastInputType.Mouse;
		Open(true);
	}

	/// <summary>
	/// Only one branch runs per frame: fully closed only handles opening, the quit branch moves
	/// between the two choices, and the open branch handles closing, activation and navigation.
	/// </summary>
	void Update()
	{		
		if (bEnabled == true)
		{		

			if (bFullyClosed == true)
			{
				if (InGame == true)
				{
					//Open the menu for the first time
					if (Input.GetKeyDown(KeyCode.Escape))
					{
						// Escape closes the load/save panel first if it is open, rather than
						// opening the menu on top of it.
						if (LoadSavePanel.GetInstance().IsOpen() == true)
						{
							LoadSavePanel.GetInstance().Close(LastInput);
						}
						else
						{
							LastInput = MainMenuSettings.LastInputType.Mouse;
							Open(true);
						}
					}		

					if (Input.GetButtonDown("Button7"))
					{
						LastInput = MainMenuSettings.LastInputType.Controller;
						Open(true);
					}
				}
			}
			else if (bQuitMenuOpen == true)
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					//No point in selecting anything with the mouse in the quit menu
				}

				if (Input.GetButtonDown("Button7"))
				{
				}

				// Activation here passes whatever QuitButtonIndex currently holds, so a
				// mouse-opened quit panel (index -1) needs a Down press before the action button
				// does anything.
				if(CrossPlatformInput.ActionButtonHit(true))
				{
					LastInput = MainMenuSettings.LastInputType.Controller;
					ActivateQuitMenu(QuitButtonIndex);																	
				}

				//Go back
				if(CrossPlatformInput.CancelButtonHit(true) && InGame)
				{
					// Cancel only backs out of the quit panel in game; on the title menu it is
					// ignored.
					LastInput = MainMenuSettings.LastInputType.Controller;
					DoNotQuit(LastInput);
				} 
				

				//Controller controls
				//Down
				if(CrossPlatformInput.DPadDownHit() || CrossPlatformInput.LeftStickDownHit() )
				{					
					// Stepping past the end clamps the index; for example, with two quit buttons
					// an index of 1 stays at 1. Starting from -1, Down lands on index 0.
					LastInput = MainMenuSettings.LastInputType.Controller;
					QuitButtonIndex++;
					if(QuitButtonIndex > QuitButtonList.Length-1)
						QuitButtonIndex = QuitButtonList.Length-1;
					
					UpdateQuitMenu();
				}
				//Up
				if(CrossPlatformInput.DPadUpHit() || CrossPlatformInput.LeftStickUpHit() )
				{
					LastInput = MainMenuSettings.LastInputType.Controller;
					QuitButtonIndex--;
					if(QuitButtonIndex < 0)
						QuitButtonIndex = 0;
									
					UpdateQuitMenu();
				}

			}
			else if (bOpen)
			{
				// In game mode, Escape and Button7 both resume through ResumeGame, which fully
				// closes the menu and broadcasts ResumeGame or ClosingRootMenu.
				if (InGame == true)
				{
					//Close the menu
					if (Input.GetKeyDown(KeyCode.Escape))
					{
						ResumeGame(MainMenuSettings.LastInputType.Mouse);
					}

					
					if (Input.GetButtonDown("Button7")) 
					{

						Debug.Log("Close");
						ResumeGame(MainMenuSettings.LastInputType.Controller);
					}					
				}

				// The menu mode picks which list the highlighted index is applied to.
				if(CrossPlatformInput.ActionButtonHit(true))
				{					
					if(InGame)
						ActivateInGameMenu(InGameButtonIndex);
					else
						ActivatePreGameMenu(PreGameButtonIndex);					
				}
			
				//Go back
				if(CrossPlatformInput.CancelButtonHit(true ) && InGame)
				{					
					ResumeGame(MainMenuSettings.LastInputType.Controller);
				} 

				
				//Controller controls
				//Down
				if(CrossPlatformInput.DPadDownHit() || CrossPlatformInput.LeftStickDownHit() )
				{
					// The index is clamped to the last entry; with a 7-entry list, index 6 plus
					// one gives 7, which is reset to 6.
					if (InGame == true)
					{				
						InGameButtonIndex++;
						if(InGameButtonIndex > InGameButtonList.Length-1)
							InGameButtonIndex = InGameButtonList.Length-1;

						UpdateInGameMenu();
					}
					else
					{
						PreGameButtonIndex++;
						if(PreGameButtonIndex > PreGameButtonList.Length-1)
							PreGameButtonIndex = PreGameButtonList.Length-1;
						
						UpdatePreGameMenu();
					}
				}
				//Up
				if(CrossPlatformInput.DPadUpHit() || CrossPlatformInput.LeftStickUpHit() )
				{
					if (InGame == true)
					{

						// From -1 (no highlight), Up gives -2, which is clamped to 0, so the first
						// entry becomes highlighted.
						InGameButtonIndex--;
						if(InGameButtonIndex < 0)
							InGameButtonIndex = 0;
						
						UpdateInGameMenu();
					}
					else
					{
						PreGameButtonIndex--;
						if(PreGameButtonIndex < 0)
							PreGameButtonIndex = 0;
						
						UpdatePreGameMenu();
					}
				}
			}
		}
	}
}
