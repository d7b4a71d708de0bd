/*
 * Tests that an exit hotspot walks the player to it and loads the scene it names, and that a scene
 * loaded from the save hides or shows objects by the save's flags. Both tests replace
 * EngineLoop.SceneBuilder so extra objects are added while the next scene is built.
 */
using UnityEngine;
using Xunit;

// Exits and entrances between scenes, and a scene set up from the flags of the save.
public class ExitTests
{
	// An exit hotspot on the floor, a unit box, put in the scene being built as its file would.
	internal static Hotspot Door(string Name, Vector3 At, string Level)
	{
		GameObject Go = new GameObject(Name, typeof(Hotspot), typeof(Collider), typeof(HighlightableObject));
		// Raised by half a unit so the unit box stands on the floor.
		Go.transform.position = At + new Vector3(0, 0.5f, 0);
		BedroomDoorExit Exit = Go.AddComponent<BedroomDoorExit>();
		Exit.Action = HotspotAction.ActionType.Exit;
		Exit.LevelToLoad = Level;
		Hotspot Spot = Go.GetComponent<Hotspot>();
		Spot.DisplayName = Name;
		HotspotManager M = (HotspotManager)Object.FindObjectOfType(typeof(HotspotManager));
		// Hotspots may be null before any hotspot is added, so an empty array is used then.
		M.Hotspots = new System.Collections.Generic.List<Hotspot>(M.Hotspots ?? new Hotspot[0]) { Spot }.ToArray();
		return Spot;
	}

	[Fact]
	public void AnExitWalksThereAndThePlayerEntersTheNextSceneFromIt()
	{
		Vector3 At = new Vector3(2, 0, 3);
		Stage.NewGame(() => Door("Door", At, "Bedroom"));
		// The Bedroom scene is built as usual, then gets an entrance for arrivals from Scene5; the
		// scene's first entrance is kept.
		EngineLoop.SceneBuilder = Name =>
		{
			Scenes.Build(Name);
			EntrancePoint From = new GameObject("FromLivingRoom").AddComponent<EntrancePoint>();
			From.FromScene = "Scene5";
			From.transform.position = new Vector3(-6, 0, 2);
			EntrancePointManager M = (EntrancePointManager)Object.FindObjectOfType(typeof(EntrancePointManager));
			M.Entrances = new[] { M.Entrances[0], From };
		};
		Vector3 Left = Vector3.zero;
		// The player's position when loading starts shows where the walk ended.
		Callback<string> Loading = L => Left = PlayerCharacter.GetCurrent().transform.position;
		Messenger<string>.AddListener(MessengerMessageType.LoadingLevel, Loading);
		Stage.Click(At, 9f);
		// Removed so the listener does not fire in later scenes.
		Messenger<string>.RemoveListener(MessengerMessageType.LoadingLevel, Loading);

		Assert.Equal("Bedroom", Application.loadedLevelName);
		Assert.True(Vector3.Distance(Left, At) < 1f, Left.ToString());
		Assert.Equal(new Vector3(-6, 0, 2), PlayerCharacter.GetCurrent().transform.position);
	}

	[Fact]
	public void TakenItemsStayHiddenAndFlagsSetTheScene()
	{
		StartTests.NewGame();
		SaveGameData Data = SaveGameManager.GetInstance().GetCurrentData();
		// The flags are set before the load, so the scene is set up from them when it is built.
		Data.SetFlag(PublicConstants.EpisodeFlag.E1_FloorTileRemoved, true);
		Data.SetFlag(PublicConstants.EpisodeFlag.E1_ThermostatTurnedUp, true);
		Data.SetFlag(PublicConstants.EpisodeFlag.E1_TakenPlunger, true);
		TakeableItem Plunger = null, Napkin = null;
		WarmAirRising Air = null;
		EngineLoop.SceneBuilder = Name =>
		{
			Scenes.Build(Name);
			Plunger = new GameObject("Plunger", typeof(Renderer)).AddComponent<TakeableItem>();
			Napkin = new GameObject("Napkin", typeof(Renderer)).AddComponent<TakeableItem>();
			// Napkin is tied to a flag that is set, so it must start hidden, while Plunger stays
			// shown.
			Napkin.Flag = PublicConstants.EpisodeFlag.E1_TakenPlunger;
			Air = new GameObject("Air", typeof(Renderer), typeof(WarmAirRising)).GetComponent<WarmAirRising>();
		};
		LoadingScreen.GetInstance().LoadLevel("Basement");
		Program.Frames(3f);
		Assert.Equal("Basement", Application.loadedLevelName);
		Assert.True(Air.renderer.enabled);
		Assert.False(Napkin.renderer.enabled);
		Assert.True(Plunger.renderer.enabled);
	}
}
