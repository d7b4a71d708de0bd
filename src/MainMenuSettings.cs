/*
 * Drives a three-tab settings menu (Game, Graphics, Sound) built from NGUI panels, read and
 * written through ProfileManager and AudioManager. Open always starts on the Game tab. The
 * SettingsType buttons switch tabs through UpdateTab, which hides the old panel, saves it, and
 * opens the new one; opening a panel reloads its fields from the profile. Each option's left/right
 * callback changes a private field, then an Update*Label or Update*Slider method redraws it, and
 * most of those also write the value into the profile. Controller input polled in Update moves a
 * per-tab row index over the MenuWidget arrays built in SetButtonCallbacks. Screen and quality
 * settings change only in ApplyGraphicsSettings, which Apply calls.
 */
using UnityEngine;
using System.Collections.Generic;

// MainMenuSettings is for the Settings menu

public class MainMenuSettings : MonoBehaviour {

	/// <summary>
	/// Set by Awake and returned by GetInstance; if several instances wake, the last one to run
	/// Awake is the one returned.
	/// </summary>
	protected static MainMenuSettings Instance;
	
	/// <summary>
	/// When true, OpenSettingsPanel also shows Background, and the controller cancel check in
	/// Update closes the whole menu through CloseFully.
	/// </summary>
	public bool InGame = false;
	
	// A convenient bool to easily determine if the menu is open or not
	protected bool bOpen = false;
	
	public UISprite Background;
	
	public UIPanel SettingsPanel;
	public UIPanel GamePanel;
	public UIPanel GraphicsPanel;
	public UIPanel SoundPanel;
	
	// Back and cancel button
	public DeluxeImageButton BackButton;
	public DeluxeImageButton CancelButton;
	public DeluxeImageButton ApplyButton;

	// Options for the type of settings we want to change
	public OptionsButton SettingsTypeOptionsButton;
	public UILabel SettingsTypeLabel;
		
	// Game settings
	public OptionsButton ResolutionOptionsButton;
	public UILabel ResolutionLabel;	
	public DeluxeImageButton ResolutionLeftLabel;
	public DeluxeImageButton ResolutionRightLabel;	
	
	public OptionsButton WindowedOptionsButton;
	public UILabel WindowedLabel;	
	public DeluxeImageButton WindowedLeftLabel;
	public DeluxeImageButton WindowedRightLabel;
	
	// Graphics settings
	public OptionsButton VSyncOptionsButton;
	public UILabel VSyncLabel;	
	public DeluxeImageButton VSyncLeftLabel;
	public DeluxeImageButton VSyncRightLabel;
	
	public OptionsButton QualityOptionsButton;
	public UILabel QualityLabel;	
	public DeluxeImageButton QualityLeftLabel;
	public DeluxeImageButton QualityRightLabel;
	
	// Sound settings
	public OptionsSlider VoiceOptionsButton;
	public UILabel VoiceLabel;	
	public DeluxeImageButton VoiceLeftLabel;
	public DeluxeImageButton VoiceRightLabel;	
	/// <summary>
	/// Sized to three in the initializer; nothing shown here reads or fills these arrays.
	/// </summary>
	public UILabel[] VoiceIcons = new UILabel[3];
	
	public OptionsSlider MusicOptionsButton;
	public UILabel MusicLabel;	
	public DeluxeImageButton MusicLeftLabel;
	public DeluxeImageButton MusicRightLabel;
	public UILabel[] MusicIcons = new UILabel[3];
		
	public OptionsSlider EffectsOptionsButton;
	public UILabel EffectsLabel;	
	public DeluxeImageButton EffectsLeftLabel;
	public DeluxeImageButton EffectsRightLabel;
	public UILabel[] EffectsIcons = new UILabel[3];
	
	public OptionsButton ControlsOptionsButton;
	public UILabel ControlsLabel;	
	
	public OptionsButton HelpOptionsButton;
	public UILabel HelpLabel;	
	
	public OptionsButton SubtitlesOptionsButton;
	public UILabel SubtitlesLabel;	
	public DeluxeImageButton SubtitlesLeftLabel;
	public DeluxeImageButton SubtitlesRightLabel;	
	
	public ControlBar ControlsBar;
	
	/// <summary>
	/// Decides two things: whether opening a panel preselects row 0 (Controller) or leaves no row
	/// highlighted (Mouse), and whether ActivateMenu calls ControllerClick or Click.
	/// </summary>
	private LastInputType LastInput = LastInputType.Mouse;
	
	/// <summary>
	/// These defaults only last until SetUIToGraphics or SetUIToSound overwrites them with profile
	/// values when a panel opens.
	/// </summary>
	private bool bVSync = true;
	/// <summary>
	/// Kept in 0..5 by QualityLeft/QualityRight wrapping and passed as an index to
	/// QualitySettings.SetQualityLevel.
	/// </summary>
	private int iQuality = 5;
	/// <summary>
	/// Volumes are kept in 0..1; the arrow handlers step them by 0.1 and clamp at the ends.
	/// </summary>
	private float fVoice = 0.8f;
	private float fMusic = 0.8f;
	private float fEffects = 0.8f;
	
	/// <summary>
	/// Gates GatherAvailableResolutions; Awake sets it to true just before the call, so Res is
	/// always filled there.
	/// </summary>
	private bool bSelectResolutions = true;
	/// <summary>
	/// Wraps around in SettingsTypeLeft/Right, so it never leaves 0..2.
	/// </summary>
	private int iTab = 0; // 0 = Game, 1 = Graphics, 2 = Sound
	
	// Resolution handling
	protected Resolution[] Res = null;
	/// <summary>
	/// Index into Res, matched against the profile's resolution in SetUIToGraphics and wrapped by
	/// ResolutionLeft/Right.
	/// </summary>
	private int SelectedRes = 0;
	
	// Window handling
	private bool bWindowed = false;
	
	// Controls handling
	private int iControls = 0;
	
	// Control help handling
	private int iHelp = 0;
	
	// Subtitle handling
	private bool bSubtitles = true;
	
	public GameObject[] GameMenuObjects;
	public GameObject[] GraphicsMenuObjects;
	public GameObject[] SoundMenuObjects;
	
	/// <summary>
	/// A value of -1 means no row is highlighted, which is what mouse users get; the first MoveDown
	/// from -1 selects row 0.
	/// </summary>
	protected int GraphicsMenuIndex = -1;
	protected MenuWidget[] GraphicsMenu = null;
	
	protected int GameMenuIndex = -1;
	protected MenuWidget[] GameMenu = null;
	
	protected int SoundMenuIndex = -1;
	protected MenuWidget[] SoundMenu = null;
	
	/// <summary>
	/// Null until the InitialSceneSetupEnd message arrives, so Click plays nothing before then.
	/// </summary>
	protected AudioSource ClickSound;

	public enum LastInputType
	{
		Mouse,
		Controller,
	}
	
	public static MainMenuSettings GetInstance()
	{
		return Instance;
	}
	
	/// <summary>
	/// Res must be gathered before anything indexes it, and the callbacks and row arrays must exist
	/// before any panel opens. All panels start hidden until Open is called.
	/// </summary>
	void Awake()
	{		
		Instance = this;
		
		bSelectResolutions = true;
		GatherAvailableResolutions();
		
		SetButtonCallbacks();

		ControlsBar.WideAwake();
		
		// Hide the panels
		NGUITools.SetActive(SettingsPanel.gameObject, false);
		NGUITools.SetActive(GraphicsPanel.gameObject, false);
		NGUITools.SetActive(SoundPanel.gameObject, false);
		NGUITools.SetActive(GamePanel.gameObject, false);
		
		ControlsBar.Show();
	}
	
	/// <summary>
	/// Listener registration is paired with the removals in OnDisable, so messages are only handled
	/// while this component is enabled.
	/// </summary>
	void OnEnable()
	{
		Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupEnd, new Callback<bool>(SceneSetupEnd));
		Messenger<Vector2>.AddListener(MessengerMessageType.ResolutionChanged, new Callback<Vector2>(OnResolutionChanged));
	}
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupEnd, new Callback<bool>(SceneSetupEnd));
		Messenger<Vector2>.RemoveListener(MessengerMessageType.ResolutionChanged, new Callback<Vector2>(OnResolutionChanged));
	}
	
	/// <summary>
	/// Only reacts while the menu is open on the Graphics tab. It re-reads the windowed flag from
	/// the profile and passes false so the label refresh does not write it back.
	/// </summary>
	void OnResolutionChanged(Vector2 V)
	{
		if(bOpen)
		{
			if(iTab == 1) // Graphics tab
			{
				bWindowed = ProfileManager.GetInstance().GetWindowed();
				UpdateWindowedLabel(false);
			}
		}
	}
	
	/// <summary>
	/// Fetches the shared click effect once the scene setup has finished.
	/// </summary>
	void SceneSetupEnd(bool b)
	{
		ClickSound = AudioManager.GetInstance().GetLevelEffect("Click");
	}
	
	/// <summary>
	/// Plays the click at half volume; skipped when ClickSound has not been fetched yet.
	/// </summary>
	public void Click()
	{
		if(ClickSound != null)
			AudioManager.GetInstance().PlayEffect(ClickSound, 0.5f);
	}
	
	/// <summary>
	/// Wires every button to its handler, then builds the per-tab row lists that controller
	/// navigation walks. SettingsTypeOptionsButton is row 0 in all three lists, so the top row
	/// always switches tabs. The last row is CancelButton on Graphics and BackButton on the other
	/// two tabs, matching which of the two UpdateTab enables.
	/// </summary>
	void SetButtonCallbacks()
	{
		BackButton.SetClickedCallback(Back);
		CancelButton.SetClickedCallback(Back);
		ApplyButton.SetClickedCallback(Apply);
		
		ResolutionOptionsButton.SetClickedCallbacks(ResolutionLeft, ResolutionRight);		
		WindowedOptionsButton.SetClickedCallbacks(WindowedLeft, WindowedRight);
		VSyncOptionsButton.SetClickedCallbacks(VSyncLeft, VSyncRight);
		QualityOptionsButton.SetClickedCallbacks(QualityLeft, QualityRight);
		
		SettingsTypeOptionsButton.SetClickedCallbacks(SettingsTypeLeft, SettingsTypeRight);
		
		VoiceOptionsButton.SetClickedCallbacks(VoiceLeft, VoiceRight, VoiceSliderChanged);
		MusicOptionsButton.SetClickedCallbacks(MusicLeft, MusicRight, MusicSliderChanged);
		EffectsOptionsButton.SetClickedCallbacks(EffectsLeft, EffectsRight, EffectsSliderChanged);
		
		SubtitlesOptionsButton.SetClickedCallbacks(SubtitlesLeft, SubtitlesRight);
		ControlsOptionsButton.SetClickedCallbacks(ControlsLeft, ControlsRight);
		HelpOptionsButton.SetClickedCallbacks(HelpLeft, HelpRight);
		
		// Six rows for Graphics against five for Game and Sound, so index bounds differ per tab.
		GraphicsMenu = new MenuWidget[6];
		GraphicsMenu[0] = SettingsTypeOptionsButton;
		GraphicsMenu[1] = ResolutionOptionsButton;
		GraphicsMenu[2] = WindowedOptionsButton;
		GraphicsMenu[3] = VSyncOptionsButton;
		GraphicsMenu[4] = QualityOptionsButton;
		GraphicsMenu[5] = CancelButton;
		
		GameMenu = new MenuWidget[5];
		GameMenu[0] = SettingsTypeOptionsButton;
		GameMenu[1] = SubtitlesOptionsButton;
		GameMenu[2] = ControlsOptionsButton;
		GameMenu[3] = HelpOptionsButton;
		GameMenu[4] = BackButton;
		
		SoundMenu = new MenuWidget[5];
		SoundMenu[0] = SettingsTypeOptionsButton;
		SoundMenu[1] = VoiceOptionsButton;
		SoundMenu[2] = MusicOptionsButton;
		SoundMenu[3] = EffectsOptionsButton;
		SoundMenu[4] = BackButton;
	}
	
	/// <summary>
	/// Highlights only the row equal to GameMenuIndex and clears every other row; with an index of
	/// -1, all rows are cleared.
	/// </summary>
	void UpdateGameTab()
	{
		for(int i=0; i<GameMenu.Length; i++)
		{
			if(GameMenuIndex == i)
			{
				GameMenu[i].SetBackground(true);
			}
			else
			{
				GameMenu[i].SetBackground(false);
			}
		}
	}
	
	/// <summary>
	/// Same highlighting rule as UpdateGameTab, applied to GraphicsMenu.
	/// </summary>
	void UpdateGraphicsTab()
	{
		for(int i=0; i<GraphicsMenu.Length; i++)
		{
			if(GraphicsMenuIndex == i)
			{
				GraphicsMenu[i].SetBackground(true);
			}
			else
			{
				GraphicsMenu[i].SetBackground(false);
			}
		}
	}
	
	/// <summary>
	/// Same highlighting rule as UpdateGameTab, applied to SoundMenu.
	/// </summary>
	void UpdateSoundTab()
	{
		for(int i=0; i<SoundMenu.Length; i++)
		{
			if(SoundMenuIndex == i)
			{
				SoundMenu[i].SetBackground(true);
			}
			else
			{
				SoundMenu[i].SetBackground(false);
			}
		}
	}
	
	/// <summary>
	/// Applies resolution, quality and vsync, then writes bWindowed to the profile. The input type
	/// argument is not read.
	/// </summary>
	void Apply(LastInputType L)
	{
		Click();
		
		ApplyGraphicsSettings();
		
		ProfileManager.GetInstance().SetWindowed(bWindowed);		
	}
	
	/// <summary>
	/// If the requested size equals the last entry of Res, fullscreen is forced whatever bF says.
	/// For example, with 1920x1080 as the last entry, a windowed request for 1920x1080 still calls
	/// SetResolution(1920, 1080, true).
	/// </summary>
	void SetScreenResolution(int iX, int iY, bool bF)
	{
		Resolution Res = this.Res[this.Res.Length-1];
		if((iX == Res.width) && (iY == Res.height))
			Screen.SetResolution(iX, iY, true);
		else
			Screen.SetResolution(iX, iY, bF);
	}
	
	/// <summary>
	/// In the editor, the resolution step and its profile write and broadcast are skipped, and only
	/// quality and vsync are applied. A vSyncCount of 1 waits for every vertical blank, and 0
	/// disables the wait.
	/// </summary>
	public void ApplyGraphicsSettings()
	{
		if(!Application.isEditor)
		{			
			int iX = this.Res[this.SelectedRes].width;
			int iY = this.Res[this.SelectedRes].height;
			SetScreenResolution(iX, iY, !bWindowed);
			
			ProfileManager.GetInstance().SetResolution(iX, iY);
			
			Messenger<Vector2>.Broadcast(MessengerMessageType.ResolutionChanged, new Vector2(Res[SelectedRes].width, Res[SelectedRes].height));
		}
		
		QualitySettings.SetQualityLevel(iQuality);
		
		if(bVSync)
			QualitySettings.vSyncCount = 1;
		else
			QualitySettings.vSyncCount = 0;
	}
	
	/// <summary>
	/// Pushes the level to AudioManager and saves the profile. The profile's volume fields
	/// themselves are written in SaveSettings.
	/// </summary>
	void UpdateEffectsVolume(float fMV)
	{
		AudioManager.GetInstance().SetEffectsVolume(fMV);
		
		ProfileManager.GetInstance().Save();
	}
	
	void UpdateVoiceVolume(float fMV)
	{
		AudioManager.GetInstance().SetVoiceVolume(fMV);
		
		ProfileManager.GetInstance().Save();
	}
	
	void UpdateMusicVolume(float fMV)
	{
		AudioManager.GetInstance().SetMusicVolume(fMV);
		
		ProfileManager.GetInstance().Save();
	}
	
	/// <summary>
	/// Only the Sound tab (2) copies slider values into the profile here, because the other tabs'
	/// label updaters already write their values as they change. The profile is saved for every
	/// tab.
	/// </summary>
	void SaveSettings(int CurrentTab)
	{		
		if(CurrentTab == 2)
		{
			ProfileManager.GetInstance().SetEffectsVolume(EffectsOptionsButton.GetSliderValue());
			float fVol = MusicOptionsButton.GetSliderValue();
			AudioManager.GetInstance().SetMusicVolume(fVol);
			ProfileManager.GetInstance().SetMusicVolume(fVol);
			ProfileManager.GetInstance().SetVoiceVolume(VoiceOptionsButton.GetSliderValue());
		}
		
		ProfileManager.GetInstance().Save();
	}
	
	/// <summary>
	/// Clears hover on whichever exit button the current tab shows, saves that tab, hides the menu
	/// and reopens the main menu root. It does not touch Screen or QualitySettings; only Apply does
	/// that.
	/// </summary>
	void Back(LastInputType L)
	{
		Click();
		
		if(iTab == 1)
			CancelButton.OnHover(false);
		else
			BackButton.OnHover(false);
		
		SaveSettings(iTab);
		
		Close();
		
		MainMenuRoot.GetInstance().Open();
	}
	
	/// <summary>
	/// Slider change callback; stores the value and sends it straight to AudioManager.
	/// </summary>
	void VoiceSliderChanged(float f)
	{
		fVoice = f;
		UpdateVoiceVolume(fVoice);
	}
	
	/// <summary>
	/// Steps down by 0.1 and clamps at zero, e.g. 0.05 becomes -0.05 and then 0.0. It only moves
	/// the slider and does not call UpdateVoiceVolume itself.
	/// </summary>
	void VoiceLeft(LastInputType L)
	{
		Click();
		
		fVoice -= 0.1f;
		if(fVoice < 0.0f)
			fVoice = 0.0f;
		
		UpdateVoiceSlider();
	}
	
	/// <summary>
	/// Steps up by 0.1 and clamps at 1, e.g. 0.95 becomes 1.05 and then 1.0.
	/// </summary>
	void VoiceRight(LastInputType L)
	{
		Click();
		
		fVoice += 0.1f;
		if(fVoice > 1.0f)
			fVoice = 1.0f;
		
		UpdateVoiceSlider();
	}
	
	/// <summary>
	/// Slider change callback for music, same flow as VoiceSliderChanged.
	/// </summary>
	void MusicSliderChanged(float f)
	{
		fMusic = f;
		UpdateMusicVolume(fMusic);
	}
	
	/// <summary>
	/// Same 0.1 step and zero clamp as VoiceLeft, for music.
	/// </summary>
	void MusicLeft(LastInputType L)
	{
		Click();
		
		fMusic -= 0.1f;
		if(fMusic < 0.0f)
			fMusic = 0.0f;
		
		UpdateMusicSlider();
	}
	
	/// <summary>
	/// Same 0.1 step and upper clamp of 1 as VoiceRight, for music.
	/// </summary>
	void MusicRight(LastInputType L)
	{
		Click();
		
		fMusic += 0.1f;
		if(fMusic > 1.0f)
			fMusic = 1.0f;
		
		UpdateMusicSlider();
	}
	
	/// <summary>
	/// Slider change callback for effects, same flow as VoiceSliderChanged.
	/// </summary>
	void EffectsSliderChanged(float f)
	{
		fEffects = f;
		UpdateEffectsVolume(fEffects);
	}
	
	/// <summary>
	/// Same 0.1 step and zero clamp as VoiceLeft, for effects.
	/// </summary>
	void EffectsLeft(LastInputType L)
	{
		Click();
		
		fEffects -= 0.1f;
		if(fEffects < 0.0f)
			fEffects = 0.0f;
		
		UpdateEffectsSlider();
	}
	
	/// <summary>
	/// Same 0.1 step and upper clamp of 1 as VoiceRight, for effects.
	/// </summary>
	void EffectsRight(LastInputType L)
	{
		Click();
		
		fEffects += 0.1f;
		if(fEffects > 1.0f)
			fEffects = 1.0f;
		
		UpdateEffectsSlider();
	}
	
	/// <summary>
	/// Only plays the click; iControls keeps the value loaded by SetUIToGame.
	/// </summary>
	void ControlsLeft(LastInputType L)
	{
		Click();
	}
	
	void ControlsRight(LastInputType L)
	{
		Click();
	}
	
	/// <summary>
	/// Cycles backwards through the four help modes with wrap-around, e.g. 0 becomes -1 and then 3.
	/// </summary>
	void HelpLeft(LastInputType L)
	{
		Click();
		
		iHelp--;
		if(iHelp < 0)
			iHelp = 3;
		
		UpdateHelpLabel();
	}
	
	/// <summary>
	/// Cycles forwards, e.g. 3 becomes 4 and then 0.
	/// </summary>
	void HelpRight(LastInputType L)
	{
		Click();
		
		iHelp++;
		if(iHelp > 3)
			iHelp = 0;
		
		UpdateHelpLabel();
	}
	
	/// <summary>
	/// Cycles tabs backwards with wrap, e.g. Game (0) becomes Sound (2). UpdateTab runs only when
	/// the index actually changed.
	/// </summary>
	void SettingsTypeLeft(LastInputType L)
	{
		Click();
		
		int Old = iTab;
		
		iTab--;
		if(iTab < 0)
			iTab = 2;
		
		UpdateSettingsTypeLabel();
		
		if(Old != iTab)
			UpdateTab(Old, iTab);
	}
	
	/// <summary>
	/// Cycles tabs forwards, e.g. Sound (2) becomes Game (0).
	/// </summary>
	void SettingsTypeRight(LastInputType L)
	{
		Click();
		
		int Old = iTab;
		
		iTab++;
		if(iTab > 2)
			iTab = 0;
		
		UpdateSettingsTypeLabel();
		
		if(Old != iTab)
			UpdateTab(Old, iTab);
	}
	
	/// <summary>
	/// Maps the profile's enums to the local indices; an enum value not listed leaves the previous
	/// index in place. The label updaters that follow also write those values back into the
	/// profile.
	/// </summary>
	void SetUIToGame()
	{
		ProfileManager PM = ProfileManager.GetInstance();
		ProfileManager.ControlType T = PM.GetControls();
		switch(T)
		{
		case ProfileManager.ControlType.PointAndClick:
			iControls = 0;
			break;
		case ProfileManager.ControlType.Controller:
			iControls = 1;
			break;
		case ProfileManager.ControlType.PointAndClickAndGestures:
			iControls = 2;
			break;
		}
		
		bSubtitles = PM.GetShowSubtitles();
		
		ProfileManager.HelpType H = PM.GetHelp();
		switch(H)
		{
		case ProfileManager.HelpType.Reminder:
			iHelp = 0;
			break;
		case ProfileManager.HelpType.Advisor:
			iHelp = 1;
			break;
		case ProfileManager.HelpType.Both:
			iHelp = 2;
			break;
		case ProfileManager.HelpType.None:
			iHelp = 3;
			break;
		}
		
		UpdateHelpLabel();
		UpdateControlsLabel();
		UpdateSubtitlesLabel();
	}
	
	/// <summary>
	/// Linear search for the profile's resolution; the last match wins, and with no match
	/// SelectedRes stays 0. UpdateResolutionLabel() stores the choice, so an unmatched profile
	/// resolution is replaced by Res[0] outside the editor.
	/// </summary>
	void SetUIToGraphics()
	{
		ProfileManager PM = ProfileManager.GetInstance();
		
		int iX, iY;
		PM.GetResolution(out iX, out iY);
		SelectedRes = 0;
		for(int i=0; i<Res.Length; i++)
		{
			if((Res[i].width == iX) && (Res[i].height == iY))
			{
				SelectedRes = i;
			}
		}
		
		bWindowed = PM.GetWindowed();
		bVSync = PM.GetVSync();
		iQuality = PM.GetQuality();
		
		UpdateResolutionLabel();
		UpdateWindowedLabel();
		UpdateVSyncLabel();
		UpdateQualityLabel();
	}	
	
	/// <summary>
	/// Loads the three volumes from the profile and moves the sliders to them.
	/// </summary>
	void SetUIToSound()
	{
		ProfileManager PM = ProfileManager.GetInstance();
		
		fEffects = PM.GetEffectsVolume();
		fVoice = PM.GetVoiceVolume();
		fMusic = PM.GetMusicVolume();
		
		UpdateEffectsSlider();
		UpdateVoiceSlider();
		UpdateMusicSlider();
	}
	
	/// <summary>
	/// The menu always opens on the Game tab, so Back is enabled and Cancel disabled.
	/// </summary>
	void OpenSettingsPanel()
	{
		NGUITools.SetActiveSelf(SettingsPanel.gameObject, true);
		
		BackButton.Enable();
		CancelButton.Disable();
		
		if(InGame)
		{
			NGUITools.SetActiveSelf(Background.gameObject, true);		
		}
	}	
	
	/// <summary>
	/// Re-enables the Game rows, picks the starting highlight from LastInput, then loads values
	/// from the profile.
	/// </summary>
	void OpenGamePanel()
	{
		NGUITools.SetActiveSelf(GamePanel.gameObject, true);
		
		// Reactivate all of the settings
		foreach(GameObject GO in GameMenuObjects)
			NGUITools.SetActiveSelf(GO, true);
		
		SettingsTypeOptionsButton.Enable();
		SubtitlesOptionsButton.Enable();
		ControlsOptionsButton.Enable();
		HelpOptionsButton.Enable();
		
		if(LastInput == LastInputType.Controller)
		{
			GameMenuIndex = 0;
			UpdateGameTab();
		}
		else
		{
			GameMenuIndex = -1;
		}
		
		SetUIToGame();
	}
	
	/// <summary>
	/// Same steps as OpenGamePanel for the Graphics rows.
	/// </summary>
	void OpenGraphicsPanel()
	{
		NGUITools.SetActiveSelf(GraphicsPanel.gameObject, true);
		
		// Reactivate all of the settings
		foreach(GameObject GO in GraphicsMenuObjects)
			NGUITools.SetActiveSelf(GO, true);
		
		SettingsTypeOptionsButton.Enable();
		ResolutionOptionsButton.Enable();
		WindowedOptionsButton.Enable();
		VSyncOptionsButton.Enable();
		QualityOptionsButton.Enable();
		
		if(LastInput == LastInputType.Controller)
		{
			GraphicsMenuIndex = 0;
			UpdateGraphicsTab();
		}
		else
		{
			GraphicsMenuIndex = -1;
		}
		
		SetUIToGraphics();
	}
	
	/// <summary>
	/// Presses the highlighted row of the current tab; nothing happens while the index is -1.
	/// </summary>
	void ActivateMenu()
	{
		switch(iTab)
		{
			case 0: // Game
				if(GameMenuIndex < 0)
					break;
				if(LastInput == LastInputType.Controller)
					GameMenu[GameMenuIndex].ControllerClick();
				else
					GameMenu[GameMenuIndex].Click();
				break;
			case 1: // Graphics
				if(GraphicsMenuIndex < 0)
					break;
				if(LastInput == LastInputType.Controller)
					GraphicsMenu[GraphicsMenuIndex].ControllerClick();
				else
					GraphicsMenu[GraphicsMenuIndex].Click();
				break;
			case 2: // Sound
				if(SoundMenuIndex < 0)
					break;
				if(LastInput == LastInputType.Controller)
					SoundMenu[SoundMenuIndex].ControllerClick();
				else
					SoundMenu[SoundMenuIndex].Click();
				break;
		}
	}
	
	/// <summary>
	/// Polls input every frame while the menu is open. Several branches can fire in the same frame.
	/// The controller cancel passes Mouse to Back, but Back does not read its argument.
	/// </summary>
	void Update()
	{
		if(bOpen)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				LastInput = LastInputType.Mouse;
				Back(LastInputType.Mouse);
			}
			if(CrossPlatformInput.CancelButtonHit())
			{
				LastInput = LastInputType.Controller;
				Back(LastInputType.Mouse);
			}
			
			if(CrossPlatformInput.ActionButtonHit(true))
			{
				LastInput = LastInputType.Controller;
				ActivateMenu();
			}
			// Only acts in-game, where it closes the whole menu rather than returning to the root.
			if(CrossPlatformInput.CancelButtonHit(true))
			{
				if(InGame)
				{
					Debug.LogWarning("Doing this twice?");
					LastInput = LastInputType.Controller;
					CloseFully();
				}
			}
			
			if(CrossPlatformInput.DPadDownHit() || CrossPlatformInput.LeftStickDownHit())
			{
				LastInput = LastInputType.Controller;
				MoveDown();
			}
			
			if(CrossPlatformInput.DPadUpHit() || CrossPlatformInput.LeftStickUpHit())
			{
				LastInput = LastInputType.Controller;
				MoveUp();
			}
			
			if(CrossPlatformInput.DPadLeftHit() || CrossPlatformInput.LeftStickLeftHit())
			{
				LastInput = LastInputType.Controller;
				MoveLeft();
			}
			
			if(CrossPlatformInput.DPadRightHit() || CrossPlatformInput.LeftStickRightHit())
			{
				LastInput = LastInputType.Controller;
				MoveRight();
			}
		}
	}
	
	/// <summary>
	/// Forwards to the highlighted row's Left; no-op while no row is highlighted.
	/// </summary>
	void MoveLeft()
	{
		switch(iTab)
		{
			case 0: // Game
				if(GameMenuIndex >= 0)
					GameMenu[GameMenuIndex].Left();
				break;							
			case 1: // Graphics							
				if(GraphicsMenuIndex >= 0)
					GraphicsMenu[GraphicsMenuIndex].Left();
				break;
			case 2: // Sound
				if(SoundMenuIndex >= 0)
					SoundMenu[SoundMenuIndex].Left();
				break;
		}
	}
	
	/// <summary>
	/// Forwards to the highlighted row's Right; no-op while no row is highlighted.
	/// </summary>
	void MoveRight()
	{
		switch(iTab)
		{
			case 0: // Game
				if(GameMenuIndex >= 0)
					GameMenu[GameMenuIndex].Right();
				break;							
			case 1: // Graphics							
				if(GraphicsMenuIndex >= 0)
					GraphicsMenu[GraphicsMenuIndex].Right();
				break;
			case 2: // Sound
				if(SoundMenuIndex >= 0)
					SoundMenu[SoundMenuIndex].Right();
				break;
		}
	}
	
	/// <summary>
	/// Moves down without wrapping and clamps at the last row, e.g. Graphics at 5 stays 5. Starting
	/// from -1, the index goes to 0.
	/// </summary>
	void MoveDown()
	{
		switch(iTab)
		{
			case 0: // Game
				GameMenuIndex++;
				if(GameMenuIndex > GameMenu.Length - 1)
				{
					GameMenuIndex = GameMenu.Length - 1;
				}
				UpdateGameTab();
				break;							
			case 1: // Graphics							
				GraphicsMenuIndex++;
				if(GraphicsMenuIndex > GraphicsMenu.Length - 1)
				{
					GraphicsMenuIndex = GraphicsMenu.Length - 1;
				}
				UpdateGraphicsTab();
				break;
			case 2: // Sound
				SoundMenuIndex++;
				if(SoundMenuIndex > SoundMenu.Length - 1)
				{
					SoundMenuIndex = SoundMenu.Length - 1;
				}
				UpdateSoundTab();
				break;
		}
	}
	
	/// <summary>
	/// Moves up and clamps at 0, so from -1 the index goes to -2 and is then raised to 0,
	/// highlighting the top row.
	/// </summary>
	void MoveUp()
	{
		switch(iTab)
		{
			case 0: // Game
				GameMenuIndex--;
				if(GameMenuIndex < 0)
				{
					GameMenuIndex = 0;
				}
				UpdateGameTab();
				break;							
			case 1: // Graphics							
				GraphicsMenuIndex--;
				if(GraphicsMenuIndex < 0)
				{
					GraphicsMenuIndex = 0;
				}
				UpdateGraphicsTab();
				break;
			case 2: // Sound
				SoundMenuIndex--;
				if(SoundMenuIndex < 0)
				{
					SoundMenuIndex = 0;
				}
				UpdateSoundTab();
				break;
		}
	}
	
	/// <summary>
	/// Same steps as OpenGamePanel for the Sound rows.
	/// </summary>
	void OpenSoundPanel()
	{
		NGUITools.SetActiveSelf(SoundPanel.gameObject, true);
		
		// Reactivate all of the settings
		foreach(GameObject GO in SoundMenuObjects)
			NGUITools.SetActiveSelf(GO, true);
		
		SettingsTypeOptionsButton.Enable();
		MusicOptionsButton.Enable();
		EffectsOptionsButton.Enable();
		VoiceOptionsButton.Enable();
		
		if(LastInput == LastInputType.Controller)
		{
			SoundMenuIndex = 0;
			UpdateSoundTab();
		}
		else
		{
			SoundMenuIndex = -1;
		}
		
		SetUIToSound();
	}
	
	/// <summary>
	/// Order matters: the old panel is hidden and saved before the new one loads from the profile.
	/// Graphics shows Cancel in place of Back.
	/// </summary>
	void UpdateTab(int Old, int New)
	{
		// Close the old panel
		switch(Old)
		{
			case 0: // Game
				NGUITools.SetActive(GamePanel.gameObject, false);
				break;
			case 1: // Graphics
				NGUITools.SetActive(GraphicsPanel.gameObject, false);
				break;
			case 2: // Sound
				NGUITools.SetActive(SoundPanel.gameObject, false);
				break;
		}
		
		// Update whatever changed
		SaveSettings(Old);
		
		// Open the new panel
		switch(New)
		{
			case 0: // Game
				OpenGamePanel();
			
				BackButton.Enable();
				CancelButton.Disable();
				break;
			case 1: // Graphics
				OpenGraphicsPanel();
			
				CancelButton.Enable();
				BackButton.Disable();
				break;
			case 2: // Sound
				OpenSoundPanel();
			
				BackButton.Enable();
				CancelButton.Disable();
				break;
		}
	}
	
	/// <summary>
	/// There are only two states, so both arrows simply toggle. UpdateSubtitlesLabel writes the new
	/// value into the profile.
	/// </summary>
	void SubtitlesLeft(LastInputType L)
	{
		Click();
		
		bSubtitles = !bSubtitles;
		
		UpdateSubtitlesLabel();
	}
	
	void SubtitlesRight(LastInputType L)
	{
		Click();
		
		bSubtitles = !bSubtitles;
		
		UpdateSubtitlesLabel();
	}
	
	/// <summary>
	/// Toggles vsync; the new value reaches the profile through UpdateVSyncLabel.
	/// </summary>
	void VSyncLeft(LastInputType L)
	{
		Click();
		
		bVSync = !bVSync;
		
		UpdateVSyncLabel();
	}
	
	void VSyncRight(LastInputType L)
	{
		Click();
		
		bVSync = !bVSync;
		
		UpdateVSyncLabel();
	}
	
	/// <summary>
	/// Wraps across 0..5, e.g. 0 becomes 5.
	/// </summary>
	void QualityLeft(LastInputType L)
	{
		Click();
		
		iQuality--;
		if(iQuality < 0)
			iQuality = 5;
		
		UpdateQualityLabel();
	}
	
	/// <summary>
	/// Wraps across 0..5, e.g. 5 becomes 0.
	/// </summary>
	void QualityRight(LastInputType L)
	{
		Click();
		
		iQuality++;
		if(iQuality > 5)
			iQuality = 0;
		
		UpdateQualityLabel();
	}
	
	/// <summary>
	/// Passes false, so the profile keeps its windowed flag until Apply.
	/// </summary>
	void WindowedLeft(LastInputType L)
	{
		Click();
		
		bWindowed = !bWindowed;
		
		UpdateWindowedLabel(false);
	}
	
	void WindowedRight(LastInputType L)
	{
		Click();
		
		bWindowed = !bWindowed;
		
		UpdateWindowedLabel(false);
	}
	
	/// <summary>
	/// Wraps over Res, e.g. with four entries 0 becomes 3. Passing false keeps the profile
	/// unchanged until Apply.
	/// </summary>
	void ResolutionLeft(LastInputType L)
	{
		Click();
		
		SelectedRes--;
		if(SelectedRes < 0)
			SelectedRes = Res.Length - 1;
		
		UpdateResolutionLabel(false);
	}
	
	void ResolutionRight(LastInputType L)
	{
		Click();
		
		SelectedRes++;
		if(SelectedRes > Res.Length - 1)
			SelectedRes = 0;
		
		UpdateResolutionLabel(false);
	}
	
	/// <summary>
	/// Keeps only resolutions at least 600 pixels high, e.g. 800x600 is kept and 1024x576 dropped.
	/// Removals are collected first because the list cannot change during its own foreach.
	/// </summary>
	void GatherAvailableResolutions()
	{
		if(bSelectResolutions)
		{
			List<Resolution> Supported = new List<Resolution>(Screen.resolutions);
			
			List<Resolution> Remove = new List<Resolution>();
			foreach(Resolution Res in Supported)
			{
				if(Res.height < 600)
					Remove.Add(Res);
			}
			
			foreach(Resolution Res in Remove)
			{
				Supported.Remove(Res);
			}
	
			this.Res = Supported.ToArray();
		}
	}
	
	/// <summary>
	/// Resets to the Game tab and marks the menu open so Update starts polling input.
	/// </summary>
	public void Open(LastInputType T)
	{		
		LastInput = T;
		iTab = 0;
		bOpen = true;
		OpenSettingsPanel();
		OpenGamePanel();
		UpdateSettingsTypeLabel();
		
		ControlsBar.Show();
	}
	
	/// <summary>
	/// Hides the menu, tells the root it is fully closed, then resumes the game unless a modal
	/// screen is still open.
	/// </summary>
	public void CloseFully()
	{
		Close();
		
		MainMenuRoot.GetInstance().SetFullyClosed();
				
		if(MainMenuRoot.GetInstance().IsModalScreenOpen() == false)
		{
			Messenger<bool>.Broadcast(MessengerMessageType.ResumeGame, true);
		}
		else
		{
			Messenger<bool>.Broadcast(MessengerMessageType.ClosingRootMenu, true);
		}
	}
	
	/// <summary>
	/// Hides only the panel of the current tab; UpdateTab has already hidden the others.
	/// </summary>
	public void Close()
	{
		bOpen = false;
		NGUITools.SetActive(SettingsPanel.gameObject, false);
		
		// Close the current panel
		switch(iTab)
		{
			case 0: // Game
				NGUITools.SetActive(GamePanel.gameObject, false);
				break;
			case 1: // Graphics
				NGUITools.SetActive(GraphicsPanel.gameObject, false);
				break;
			case 2: // Sound
				NGUITools.SetActive(SoundPanel.gameObject, false);
				break;
		}
	}
	
	/// <summary>
	/// Any index outside 0..2 shows "Error!".
	/// </summary>
	void UpdateSettingsTypeLabel()
	{
		switch(iTab)
		{
			case 0: // Game
				SettingsTypeLabel.text = "Game";
				break;
			case 1: // Graphics
				SettingsTypeLabel.text = "Graphics";
				break;
			case 2: // Sound
				SettingsTypeLabel.text = "Sound";
				break;
			default:
				SettingsTypeLabel.text = "Error!";
				break;
		}
	}
	
	/// <summary>
	/// Also writes the flag into the profile, so the next Save persists it.
	/// </summary>
	void UpdateSubtitlesLabel()
	{
		ProfileManager PM = ProfileManager.GetInstance();
		
		if(bSubtitles)
		{
			SubtitlesLabel.text = "Enabled";
			PM.SetShowSubtitles(true);
		}
		else
		{
			SubtitlesLabel.text = "Disabled";
			PM.SetShowSubtitles(false);
		}
	}
	
	/// <summary>
	/// An unknown index shows "Error" and falls back to storing PointAndClick.
	/// </summary>
	void UpdateControlsLabel()
	{
		switch(iControls)
		{
			case 0: // PAC
				ControlsLabel.text = "Point-and-Click";
				SetControlsPointAndClick();
				break;
			case 1: // Controller
				ControlsLabel.text = "Controller";
				SetControlsController();
				break;
			case 2: // PACAG
				ControlsLabel.text = "Gestures";
				SetControlsPointAndClickAndGestures();
				break;
			default:
				ControlsLabel.text = "Error";
				SetControlsPointAndClick();
				break;
		}
	}
	
	void SetControlsPointAndClick()
	{
		ProfileManager PM = ProfileManager.GetInstance();
		PM.SetControls(ProfileManager.ControlType.PointAndClick);
	}
	
	void SetControlsPointAndClickAndGestures()
	{
		ProfileManager PM = ProfileManager.GetInstance();
		PM.SetControls(ProfileManager.ControlType.PointAndClickAndGestures);
	}
	
	void SetControlsController()
	{
		ProfileManager PM = ProfileManager.GetInstance();
		PM.SetControls(ProfileManager.ControlType.Controller);
	}
	
	/// <summary>
	/// An index outside 0..3 leaves both the label and the profile unchanged.
	/// </summary>
	void UpdateHelpLabel()
	{
		switch(iHelp)
		{
			case 0: // Reminder
				HelpLabel.text = "Reminder";
				SetHelpReminder();
				break;		
			case 1: // Advisor
				HelpLabel.text = "Advisor";
				SetHelpAdvisor();
				break;
			case 2: // Both
				HelpLabel.text = "Both";
				SetHelpBoth();
				break;		
			case 3: // None
				HelpLabel.text = "None";
				SetHelpNone();
				break;		
		}
	}
	
	void SetHelpReminder()
	{
		ProfileManager PM = ProfileManager.GetInstance();
		PM.SetHelp(ProfileManager.HelpType.Reminder);
	}
	
	void SetHelpAdvisor()
	{
		ProfileManager PM = ProfileManager.GetInstance();
		PM.SetHelp(ProfileManager.HelpType.Advisor);
	}
	
	void SetHelpNone()
	{
		ProfileManager PM = ProfileManager.GetInstance();
		PM.SetHelp(ProfileManager.HelpType.None);
	}
	
	void SetHelpBoth()
	{
		ProfileManager PM = ProfileManager.GetInstance();
		PM.SetHelp(ProfileManager.HelpType.Both);
	}
	
	/// <summary>
	/// This overload stores the value in the profile; the toggle handlers call the false form
	/// instead.
	/// </summary>
	void UpdateWindowedLabel()
	{
		UpdateWindowedLabel(true);
	}
	
	void UpdateWindowedLabel(bool StoreInProfile)
	{
		if(bWindowed)
		{
			WindowedLabel.text = "Windowed: On";
		}
		else
		{
			WindowedLabel.text = "Windowed: Off";
		}
		
		if(StoreInProfile)
			ProfileManager.GetInstance().SetWindowed(bWindowed);
	}
	
	void UpdateResolutionLabel()
	{
		UpdateResolutionLabel(true);
	}
	
	/// <summary>
	/// In the editor, the label reads N/A and nothing is stored.
	/// </summary>
	void UpdateResolutionLabel(bool StoreInProfile)
	{
		if(Application.isEditor)
		{
			ResolutionLabel.text = ("N/A");
		}
		else
		{
			ResolutionLabel.text = GetResolution(SelectedRes);			
		}
		
		if(!Application.isEditor)
		{
			if(StoreInProfile)
			{
				ProfileManager.GetInstance().SetResolution(Res[SelectedRes].width, Res[SelectedRes].height);
			}
		}
	}
	
	/// <summary>
	/// Stores vsync in the profile on every change, before Apply.
	/// </summary>
	void UpdateVSyncLabel()
	{
		if(bVSync)
		{
			VSyncLabel.text = "VSync: On";
		}
		else
		{
			VSyncLabel.text = "VSync: Off";
		}
		
		ProfileManager.GetInstance().SetVSync(bVSync);
	}
	
	/// <summary>
	/// Moves the slider only; the volume itself is not changed here.
	/// </summary>
	void UpdateVoiceSlider()
	{
		VoiceOptionsButton.SetSliderValue(fVoice);
	}
	
	void UpdateMusicSlider()
	{
		MusicOptionsButton.SetSliderValue(fMusic);
	}
	
	void UpdateEffectsSlider()
	{
		EffectsOptionsButton.SetSliderValue(fEffects);
	}
	
	/// <summary>
	/// Maps 0..5 to names from Very Low up to Ultra and stores the index in the profile.
	/// </summary>
	void UpdateQualityLabel()
	{
		switch(iQuality)
		{
			case 0:
				QualityLabel.text = "Quality : Very Low";
				break;
			case 1:
				QualityLabel.text = "Quality : Low";
				break;
			case 2:
				QualityLabel.text = "Quality : Medium";
				break;
			case 3:
				QualityLabel.text = "Quality : High";
				break;
			case 4:
				QualityLabel.text = "Quality : Very High";
				break;
			case 5:
				QualityLabel.text = "Quality : Ultra";
				break;
		}
		
		ProfileManager.GetInstance().SetQuality(iQuality);
	}
	
	/// <summary>
	/// Returns the size of Res[i] as a Vector2; the bool is not read.
	/// </summary>
	Vector2 GetResolution(int i, bool b)
	{
		Resolution Res = this.Res[i];
		Vector2 V = new Vector2(Res.width, Res.height);
		
		return V;
	}
	
	/// <summary>
	/// Formats the label text, e.g. a 1920x1080 entry gives "Res : 1920x1080".
	/// </summary>
	string GetResolution(int i)
	{
		Resolution Res = this.Res[i];
		string s = "Res : " + Res.width + "x" + Res.height;
		
		return s;
	}
}
