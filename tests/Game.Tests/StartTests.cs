/*
 * Drives the game only through the host's Program commands (send, key, button, axis, mouse, click,
 * frames) and checks loaded levels, active objects and Messenger messages as the title and pause
 * menus react. Every test begins with Boot, NewGame or Stage.NewGame, each of which calls
 * Fresh.Statics before starting the program. Boot starts on an empty temporary folder and runs a
 * second so the Menu level is up. NewGame then clicks NewGameButton, so the test starts inside the
 * game. Listen records message names in the order they fire, so tests can assert both which
 * messages are broadcast and their sequence.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The start as a player meets it: the host boots the game and the title and pause menus answer clicks, keys and the pad.
public class StartTests
{
	internal static void Boot(bool Gamepad = false)
	{
		Fresh.Statics();
		// CreateTempSubdirectory gives each boot its own new data folder, so no save left by an
		// earlier test is seen.
		Program.Start(Directory.CreateTempSubdirectory("game").FullName);
		// The joystick is plugged in after Start but before any frame runs.
		if (Gamepad)
			Input.PlugJoystick("Gamepad");
		Program.Frames(1f);
	}

	internal static void NewGame()
	{
		Boot();
		Program.Command("send NewGameButton OnClick");
		Program.Frames(1f);
	}

	static bool Active(string Name)
	{
		// GameObject.Find returns only active objects, so this reports whether the named object is
		// present and switched on.
		return GameObject.Find(Name) != null;
	}

	static List<string> Listen(params MessengerMessageType[] Types)
	{
		List<string> Heard = new List<string>();
		foreach (MessengerMessageType T in Types)
			Messenger<bool>.AddListener(T, b => Heard.Add(T.ToString()));
		return Heard;
	}

	[Fact]
	public void BootOpensTheTitleMenuWithTheVersion()
	{
		Boot();
		Assert.Equal("Menu", Application.loadedLevelName);
		foreach (string B in new[] { "NewGameButton", "LoadGameButton", "HelpButton", "SettingsButton", "QuitButton" })
			Assert.True(Active(B), B);
		Assert.Equal("Version 1.0", GameObject.Find("VersionLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void NewGameClearsTheSaveAndSetsUpScene5()
	{
		Boot();
		// Old is kept to show that starting a new game replaces the current save data object
		// instead of reusing it.
		SaveGameData Old = SaveGameManager.GetInstance().GetCurrentData();
		// Listeners go on before the click, so the messages of the whole scene transition are
		// caught.
		List<string> Heard = Listen(MessengerMessageType.PreSavedGameData, MessengerMessageType.InitialSceneSetupBegin,
			MessengerMessageType.InitialSceneSetupEnd, MessengerMessageType.SceneSetupFullyFinished);
		Program.Command("send NewGameButton OnClick");
		Program.Frames(1f);

		Assert.Equal("Scene5", Application.loadedLevelName);
		Assert.NotSame(Old, SaveGameManager.GetInstance().GetCurrentData());
		Assert.Equal(new[] { "PreSavedGameData", "InitialSceneSetupBegin", "InitialSceneSetupEnd", "SceneSetupFullyFinished" }, Heard);
		Assert.False(LoadingScreen.GetInstance().IsActive());
		Assert.True(MainMenuRoot.GetInstance().InGame);
	}

	[Fact]
	public void HelpButtonLoadsTheTutorial()
	{
		Boot();
		Program.Command("send HelpButton OnClick");
		Program.Frames(1f);
		Assert.Equal("Tutorial", Application.loadedLevelName);
	}

	[Fact]
	public void QuitAsksFirstThenQuitsFromTheTitle()
	{
		Boot();
		Program.Command("send QuitButton OnClick");
		// No frames run between the send and the asserts, so the quit question must replace the
		// title buttons within the click's handling.
		Assert.True(Active("QuitYesButton"));
		Assert.False(Active("NewGameButton"));

		Program.Command("send QuitNoButton OnClick");
		Assert.False(Active("QuitYesButton"));
		Assert.True(Active("NewGameButton"));

		Program.Command("send QuitButton OnClick");
		Program.Command("send QuitYesButton OnClick");
		Assert.True(EngineLoop.QuitRequested);
	}

	[Fact]
	public void QuitFromTheGameReturnsToTheMenu()
	{
		NewGame();
		Program.Command("key Escape");
		Program.Command("send QuitButton OnClick");
		Program.Command("send QuitYesButton OnClick");
		Program.Frames(1f);
		// Quit from inside a game sets no quit request; it loads Menu and leaves InGame false.
		Assert.False(EngineLoop.QuitRequested);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(MainMenuRoot.GetInstance().InGame);
	}

	[Fact]
	public void EscapePausesAndResumesTheGame()
	{
		NewGame();
		List<string> Heard = Listen(MessengerMessageType.PauseGame, MessengerMessageType.ResumeGame);
		Program.Command("key Escape");
		Assert.True(Active("ResumeGameButton"));
		Program.Command("key Escape");
		Assert.False(Active("ResumeGameButton"));
		// A pad Button7 press pauses just as Escape does: it produces the third entry, PauseGame,
		// in Heard.
		Program.Command("button Button7");
		Program.Command("send ResumeGameButton OnClick");
		Assert.Equal(new[] { "PauseGame", "ResumeGame", "PauseGame", "ResumeGame" }, Heard);
	}

	[Fact]
	public void NewGameAndHelpFromThePauseMenuCloseIt()
	{
		foreach (string Button in new[] { "NewGameButton", "HelpButton" })
		{
			// Each pass starts a new game, so both buttons meet a pause menu opened the same way.
			NewGame();
			List<string> Heard = Listen(MessengerMessageType.ResumeGame);
			Program.Command("key Escape");
			Program.Command("send " + Button + " OnClick");
			Program.Frames(1f);
			Assert.Equal(Button == "HelpButton" ? "Tutorial" : "Scene5", Application.loadedLevelName);
			Assert.False(Active("ResumeGameButton"));
			// Leaving the pause menu through either button broadcasts ResumeGame exactly once.
			Assert.Equal(new[] { "ResumeGame" }, Heard);
		}
	}

	// The developers' scene selector, placed in a scene as a scene file would: it loads Scene1, then the typed scene.
	[Fact]
	public void TheSceneSelectorLoadsScene1ThenTheSceneTypedWhenItsButtonIsClicked()
	{
		// Extras runs inside the Scene5 builder, so the selector exists while Scene5 is set up,
		// and Scene1 is already loaded when the first second of frames ends.
		Stage.NewGame(() => new GameObject("SceneSelector", typeof(SceneSelector)));
		Assert.Equal("Scene1", Application.loadedLevelName);
		// Typing Scene7 and clicking at the screen centre, away from the button, loads nothing.
		Program.Command("key KeypadEnter");
		Program.Command("type Scene7");
		Program.Command("mouse 640 360");
		Program.Command("click");
		Program.Frames(1f);
		Assert.Equal("Scene1", Application.loadedLevelName);

		// The button, from 70% to 90% down the screen.
		Program.Command("mouse 640 144");
		// Unity counts mouse y up from the bottom, so on a 720-pixel-high screen y 144 lies 80% of
		// the way down. After this second Enter a click on the button still loads nothing; only
		// the third Enter lets the click load.
		Program.Command("key KeypadEnter");
		Program.Command("click");
		Program.Frames(1f);
		Assert.Equal("Scene1", Application.loadedLevelName);
		Program.Command("key KeypadEnter");
		Program.Command("click");
		// The load goes through the loading screen, after the camera's transition.
		Program.Frames(3f);
		Assert.Equal("Scene7", Application.loadedLevelName);
	}

	[Fact]
	public void PauseMenuOpensLoadSaveAndSettings()
	{
		NewGame();
		Program.Command("key Escape");
		Program.Command("send LoadGameButton OnClick");
		Assert.True(LoadSavePanel.GetInstance().IsOpen());
		Program.Command("key Escape");
		// The frame lets the panel finish closing before the next button is sent.
		Program.Frames(1f);
		Program.Command("send SaveGameButton OnClick");
		Assert.True(LoadSavePanel.GetInstance().IsOpen());
		Program.Command("key Escape");
		Program.Frames(1f);
		Program.Command("send SettingsButton OnClick");
		Assert.True(Active("SettingsPanel"));
	}

	[Fact]
	public void TheTitleMenuShowsItsControlsBar()
	{
		Boot();
		// Only the first child's own activeSelf is checked.
		Assert.True(GameObject.Find("ControlsBar").transform.GetChild(0).gameObject.activeSelf);
	}

	// Opened by Escape and the mouse, the pause menu and its quit question have nothing highlighted for the pad to press.
	[Fact]
	public void ThePadButtonPressesNothingInMenusOpenedByTheMouse()
	{
		NewGame();
		string Log = "";
		// Every logged message is gathered, so any exception thrown by a pad press makes the test
		// fail.
		Application.RegisterLogCallback((Text, Trace, Type) => Log += Text + "\n");
		Program.Command("key Escape");
		// With nothing highlighted, Button0 leaves the pause menu open.
		Program.Command("button Button0");
		Assert.True(Active("ResumeGameButton"));
		Program.Command("send QuitButton OnClick");
		Program.Command("button Button0");
		Assert.True(Active("QuitYesButton"));
		Assert.DoesNotContain("Exception", Log);
	}

	[Fact]
	public void PadMovesTheHighlightAndPresses()
	{
		Boot(true);
		// Two Axis7 -1 inputs with a frame between them move the highlight to LoadGameButton,
		// whose highlight is its child 1.
		Program.Command("axis Axis7 -1");
		Program.Command("frames 1");
		Program.Command("axis Axis7 -1");
		Assert.True(GameObject.Find("LoadGameButton").transform.GetChild(1).gameObject.activeSelf);
		Program.Command("button Button0");
		Assert.True(LoadSavePanel.GetInstance().IsOpen());
	}

	[Fact]
	public void CreditsEndTheGamesUIScrollAndAClickReturnsToTheMenu()
	{
		NewGame();
		// The credits are loaded directly through the loading screen rather than by playing to the
		// end.
		LoadingScreen.GetInstance().LoadLevel("Credits");
		Program.Frames(3f);
		ScrollCredits Credits = Object.FindObjectOfType(typeof(ScrollCredits)) as ScrollCredits;
		// After three seconds the credits have moved to a positive local y.
		Assert.True(Credits.transform.localPosition.y > 0);
		// No UIPrefabExists object remains once the credits are up.
		Assert.Null(Object.FindObjectOfType(typeof(UIPrefabExists)));
		Program.Command("click");
		Program.Frames(0.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
