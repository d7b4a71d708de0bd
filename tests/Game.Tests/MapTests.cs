/*
 * Checks the map panel against the save's unlocked locations: which location buttons show and
 * which are enabled, the hovered location's name, closing by the exit button, and travel by
 * clicking a location once the map has been forced. Button looks up a panel button by its
 * location. The setup gives the apartment's button Scene5 as an alternative scene.
 */
using UnityEngine;
using Xunit;
using Location = PublicConstants.MapLocation;

// The map: the unlocked locations of the save, their names on hover, travel by a click, and a map forced open.
public class MapTests
{
	static MapLocationButton Button(Location L)
	{
		// Returns null when no button has that location, and the caller's next call then throws.
		return System.Array.Find(MapUIPanel.GetInstance().Buttons, B => B.Location == L);
	}

	[Fact]
	public void ShowsTheUnlockedLocationsNamesThemAndTravels()
	{
		Stage.NewGame(() =>
		{
			// The apartment's button also stands for this scene, as a scene file would set it.
			MapUIPanel Map = ((UIManager)Object.FindObjectOfType(typeof(UIManager))).UIPrefab.GetComponentsInChildren<MapUIPanel>(true)[0];
			System.Array.Find(Map.Buttons, B => B.Location == Location.E1_KyleAndMelApartment).AlternativeScenes = new[] { "Scene5" };
		});
		SaveGameData Data = SaveGameManager.GetInstance().GetCurrentData();
		Data.UnlockLocation(Location.E1_KyleAndMelApartment);
		Data.UnlockLocation(Location.E1_Park);
		Program.Command("key M");
		Assert.True(MapUIPanel.GetInstance().IsOpen());
		Assert.True(Button(Location.E1_Park).GetButton().isEnabled);
		// The apartment is unlocked and shown but disabled, since Scene5, the scene in play, is
		// one of its scenes. The hospital is not unlocked, so it is hidden.
		Assert.False(Button(Location.E1_KyleAndMelApartment).GetButton().isEnabled);
		Assert.True(Button(Location.E1_KyleAndMelApartment).gameObject.activeInHierarchy);
		Assert.False(Button(Location.E1_Hospital).gameObject.activeInHierarchy);

		Program.Command("send E1_Park OnHover true");
		Assert.Equal("Park", MapUIPanel.GetInstance().CurrentLocationLabel.text);
		Assert.True(MapUIPanel.GetInstance().CurrentLocationLabel.gameObject.activeInHierarchy);
		Program.Command("send ExitButton OnClick");
		Assert.False(MapUIPanel.GetInstance().IsOpen());
		Program.Frames(0.5f);

		// TriggerMap(true) hides the exit button on the next frame.
		ActionQueueManager.GetInstance().TriggerMap(true);
		Program.Command("frames 1");
		Assert.False(MapUIPanel.GetInstance().ExitButton.gameObject.activeInHierarchy);
		Program.Command("key M");
		Assert.True(MapUIPanel.GetInstance().IsOpen());
		// Clicking the park loads the E1_Park level within 3 seconds of frames.
		Program.Command("send E1_Park OnClick");
		Program.Frames(3f);
		Assert.Equal("E1_Park", Application.loadedLevelName);
	}
}
