/*
 * Checks the settings panel and the player's profile through clicks sent to named buttons, keys
 * and pad axes. It covers tab switching and returning to the menu that opened the panel, pad
 * navigation, the game, graphics and sound tabs, Profile.xml being saved and read back, defaults
 * for an unreadable profile, and which errors reach ErrorLog.txt. Text reads a label by object
 * name, and Active tells whether a named object is active, since GameObject.Find skips inactive
 * ones. Send clicks its targets in order.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The settings screen and the player's profile, through the host's clicks, keys and pad.
public class SettingsTests
{
	static string Text(string Name)
	{
		// Throws if no active object has that name or if it has no UILabel.
		return GameObject.Find(Name).GetComponent<UILabel>().text;
	}

	static bool Active(string Name)
	{
		return GameObject.Find(Name) != null;
	}

	static void Send(params string[] Targets)
	{
		// A target such as SettingsTypeOptionsButton/RightButton names a child under its parent.
		foreach (string T in Targets)
			Program.Command("send " + T + " OnClick");
	}

	[Fact]
	public void SettingsSwitchTabsAndGoBackToTheMenuThatOpenedThem()
	{
		StartTests.Boot();
		Send("SettingsButton");
		// The title menu is hidden while the settings are open.
		Assert.False(Active("NewGameButton"));
		Assert.Equal("Game", Text("SettingsTypeLabel"));
		// Right from Game gives Graphics. Two lefts from Graphics pass Game and wrap to Sound.
		Send("SettingsTypeOptionsButton/RightButton");
		Assert.Equal("Graphics", Text("SettingsTypeLabel"));
		Assert.True(Active("ResolutionOptionsButton"));
		Assert.False(Active("SubtitlesOptionsButton"));
		Send("SettingsTypeOptionsButton/LeftButton", "SettingsTypeOptionsButton/LeftButton");
		Assert.Equal("Sound", Text("SettingsTypeLabel"));
		// Escape from settings opened at the title goes back to the title menu.
		Program.Command("key Escape");
		Assert.True(Active("NewGameButton"));
		Assert.False(Active("SettingsPanel"));

		StartTests.NewGame();
		List<string> Heard = new List<string>();
		// Counts ResumeGame broadcasts. The pad's Button1 in the settings must close both the
		// settings and the pause menu and broadcast ResumeGame exactly once.
		Messenger<bool>.AddListener(MessengerMessageType.ResumeGame, b => Heard.Add("ResumeGame"));
		Program.Command("key Escape");
		// Back returns to the pause menu that opened the settings.
		Send("SettingsButton", "BackButton");
		Assert.True(Active("ResumeGameButton"));
		Send("SettingsButton");
		Program.Command("button Button1");
		Assert.False(Active("SettingsPanel"));
		Assert.False(Active("ResumeGameButton"));
		Assert.Equal(new[] { "ResumeGame" }, Heard);
	}

	[Fact]
	public void PadMovesThroughTheSettings()
	{
		StartTests.Boot(true);
		// Traced from the results: four Axis7 moves and Button0 open the settings, and Axis6 turns
		// the tab to Graphics. One more Axis7 move reaches the resolution, and Axis6 steps it to
		// 1600x900.
		foreach (string Command in new[] { "axis Axis7 -1", "axis Axis7 -1", "axis Axis7 -1", "axis Axis7 -1", "button Button0",
			"axis Axis6 1", "axis Axis7 -1", "axis Axis6 1" })
		{
			Program.Command(Command);
			Program.Command("frames 1");
		}
		Assert.Equal("Graphics", Text("SettingsTypeLabel"));
		Assert.Equal("Res : 1600x900", Text("ResolutionLabel"));

		// Four more Axis7 moves, then Button0, bring back the title menu.
		for (int i = 0; i < 4; i++)
		{
			Program.Command("axis Axis7 -1");
			Program.Command("frames 1");
		}
		Program.Command("button Button0");
		Assert.True(Active("NewGameButton"));
	}

	// Opened by the mouse, the settings have nothing highlighted for the pad's button and arrows to work on.
	[Fact]
	public void ThePadDoesNothingInSettingsOpenedByTheMouseTillItMovesDown()
	{
		StartTests.Boot(true);
		string Log = "";
		// Every log message is collected so that an exception thrown by the pad input fails the
		// test.
		Application.RegisterLogCallback((Text, Trace, Type) => Log += Text + "\n");
		Send("SettingsButton");
		// Button0 and a left then right on Axis6 must leave the tab on Game.
		foreach (string Command in new[] { "button Button0", "axis Axis6 -1", "axis Axis6 1" })
		{
			Program.Command(Command);
			Program.Command("frames 1");
		}
		Assert.Equal("Game", Text("SettingsTypeLabel"));
		Assert.DoesNotContain("Exception", Log);
	}

	[Fact]
	public void GameTabSetsSubtitlesAndHelp()
	{
		StartTests.Boot();
		ProfileManager P = ProfileManager.GetInstance();
		// One left on subtitles turns them off in both the label and the profile.
		Send("SettingsButton", "SubtitlesOptionsButton/LeftButton");
		Assert.Equal("Disabled", Text("SubtitlesLabel"));
		Assert.False(P.GetShowSubtitles());

		// Help steps: right gives None, right again gives Reminder, and left goes back to None.
		Send("HelpOptionsButton/RightButton");
		Assert.Equal("None", Text("HelpLabel"));
		Assert.Equal(ProfileManager.HelpType.None, P.GetHelp());
		Send("HelpOptionsButton/RightButton");
		Assert.Equal("Reminder", Text("HelpLabel"));
		Send("HelpOptionsButton/LeftButton");
		Assert.Equal(ProfileManager.HelpType.None, P.GetHelp());
	}

	[Fact]
	public void GraphicsTabAppliesTheScreenToTheCamerasAndInput()
	{
		StartTests.NewGame();
		Program.Command("key Escape");
		Send("SettingsButton", "SettingsTypeOptionsButton/RightButton");
		Assert.Equal("Res : 1280x720", Text("ResolutionLabel"));
		// From 1280x720 one left gives 1024x768. Windowed, VSync and quality each step right once.
		Send("ResolutionOptionsButton/LeftButton", "WindowedOptionsButton/RightButton", "VSyncOptionsButton/RightButton",
			"QualityOptionsButton/RightButton");
		Assert.Equal("Res : 1024x768", Text("ResolutionLabel"));
		Assert.Equal("Windowed: Off", Text("WindowedLabel"));
		Assert.Equal("VSync: Off", Text("VSyncLabel"));
		Assert.Equal("Quality : Very High", Text("QualityLabel"));

		// Apply takes effect after frames: 1024x768, full screen and vSyncCount 0.
		Send("ApplyButton");
		Program.Frames(3f);
		Assert.Equal((1024, 768, true, 0), (Screen.width, Screen.height, Screen.fullScreen, QualitySettings.vSyncCount));
		Assert.Equal("Windowed: Off", Text("WindowedLabel"));
		Assert.False(ProfileManager.GetInstance().GetWindowed());
		GameCamera Game = (GameCamera)Object.FindObjectOfType(typeof(GameCamera));
		// 0.75 equals (1024/768)/(16/9), the height a 16:9 rect takes on a 4:3 screen, for both
		// the game and the UI camera.
		Assert.Equal(0.75f, Game.GetComponent<Camera>().rect.height, 3);
		Assert.Equal(0.75f, UserInterfaceCamera.GetInstance().GetCamera().rect.height, 3);
		// (768 - 0.75*768)/2 = 96, so mouse y 96 is the lower edge of that rect and the virtual
		// input position there is 0.
		Program.Command("mouse 0 96");
		Assert.Equal(0f, CrossPlatformInput.GetVirtualInputPosition().y, 3);
	}

	[Fact]
	public void SoundSlidersAndArrowsSetTheVolumes()
	{
		StartTests.Boot();
		// Music starts at the default volume, 0.3.
		AudioSource Music = AudioManager.GetInstance().BackgroundTracks[0].Source;
		Assert.Equal(0.3f, Music.volume, 3);
		Send("SettingsButton", "SettingsTypeOptionsButton/LeftButton");
		// The slider sets 0.5 directly, and one left arrow lowers it by 0.1 to 0.4. Effects,
		// stepped left once, ends at 0.9.
		Program.Command("send MusicOptionsButton OnSliderChange 0.5");
		Assert.Equal(0.5f, Music.volume, 3);
		Send("MusicOptionsButton/LeftButton", "EffectsOptionsButton/LeftButton");
		// Changing the voice slider must leave the music volume alone.
		Program.Command("send VoiceOptionsButton OnSliderChange 0.2");
		Assert.Equal(0.4f, Music.volume, 3);

		// After Escape the profile holds all three volumes.
		Program.Command("key Escape");
		ProfileManager P = ProfileManager.GetInstance();
		Assert.Equal(0.4f, P.GetMusicVolume(), 3);
		Assert.Equal(0.2f, P.GetVoiceVolume(), 3);
		Assert.Equal(0.9f, P.GetEffectsVolume(), 3);
	}

	[Fact]
	public void TheProfileIsSavedAndLoadedByTheNextStart()
	{
		StartTests.Boot();
		// Profile.xml already exists right after boot.
		string Data = Application.persistentDataPath;
		Assert.True(File.Exists(Data + "/Profile.xml"));
		Send("SettingsButton", "SubtitlesOptionsButton/LeftButton");
		Program.Command("key Escape");

		// Restarting on the same data folder must read back the subtitle choice.
		Fresh.Statics();
		Program.Start(Data);
		Program.Frames(1f);
		Assert.False(ProfileManager.GetInstance().GetShowSubtitles());
	}

	[Fact]
	public void AnUnreadableProfileGivesTheDefaults()
	{
		string Data = Directory.CreateTempSubdirectory("game").FullName;
		// The XML is cut off before its closing bracket, so no value is read and each one is the
		// default: subtitles on, help Both and music at 0.3.
		File.WriteAllText(Data + "/Profile.xml", "<Profile Subtitles=\"False\"");
		Fresh.Statics();
		Program.Start(Data);
		Program.Frames(1f);
		ProfileManager P = ProfileManager.GetInstance();
		Assert.True(P.GetShowSubtitles());
		Assert.Equal(ProfileManager.HelpType.Both, P.GetHelp());
		Assert.Equal(0.3f, P.GetMusicVolume());
	}

	[Fact]
	public void ErrorsAreKeptInTheErrorLogButTheTwoFilteredOnes()
	{
		// Errors go into ErrorLog.txt right away, except those with the two filtered phrases.
		// Warnings are not written at all.
		StartTests.Boot();
		Debug.LogError("The door is stuck");
		Debug.LogError("Component missing, add it manually");
		Debug.LogError("Could not find GameObject Door");
		Debug.LogWarning("A creak");
		string Log = File.ReadAllText(Application.persistentDataPath + "/ErrorLog.txt");
		Assert.Contains("The door is stuck", Log);
		Assert.DoesNotContain("add it manually", Log);
		Assert.DoesNotContain("Could not find GameObject", Log);
		Assert.DoesNotContain("A creak", Log);
	}
}
