/*
 * Drives the load/save panel from the title and in game against temporary data folders. It checks
 * the save XML and PNG thumbnail on disk, the overwrite and delete prompts, paging through the
 * slots, and everything a load restores. Boot restarts the program on a folder and stores it in
 * Dir, which SaveFile uses to build paths, so Boot must run before any SaveFile call. NewGame
 * boots a new temp folder and starts a game from the title. Boot's scene builder adds a lamp and a
 * door hotspot to Scene5, so disabled objects and hotspot states have something to restore.
 */
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

// Saving, loading and deleting games through the load/save panel, as the player does it.
public class SaveLoadTests
{
	/// <summary>
	/// Folder of the last Boot. SaveFile builds its paths from it, so it is set only once Boot has
	/// run.
	/// </summary>
	static string Dir;

	// Starts the program on a data folder, the mouse away from the belt; the game scene also holds a lamp and a door
	// hotspot with an examine action, as its scene file would.
	static void Boot(string Folder)
	{
		Dir = Folder;
		Fresh.Statics();
		Program.Start(Folder);
		// Every scene is built by Scenes.Build, and only Scene5 gets the extras. The door then
		// replaces HotspotManager's whole list.
		EngineLoop.SceneBuilder = Name =>
		{
			Scenes.Build(Name);
			if (Name != "Scene5") return;
			new GameObject("Lamp", typeof(Renderer));
			GameObject Door = new GameObject("Door", typeof(Hotspot), typeof(Collider), typeof(BedsideTableExamine));
			((HotspotManager)Object.FindObjectOfType(typeof(HotspotManager))).Hotspots = new[] { Door.GetComponent<Hotspot>() };
		};
		Program.Command("mouse 640 360");
		Program.Frames(1f);
	}

	static void NewGame()
	{
		Boot(Directory.CreateTempSubdirectory("saves").FullName);
		Program.Command("send NewGameButton OnClick");
		Program.Frames(1f);
	}

	static LoadSaveGameButton Slot(int i) { return LoadSavePanel.GetInstance().Items[i]; }
	/// <summary>
	/// Slot i maps to Save{i}.xml, or to the thumbnail with Ext ".png". For example, SaveFile(2,
	/// ".png") is Dir/Save2.png.
	/// </summary>
	static string SaveFile(int i, string Ext = ".xml") { return System.IO.Path.Combine(Dir, "Save" + i + Ext); }

	[Fact]
	public void SaveWritesTheGameAndAThumbnail()
	{
		NewGame();
		Program.Command("key F4");
		// Clicking Items2 writes Save2.xml and Save2.png, and the slot's label becomes "Save 2".
		Program.Command("send Items2 OnClick");
		Program.Frames(2f);

		XmlDocument X = new XmlDocument();
		X.Load(SaveFile(2));
		// The root's children must appear in exactly this order.
		Assert.Equal("Flags Tasks MapLocations Inventory Location Scenes Characters Log",
			string.Join(" ", X.DocumentElement.ChildNodes.Cast<XmlNode>().Select(N => N.Name)));
		Assert.Equal("Scene5", X.SelectSingleNode("/SavedGame/Location/@Scene").Value);
		Texture2D Thumb = new Texture2D(1, 1, TextureFormat.RGB24, false);
		Assert.True(Thumb.LoadImage(File.ReadAllBytes(SaveFile(2, ".png"))));
		// The thumbnail is an eighth of the screen each way: a 1280x720 screen gives 160x90.
		Assert.Equal((Screen.width / 8, Screen.height / 8), (Thumb.width, Thumb.height));
		Assert.Equal("Save 2", Slot(2).Label2.text);
	}

	[Fact]
	public void SavingOnAUsedSlotAsksFirst()
	{
		NewGame();
		Program.Command("key F4");
		Program.Command("send Items0 OnClick");
		Program.Frames(2f);
		// The file is rewritten by hand so the test can tell whether the next save touched it.
		File.WriteAllText(SaveFile(0), "<SavedGame />");
		Program.Command("send Items0 OnClick");
		Assert.True(LoadSavePanel.GetInstance().OverwriteLabel.gameObject.activeInHierarchy);
		// No keeps the hand-written content. Yes then replaces it with a real save of Scene5.
		Program.Command("send NoButton OnClick");
		Program.Frames(2f);
		Assert.Equal("<SavedGame />", File.ReadAllText(SaveFile(0)));

		Program.Command("send Items0 OnClick");
		Program.Command("send YesButton OnClick");
		Program.Frames(2f);
		Assert.Contains("<Location Scene=\"Scene5\"", File.ReadAllText(SaveFile(0)));
	}

	[Fact]
	public void LoadFromTheTitleSetsTheSavedSceneUp()
	{
		NewGame();
		// Changes one item of each saved section: a flag, a task and sub-task, an item, a map
		// lock, a disabled object, the door hotspot and its examine action, a log entry and the
		// player's position.
		SaveGameData D = SaveGameManager.GetInstance().GetCurrentData();
		Hotspot Door = HotspotManager.GetInstance().GetHotspot("Door");
		D.SetFlag(PublicConstants.EpisodeFlag.E1_MelIsInCharge, true);
		D.AddTask(PublicConstants.EpisodeTask.E1_FindTheatreMap);
		D.AddSubTask(PublicConstants.EpisodeTask.E1_FindTheatreMap, PublicConstants.EpisodeSubTask.E1_ProcessSDCard2);
		D.AddItemToInventory(PublicConstants.ItemType.E1_Apple);
		D.LockLocation(PublicConstants.MapLocation.E1_Theatre);
		D.DisableGameObject("Lamp");
		D.DisableHotspot(Door);
		D.DisableHotspotExamineAction(Door);
		D.LogExamine("Door");
		PlayerCharacter.GetCurrentCharacter().transform.position = new Vector3(3, 0, 4);
		// Saves from the pause menu: Escape, the save button, then slot 1.
		Program.Command("key Escape");
		Program.Command("send SaveGameButton OnClick");
		Program.Command("send Items1 OnClick");
		Program.Frames(2f);

		// Booting the same folder again starts at the title with that save on disk.
		Boot(Dir);
		Program.Command("send LoadGameButton OnClick");
		// The slot's preview is loaded from the thumbnail, which is an eighth of the screen wide.
		Assert.Equal(Screen.width / 8, Slot(1).Preview.mainTexture.width);
		Program.Command("send Items1 OnClick");
		Program.Frames(3f);

		Assert.Equal("Scene5", Application.loadedLevelName);
		D = SaveGameManager.GetInstance().GetCurrentData();
		Assert.True(D.GetFlag(PublicConstants.EpisodeFlag.E1_MelIsInCharge));
		Assert.Equal(PublicConstants.TaskState.Active, D.GetSubTaskState(PublicConstants.EpisodeTask.E1_FindTheatreMap, PublicConstants.EpisodeSubTask.E1_ProcessSDCard2));
		Assert.True(D.DoesInventoryContain(PublicConstants.ItemType.E1_Apple));
		Assert.True(D.IsMapLocationLocked(PublicConstants.MapLocation.E1_Theatre));
		// There is exactly one log entry, the door examine.
		Assert.Single(D.GetLog());
		Assert.False(GameObject.Find("Lamp").renderer.enabled);
		Door = HotspotManager.GetInstance().GetHotspot("Door");
		Assert.False(Door.enabled);
		Assert.False(Door.HasDefaultAction());
		Assert.Equal(new Vector3(3, 0, 4), PlayerCharacter.GetCurrentCharacter().transform.position);
		Assert.False(LoadingScreen.GetInstance().IsActive());

		// The stick walks the player on from where the save put him.
		ProfileManager.GetInstance().SetControls(ProfileManager.ControlType.Controller);
		try
		{
			// Thirty Horizontal axis commands move the player about one unit along x, from 3 to
			// between 3.9 and 4.1.
			for (int i = 0; i < 30; i++)
				Program.Command("axis Horizontal 1");
			Assert.InRange(PlayerCharacter.GetCurrentCharacter().transform.position.x, 3.9f, 4.1f);
		}
		finally
		{
			// Controls go back to point-and-click in finally, so a failed assertion doesn't leave
			// the pad on.
			ProfileManager.GetInstance().SetControls(ProfileManager.ControlType.PointAndClick);
		}
	}

	[Fact]
	public void DeleteAsksThenRemovesBothFiles()
	{
		Boot(Directory.CreateTempSubdirectory("saves").FullName);
		File.WriteAllText(SaveFile(0), "<SavedGame />");
		// An empty PNG sits beside the XML, and the delete must remove both files.
		File.WriteAllText(SaveFile(0, ".png"), "");
		Program.Command("send LoadGameButton OnClick");
		Program.Command("send DeleteButtons0 OnClick");
		Assert.True(LoadSavePanel.GetInstance().DeleteLabel.gameObject.activeInHierarchy);
		Assert.True(File.Exists(SaveFile(0)));
		Program.Command("send YesButton OnClick");
		Program.Frames(2f);
		Assert.False(File.Exists(SaveFile(0)) || File.Exists(SaveFile(0, ".png")));
		Assert.Equal("No Save", Slot(0).Label2.text);
		// Once the slot holds no save, its delete button is hidden.
		Assert.False(LoadSavePanel.GetInstance().DeleteButtons[0].gameObject.activeSelf);
	}

	[Fact]
	public void UpAndDownPageThroughTheNinetyNineSlots()
	{
		Boot(Directory.CreateTempSubdirectory("saves").FullName);
		// With only slot 98 saved, the panel opens on the page holding it. The first visible slot
		// is 94 and the fifth reads "Save 98", so five slots show per page. Down stays at 94
		// because 98 is the last slot (0 to 98).
		File.WriteAllText(SaveFile(98), "<SavedGame />");
		Program.Command("send LoadGameButton OnClick");
		Assert.Equal((94, "Save 98"), (Slot(0).GetIndex(), Slot(4).Label2.text));
		Program.Command("send DownButton OnClick");
		Assert.Equal(94, Slot(0).GetIndex());
		// A hundred presses is more than enough, since Up stops at the first page, slots 0 to 4.
		for (int i = 0; i < 100; i++)
			Program.Command("send UpButton OnClick");
		Assert.Equal((0, 4), (Slot(0).GetIndex(), Slot(4).GetIndex()));
	}

	[Fact]
	public void ASlotThatHoldsNoSaveIsReportedAndThePanelGoesOn()
	{
		Boot(Directory.CreateTempSubdirectory("saves").FullName);
		// Slot 0 holds a root other than SavedGame, and slot 1 is deleted after the panel has
		// listed it. Both loads must log a failure, raise no exception and leave the panel open.
		File.WriteAllText(SaveFile(0), "<Profile />");
		File.WriteAllText(SaveFile(1), "<SavedGame />");
		string Log = "";
		Application.RegisterLogCallback((Text, Trace, Type) => Log += Text + "\n");
		Program.Command("send LoadGameButton OnClick");
		Program.Command("send Items0 OnClick");
		Program.Frames(2f);
		File.Delete(SaveFile(1));
		Program.Command("send Items1 OnClick");
		Program.Frames(2f);

		Assert.Contains("Cannot Load SavedGame :0", Log);
		Assert.Contains("Cannot Load SavedGame :1", Log);
		Assert.DoesNotContain("Exception", Log);
		Assert.True(LoadSavePanel.GetInstance().IsOpen());
		Assert.False(LoadingScreen.GetInstance().IsActive());
	}

	// A label button of the panel, as a scene file holds one: hovers that end mid-bounce leave its sprite as it was.
	[Fact]
	public void ALabelButtonHoveredOnAndOffKeepsItsSize()
	{
		Boot(Directory.CreateTempSubdirectory("saves").FullName);
		GameObject Button = new GameObject("LabelButton", typeof(UIImageButton));
		Transform Sprite = new GameObject("Sprite", typeof(UISprite)).transform;
		Sprite.parent = Button.transform;
		Button.AddComponent<LoadSaveLabelButton>();
		// Three cycles of hover on, three frames, hover off. Each hover ends mid-bounce, yet the
		// sprite must end at scale one.
		for (int i = 0; i < 3; i++)
		{
			Program.Command("send LabelButton OnHover true");
			Program.Command("frames 3");
			Program.Command("send LabelButton OnHover false");
		}
		Assert.Equal(Vector3.one, Sprite.localScale);
	}
}
