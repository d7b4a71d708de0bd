/*
 * Each test builds a new game with Stage.NewGame, adds hotspots or scene settings inside its setup
 * callback, then drives the game with clicks, pointing and frames. Results are read from
 * Reader.Lines, from strings gathered by Listen, from the save data and from the log Stage.Log
 * returns. Talk and Opening build scene objects the way a scene file would, and Scene finds the
 * SceneManager being built.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Conversations read from graph files (Graphs/): menus, conditions, the state they change, exits, the scene's
// opening conversation, idle hints, voice timing, lockdown, and a graph the reader does not understand.
public class ConversationTests
{
	/// <summary>
	/// Two floor spots, mirrored in x, for tests that need two hotspots apart.
	/// </summary>
	static readonly Vector3 At = new Vector3(2, 0, 2), Elsewhere = new Vector3(-2, 0, 2);

	/// <summary>
	/// The hotspot's Speak action runs Graph as a SimpleConversation.
	/// </summary>
	static Hotspot Talk(string Name, Vector3 Where, string Graph)
	{
		return Stage.Hotspot(Name, Where, (typeof(SimpleConversation), HotspotAction.ActionType.Speak, Graph));
	}

	// The scene being built: its scripts are not awake yet, so GetInstance still answers the last scene's.
	static SceneManager Scene()
	{
		return (SceneManager)Object.FindObjectOfType(typeof(SceneManager));
	}

	// One of the scene's opening conversations, for when the flags named are all set.
	static ConversationInfo Opening(string Graph, params string[] Flags)
	{
		ConversationInfo Info = new GameObject(Graph, typeof(ConversationInfo)).GetComponent<ConversationInfo>();
		Info.ConversationText = Stage.Graph(Graph);
		Info.TriggerConditions = Flags;
		// One value per flag, each true, so the arrays line up by index; with no flags both are
		// empty.
		Info.TriggerValues = Flags.Select(F => true).ToArray();
		return Info;
	}

	/// <summary>
	/// The listener stays attached, so the list keeps growing as messages arrive and is read after
	/// the frames have run.
	/// </summary>
	static List<string> Listen(MessengerMessageType Type)
	{
		List<string> Heard = new List<string>();
		Messenger<string>.AddListener(Type, S => Heard.Add(S));
		return Heard;
	}

	[Fact]
	public void AMenuShowsItsValidChoicesAndTheChosenOneLeadsOn()
	{
		Stage.NewGame(() => Talk("Stranger", At, "Menu.txt"));
		Stage.Click(At, 2f);
		ConversationMenuItem[] Items = (ConversationMenuItem[])Object.FindObjectsOfType(typeof(ConversationMenuItem));
		// Only the choices the menu shows exist as items, so their labels give the valid choices.
		Assert.Equal(new[] { "Ask", "Leave" }, Items.Select(I => I.GetComponent<UILabel>().text));

		// Items[0] is Ask, per the assertion above; the message stands in for a click on the item.
		Items[0].gameObject.SendMessage("OnClick");
		Program.Frames(3f);
		Assert.Equal(new[] { "What now?", "Who are you?", "A hero." }, Reader.Lines);
		// Once a choice is made, no menu item is left.
		Assert.Empty(Object.FindObjectsOfType(typeof(ConversationMenuItem)));
	}

	[Fact]
	public void OneConditionPanelCanGuardTwoMenuItems()
	{
		Stage.NewGame(() => Talk("Safe", At, "SharedCondition.txt"));
		Stage.Click(At, 2f);
		ConversationMenuItem[] Items = (ConversationMenuItem[])Object.FindObjectsOfType(typeof(ConversationMenuItem));
		Assert.Equal(new[] { "Ask" }, Items.Select(I => I.GetComponent<UILabel>().text));
	}

	[Fact]
	public void AConversationChangesTheGameAndALaterOneBranchesOnIt()
	{
		Hotspot Lever = null;
		Stage.NewGame(() => { Lever = Talk("Lever", At, "Lever.txt"); Talk("Door", Elsewhere, "Door.txt"); });
		List<string> Tasks = Listen(MessengerMessageType.TaskAdded), Places = Listen(MessengerMessageType.NewMapLocationUnlocked);
		// Door, then Lever, then Door again: the first and last Door lines differ only because of
		// what Lever changed.
		Stage.Click(Elsewhere, 2f);
		Stage.Click(At, 2f);
		Stage.Click(Elsewhere, 2f);
		Assert.Equal(new[] { "Not yet.", "Done.", "All set." }, Reader.Lines);

		SaveGameData Data = SaveGameManager.GetInstance().GetCurrentData();
		Assert.True(Data.GetFlag(PublicConstants.EpisodeFlag.E1_BlindsAreOpen));
		Assert.True(Data.DoesInventoryContain(PublicConstants.ItemType.E1_Apple));
		Assert.True(Data.IsTaskResolved(PublicConstants.EpisodeTask.E1_FindTheatreMap));
		// The task and the map location are each announced once.
		Assert.Single(Tasks);
		Assert.False(Data.IsMapLocationLocked(PublicConstants.MapLocation.E1_Park));
		Assert.Single(Places);
		// Both the hotspot and its collider are off, so the lever can no longer be clicked.
		Assert.False(Lever.enabled || Lever.collider.enabled);

		// The belt shows the item when it opens at the bottom of the screen.
		Program.Command("mouse 640 2");
		Program.Frames(2f);
		Assert.Equal(PublicConstants.ItemType.E1_Apple, InventoryPanel.GetInstance().ItemHolders[3].GetItem());
	}

	// The graph is read before the lamp is made.
	[Fact]
	public void DisableObjectHidesAnObjectMadeAfterTheGraphWasRead()
	{
		Stage.NewGame(() => { });
		// Begin only queues the graph, so the lamp is made after the graph is read but before any
		// frame plays it.
		CharacterTests.Begin("DisableLamp.txt");
		GameObject Lamp = new GameObject("Lamp");
		Program.Frames(1f);
		Assert.False(Lamp.activeSelf);
	}

	// The graph is read while the lamp is inactive; it is active, unlit, when the conversation plays.
	[Fact]
	public void EnableObjectShowsAnObjectThatWasInactiveWhenTheGraphWasRead()
	{
		GameObject Lamp = null;
		Stage.NewGame(() => { Lamp = new GameObject("Lamp", typeof(Renderer)); Lamp.SetActive(false); });
		CharacterTests.Begin("EnableLamp.txt");
		// The lamp is made active with its renderer off after the graph was read, so only the node
		// can turn the renderer back on.
		Lamp.SetActive(true);
		Lamp.renderer.enabled = false;
		Program.Frames(1f);
		Assert.True(Lamp.renderer.enabled);
	}

	[Fact]
	public void TriggerExitLoadsTheSceneWhenTheConversationEnds()
	{
		Stage.NewGame(() => Talk("Gate", At, "Exit.txt"));
		List<string> Heard = Listen(MessengerMessageType.PreparingToLoadLevel);
		// End goes into the same list as the scene name, so the order shows whether the
		// conversation ends before loading starts.
		Messenger<bool>.AddListener(MessengerMessageType.EndConversation, B => Heard.Add("End"));
		Stage.Click(At, 4f);
		Assert.Equal(new[] { "Let's go." }, Reader.Lines);
		Assert.Equal(new[] { "End", "Scene1" }, Heard);
		Assert.Equal("Scene1", Application.loadedLevelName);
	}

	[Fact]
	public void TheOpeningConversationIsTheFirstWhoseConditionsHold()
	{
		// Entries are tried in order, so the first entry's flag decides whether the second one
		// plays.
		Stage.NewGame(() => Scene().OpeningConversations = new[] { Opening("Blinds.txt", "E1_BlindsAreOpen"), Opening("Opening.txt") });
		Program.Frames(2f);
		Assert.Equal(new[] { "Morning." }, Reader.Lines);
	}

	[Fact]
	public void TheIdleHintPlaysOnlyWhenTheHelpSettingAllowsIt()
	{
		Stage.NewGame(() => ((IdleMonitor)Object.FindObjectOfType(typeof(IdleMonitor))).HintConversation = Stage.Graph("Hint.txt"));
		// With help off, 22 idle seconds bring no hint; after switching to Reminder, 20 more
		// seconds do.
		ProfileManager.GetInstance().SetHelp(ProfileManager.HelpType.None);
		Program.Frames(22f);
		Assert.Empty(Reader.Lines);

		ProfileManager.GetInstance().SetHelp(ProfileManager.HelpType.Reminder);
		Program.Frames(20f);
		Assert.Equal(new[] { "Try the box." }, Reader.Lines);
	}

	[Fact]
	public void ALineLastsAsLongAsItsVoiceAndAClickSkipsIt()
	{
		Stage.NewGame(() => Stage.Hotspot("Box", At, (typeof(SimpleConversation), HotspotAction.ActionType.Examine, "ExamineBox.txt")));
		// Three seconds of silence: 8000 one-byte samples a second.
		System.IO.Directory.CreateDirectory(Application.streamingAssetsPath);
		using (System.IO.BinaryWriter W = new System.IO.BinaryWriter(System.IO.File.Create(Application.streamingAssetsPath + "/Box1.wav")))
		{
			W.Write("RIFF".ToCharArray()); W.Write(36 + 24000); W.Write("WAVEfmt ".ToCharArray());
			W.Write(16); W.Write((short)1); W.Write((short)1); W.Write(8000); W.Write(8000); W.Write((short)1); W.Write((short)8);
			W.Write("data".ToCharArray()); W.Write(24000); W.Write(new byte[24000]);
		}
		// The three-second voice holds the first line; the click half a second later moves to the
		// next one early.
		Stage.Click(At, 2f);
		Assert.Equal(new[] { "A plain box." }, Reader.Lines);
		Program.Command("click");
		Program.Frames(0.5f);
		Assert.Equal(new[] { "A plain box.", "Nothing inside." }, Reader.Lines);
	}

	// A lip-sync name without a slash is a clip that the character already has.
	[Fact]
	public void ALineLipSyncsToAClipTheCharacterAlreadyHas()
	{
		Stage.NewGame(() => CharacterTests.PlayerObject().animation.AddClip(new AnimationClip { name = "Talk", length = 1f }, "Talk"));
		CharacterTests.Play("LegacyLipSync.txt");
		Assert.Equal(new[] { "Hello." }, Reader.Lines);
	}

	[Fact]
	public void ALockedDownPlayerHearsTheLockdownConversationUnlessItIsBypassed()
	{
		Stage.NewGame(() =>
		{
			// The lockdown sits on the player's object and holds its own graph.
			CharacterLockdown Lock = ((Component)Object.FindObjectOfType(typeof(PlayerCharacter))).gameObject.AddComponent<CharacterLockdown>();
			Lock.LockdownConversationText = Stage.Graph("Lockdown.txt");
			Talk("Guard", At, "Guard.txt");
			Talk("Box", Elsewhere, "ExamineBox.txt");
		});
		// Guard is clicked on both sides of the box, so each try at Guard can be checked against
		// the box's line in between.
		Stage.Click(At, 2f);
		Stage.Click(Elsewhere, 2f);
		Stage.Click(At, 2f);
		Assert.Equal(new[] { "Stay.", "Not now.", "Stay." }, Reader.Lines);
	}

	[Fact]
	public void AnUnknownFirstPanelIsReportedNothingPlaysAndTheGameGoesOn()
	{
		string Log = Stage.Log(() =>
		{
			// Unknown.txt is used both as the opening conversation and on Odd, so both the start
			// and a click meet the unknown panel.
			Stage.NewGame(() => { Scene().OpeningConversations = new[] { Opening("Unknown.txt") }; Talk("Box", At, "ExamineBox.txt"); Talk("Odd", Elsewhere, "Unknown.txt"); });
			// Points half a unit above At to hover Box.
			Stage.Point(At + new Vector3(0, 0.5f, 0));
			Program.Frames(0.5f);
			Assert.Empty(Reader.Lines);
			// The hover label still works after the opening conversation failed.
			Assert.Equal("Box", HotspotPanel.GetInstance().HotspotDisplayNameLabel.text);
			// Odd is clicked first; Box must still play its full graph afterwards.
			Stage.Click(Elsewhere, 1f);
			Stage.Click(At, 3f);
		});
		// The log must hold the report of the unknown node type, the null first node and the
		// caught exception.
		Assert.Contains("Unknown ConversationNode Type: Teleport", Log);
		Assert.Contains("FirstNode Is Null!", Log);
		Assert.Contains("Exception: System.NullReferenceException", Log);
		Assert.Equal(new[] { "A plain box.", "Nothing inside." }, Reader.Lines);
	}
}
