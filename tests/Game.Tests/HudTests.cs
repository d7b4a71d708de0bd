/*
 * Checks the HUD of a game scene through mouse, click and key commands. It covers the top buttons
 * moving down when the mouse reaches the top, the buttons and hot keys opening and closing the
 * map, inventory, task list and load/save panels, the exit cursor over a door, and the task and
 * location icons that follow changes to the save data. The assertions read the GameUIPanel found
 * in the scene and each panel's IsOpen.
 */
using UnityEngine;
using Xunit;

// The HUD of a game scene: buttons that drop down from the top, hot keys, the exit cursor and the new task/location alerts.
public class HudTests
{
	[Fact]
	public void ButtonsDropDownAndTheyAndTheKeysOpenThePanels()
	{
		StartTests.NewGame();
		GameUIPanel Hud = (GameUIPanel)Object.FindObjectOfType(typeof(GameUIPanel));
		float Up = Hud.MapButton.transform.localPosition.y;
		// With the mouse at y 720 the map button must end exactly 175 units below its resting y,
		// to three decimals.
		Program.Command("mouse 640 720");
		Program.Frames(0.5f);
		Assert.Equal(Up - 175, Hud.MapButton.transform.localPosition.y, 3);
		Program.Command("send MapButton OnClick");
		Assert.True(MapUIPanel.GetInstance().IsOpen());
		Program.Command("mouse 640 360");
		Program.Frames(0.5f);
		Program.Command("key M");
		Assert.False(MapUIPanel.GetInstance().IsOpen());
		Program.Frames(0.5f);

		// Each tuple is the key that opens a panel, the key that closes it and that panel's
		// IsOpen. M toggles the map, F5/F6 and F7/F8 pair up, and F3 and F4 both open the
		// load/save panel, which Escape closes.
		foreach ((string Open, string Close, System.Func<bool> IsOpen) K in new (string, string, System.Func<bool>)[] {
			("M", "M", MapUIPanel.GetInstance().IsOpen), ("F5", "F6", InventoryScreenPanel.GetInstance().IsOpen),
			("F7", "F8", TaskListPanel.GetInstance().IsOpen), ("F3", "Escape", LoadSavePanel.GetInstance().IsOpen),
			("F4", "Escape", LoadSavePanel.GetInstance().IsOpen) })
		{
			Program.Command("key " + K.Open);
			// The key string is the assert message, so a failure names the key at fault.
			Assert.True(K.IsOpen(), K.Open);
			Program.Command("key " + K.Close);
			Program.Frames(0.5f);
			Assert.False(K.IsOpen(), K.Close);
		}
	}

	[Fact]
	public void ExitCursorAndAlerts()
	{
		Stage.NewGame(() => ExitTests.Door("Door", new Vector3(3, 0, 3), "Elsewhere"));
		GameUIPanel Hud = (GameUIPanel)Object.FindObjectOfType(typeof(GameUIPanel));
		Stage.Point(new Vector3(3, 0.5f, 3));
		Program.Command("frames 1");
		// Over the door's hotspot the exit cursor shows and the normal cursor is hidden.
		Assert.True(Hud.ExitMouseCursor.gameObject.activeInHierarchy);
		Assert.False(Hud.MouseCursor.gameObject.activeInHierarchy);
		Program.Command("mouse 10 10");
		// Moving to the corner hides the exit cursor with no frames stepped in between.
		Assert.False(Hud.ExitMouseCursor.gameObject.activeInHierarchy);

		SaveGameData Data = SaveGameManager.GetInstance().GetCurrentData();
		Data.AddTask(PublicConstants.EpisodeTask.E1_FindTheatreAddress);
		Program.Command("frames 1");
		Assert.True(Hud.TaskIcon.gameObject.activeInHierarchy);
		// AddTask shows the task icon on the next frame, and 6.2 seconds later it has hidden
		// itself.
		Program.Frames(6.2f);
		Assert.False(Hud.TaskIcon.gameObject.activeInHierarchy);
		// The park is locked first so the UnlockLocation call, with true, changes its state. The
		// location icon then shows on the next frame.
		Data.LockLocation(PublicConstants.MapLocation.E1_Park);
		Data.UnlockLocation(PublicConstants.MapLocation.E1_Park, true);
		Program.Command("frames 1");
		Assert.True(Hud.LocationIcon.gameObject.activeInHierarchy);
	}
}
