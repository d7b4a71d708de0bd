/*
 * Checks pointing at hotspots, clicking them, walking and turning to them, and the radial verb
 * wheel, all through a running game scene. Each test starts its own game with Stage.NewGame, whose
 * callback adds hotspots. Each hotspot is given as tuples of a conversation script type, an action
 * type and a graph file. The test then steps time with Program.Frames or Program.Command and
 * asserts on the HotspotPanel, HotspotManager, RadialMenuPanel and SaveGameManager instances and
 * on the lines gathered in Reader.Lines.
 */
using UnityEngine;
using Xunit;

// Pointing at hotspots, clicking them, the verb wheel and the queue of walking, turning and talking.
public class HotspotTests
{
	/// <summary>
	/// The tests place their hotspot here. Pointing at it, or 0.5 above it, puts the pointer over
	/// that hotspot.
	/// </summary>
	static readonly Vector3 At = new Vector3(2, 0, 2);

	/// <summary>
	/// Reads the non-public instance field flashing of the hotspot's HighlightableObject by
	/// reflection and unboxes it. If the field is renamed, GetField returns null and this call
	/// throws.
	/// </summary>
	static bool Flashing(Hotspot H)
	{
		return (bool)typeof(HighlightableObject).GetField("flashing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.GetValue(H.GetComponent<HighlightableObject>());
	}

	[Fact]
	public void PointingAtAHotspotShowsItsNameAndHighlightsIt()
	{
		// Box starts null and is only set inside the setup callback, so it can be used only after
		// Stage.NewGame has run that callback.
		Hotspot Box = null;
		Stage.NewGame(() => Box = Stage.Hotspot("Box", At, (typeof(SimpleConversation), HotspotAction.ActionType.Examine, "ExamineBox.txt")));
		UILabel Name = HotspotPanel.GetInstance().HotspotDisplayNameLabel;
		Stage.Point(At);
		Program.Frames(0.5f);
		Assert.True(Name.gameObject.activeInHierarchy);
		Assert.Equal("Box", Name.text);
		Assert.True(Flashing(Box));
		Assert.Same(Box, HotspotManager.GetInstance().GetHighlightedHotspot());

		// (-3,0,0) has no hotspot, so leaving the box must undo all three: the label is hidden,
		// the flash is off and nothing is highlighted.
		Stage.Point(new Vector3(-3, 0, 0));
		Program.Frames(0.5f);
		Assert.False(Name.gameObject.activeInHierarchy);
		Assert.False(Flashing(Box));
		Assert.Null(HotspotManager.GetInstance().GetHighlightedHotspot());
	}

	// The pad picks a hotspot; the pointer passing over another one and off it leaves the picked one's name up.
	[Fact]
	public void PassingOverAnotherHotspotKeepsThePickedOnesName()
	{
		Stage.NewGame(() =>
		{
			Stage.Hotspot("Box", At, (typeof(SimpleConversation), HotspotAction.ActionType.Examine, "ExamineBox.txt"));
			Stage.Hotspot("Crate", new Vector3(-2, 0, 2), (typeof(SimpleConversation), HotspotAction.ActionType.Examine, "ExamineBox.txt"));
		});
		// With controller controls, Button3 lets the pad pick one of the two hotspots. The test
		// does not assume which one, so it records the shown name instead of expecting Box.
		ProfileManager.GetInstance().SetControls(ProfileManager.ControlType.Controller);
		Program.Command("button Button3");
		UILabel Name = HotspotPanel.GetInstance().HotspotDisplayNameLabel;
		string Shown = Name.text;
		Assert.True(Name.gameObject.activeInHierarchy);
		// Points 0.5 above whichever hotspot was not picked: Crate at (-2,0,2) if Box is
		// highlighted, otherwise Box at At.
		Stage.Point(HotspotManager.GetInstance().GetHighlightedHotspot().DisplayName == "Box" ? new Vector3(-2, 0.5f, 2) : At + new Vector3(0, 0.5f, 0));
		Program.Frames(0.5f);
		// (0,0,-3) is off both hotspots, so the pointer has entered and left the other one before
		// the label is checked again.
		Stage.Point(new Vector3(0, 0, -3));
		Program.Frames(0.5f);
		Assert.True(Name.gameObject.activeInHierarchy);
		Assert.Equal(Shown, Name.text);
	}

	[Fact]
	public void ExamineWalksThereTurnsAndPlaysTheLinesInOrder()
	{
		// GetCloseConversation is used here, and the checks below expect walking first, with the
		// lines only after the player arrives and turns.
		Stage.NewGame(() => Stage.Hotspot("Box", At, (typeof(GetCloseConversation), HotspotAction.ActionType.Examine, "ExamineBox.txt")));
		Transform Player = PlayerCharacter.GetCurrentCharacter().transform;
		// Straight after the click the player is Walking and no line has been read yet, so the
		// conversation waits for the walk to end.
		Stage.Click(At, 1f);
		Assert.Equal(CharacterState.State.Walking, PlayerCharacter.GetCurrentCharacter().GetCurrentState());
		Assert.Empty(Reader.Lines);

		Program.Frames(5f);
		// The offset is flattened to the ground so height differences don't count. Under 0.2 units
		// counts as arrived, and a dot product above 0.999 means facing the box within about 2.6
		// degrees (acos 0.999).
		Vector3 ToBox = At - Player.position;
		ToBox.y = 0;
		Assert.True(ToBox.magnitude < 0.2f, Player.position.ToString());
		Assert.True(Vector3.Dot(Player.forward, ToBox.normalized) > 0.999f, Player.forward.ToString());
		Assert.Equal(new[] { "A plain box.", "Nothing inside." }, Reader.Lines);
		// The first log entry must be of type Examine, so the examine is logged when it plays.
		Assert.Equal(SaveGameLogEntry.LogEntryType.Examine, SaveGameManager.GetInstance().GetCurrentData().GetLog()[0].Type);
	}

	[Fact]
	public void SeveralActionsOpenTheWheelAndUsePlaysTheUseConversation()
	{
		// Two actions on one hotspot (Examine and Use) make the click open the wheel instead of
		// acting at once.
		Stage.NewGame(() => Stage.Hotspot("Crate", At, (typeof(SimpleConversation), HotspotAction.ActionType.Examine, "ExamineBox.txt"),
			(typeof(SimpleConversation), HotspotAction.ActionType.Use, "UseCrate.txt")));
		Stage.Click(At, 1f);
		Assert.True(RadialMenuPanel.GetInstance().Panel.gameObject.activeInHierarchy);
		// GameObject.Find only returns active objects, so this shows the Examine button is up and
		// the Speak button is not, since the crate has no speak action.
		Assert.NotNull(GameObject.Find("Examine"));
		Assert.Null(GameObject.Find("Speak"));

		Program.Command("send Use OnPress true");
		Program.Frames(3f);
		Assert.False(RadialMenuPanel.GetInstance().Panel.gameObject.activeInHierarchy);
		Assert.Equal(new[] { "It won't budge." }, Reader.Lines);
		// Assert.Single also proves nothing else was logged: exactly one Use entry, whose Data1 is
		// the hotspot's name.
		SaveGameLogEntry Entry = Assert.Single(SaveGameManager.GetInstance().GetCurrentData().GetLog());
		Assert.Equal(SaveGameLogEntry.LogEntryType.Use, Entry.Type);
		Assert.Equal("Crate", Entry.Data1);
	}

	// The second time the wheel opens its verbs wake up after it has opened: a verb pointed at before then, and left
	// after, keeps its size.
	[Fact]
	public void AVerbPointedAtWhileTheWheelOpensKeepsItsSize()
	{
		Stage.NewGame(() => Stage.Hotspot("Crate", At, (typeof(SimpleConversation), HotspotAction.ActionType.Examine, "ExamineBox.txt"),
			(typeof(SimpleConversation), HotspotAction.ActionType.Use, "UseCrate.txt")));
		// Held before the clicks so the scale checks can read the Use button's sprite and BG1.
		RadialMenuButton Use = RadialMenuPanel.GetInstance().UseButton;
		// The first opening is used up and closed with Examine. The second Click, with the shorter
		// 0.35 argument, is the opening under test.
		Stage.Click(At, 1f);
		Program.Command("send Examine OnPress true");
		Program.Frames(3f);
		Stage.Click(At, 0.35f);
		Program.Command("send Use OnHover true");
		Program.Frames(1f);
		Program.Command("send Use OnHover false");
		// Both the sprite and the BG1 background must end at scale one once the hover is over.
		Assert.Equal(Vector3.one, Use.Sprite.transform.localScale);
		Assert.Equal(Vector3.one, Use.BG1.transform.localScale);
	}
}
