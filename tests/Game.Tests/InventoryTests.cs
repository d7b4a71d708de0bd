/*
 * Exercises the inventory belt, the inventory screen and the conversation nodes that add, take,
 * receive, put and remove items. Stage builds the scene and Program commands click, drag and step
 * frames. Data is the current save and Held lists its inventory in order. Play runs a chain of
 * nodes through the action queue, and Act attaches a scripted action to an item of the inventory
 * screen in the UI prefab from inside the setup callback. The results are compared with the save's
 * inventory, the belt holders, the screen slots and Reader.Lines.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Item = PublicConstants.ItemType;

// The inventory: the belt at the bottom of the screen, items taken and given by conversations, the inventory screen.
public class InventoryTests
{
	/// <summary>
	/// Fetched again on every use, so it always follows whichever save is current after a new game.
	/// </summary>
	static SaveGameData Data { get { return SaveGameManager.GetInstance().GetCurrentData(); } }

	static Item[] Held()
	{
		// Maps each inventory entry to its item type, keeping the list's order, so whole
		// inventories can be compared at once.
		return Data.GetInventoryList().ConvertAll(I => I.Item).ToArray();
	}

	// Plays conversation nodes as a hotspot action plays its conversation: through the action queue.
	internal static void Play(ConversationNode First)
	{
		// The nodes go into a new Conversation, wrapped in a single ConversationActionEvent in a
		// new queue that is handed to Begin.
		Conversation C = new Conversation();
		C.SetFirstNode(First);
		ActionQueue Q = new ActionQueue();
		Q.AddEvent(new ConversationActionEvent(C));
		ActionQueueManager.GetInstance().Begin(Q);
	}

	[Fact]
	public void BeltShowsTheItemsInOrderScrollsAndItsCentreItemIsExaminedOrUsed()
	{
		Vector3 At = new Vector3(2, 0, 2);
		Stage.NewGame(() =>
		{
			// The camera examines itself from the belt; the projector takes the camera.
			ItemHotspot Camera = System.Array.Find(((GlobalHotspotManager)Object.FindObjectOfType(typeof(GlobalHotspotManager))).Hotspots, H => H.ThisItem == Item.E1_Camera);
			// If the GlobalHotspotManager lists no hotspot for E1_Camera, Array.Find returns null
			// and this line throws.
			SimpleConversation Examine = Camera.gameObject.AddComponent<SimpleConversation>();
			Examine.Action = HotspotAction.ActionType.Examine;
			Examine.ConversationText = Stage.Graph("ExamineCamera.txt");
			// The projector's item action is tied to E1_Camera, so once the camera is selected,
			// clicking the projector offers the camera in the wheel.
			Stage.Hotspot("Projector", At, (typeof(SimpleConversation_ItemHotspot), HotspotAction.ActionType.Item, "HookOnBolt.txt"))
				.GetComponent<SimpleConversation_ItemHotspot>().Item = Item.E1_Camera;
		});
		// Added in this order, yet the belt check below shows two empty holders, then the camera
		// that was added last, then the map through the bolt.
		foreach (Item I in new[] { Item.E1_Map, Item.E1_Plunger, Item.E1_Apple, Item.E1_Bolt, Item.E1_Camera })
			Data.AddItemToInventory(I);
		InventoryPanel Belt = InventoryPanel.GetInstance();
		Program.Command("mouse 640 0");
		Program.Command("mouse 640 60"); // just above the edge, where the open belt stays open
		Program.Frames(1.5f);
		Assert.True(Belt.IsOpen());
		Assert.Equal(new[] { Item.None, Item.None, Item.E1_Camera, Item.E1_Map, Item.E1_Plunger, Item.E1_Apple, Item.E1_Bolt },
			System.Array.ConvertAll(Belt.ItemHolders, H => H.GetItem()));

		// Right moves the camera from holder 2 to holder 3, and left brings it back. Scrolling
		// leaves the save's inventory order unchanged.
		Program.Command("send RightArrow OnClick");
		Program.Frames(1f);
		Assert.Equal(Item.E1_Camera, Belt.ItemHolders[3].GetItem());
		Program.Command("send LeftArrow OnClick");
		Program.Frames(1f);
		Assert.Equal(new[] { Item.E1_Map, Item.E1_Plunger, Item.E1_Apple, Item.E1_Bolt, Item.E1_Camera }, Held());
		// Clicking holder 2 makes the camera the selected inventory item.
		Program.Command("send ItemHolders2 OnClick");
		Program.Frames(1f);
		Assert.Equal(Item.E1_Camera, Data.GetSelectedInventoryItemType());

		// A click on holder 3 then closes the belt and plays the camera's examine graph.
		Program.Command("send ItemHolders3 OnClick");
		Program.Frames(3f);
		Assert.False(Belt.IsOpen());
		Assert.Equal(new[] { "Still has film in it." }, Reader.Lines);
		// With the camera selected, the wheel on the projector must show the camera's item button
		// as active.
		Stage.Click(At, 1f);
		Assert.True(System.Array.Find(RadialMenuPanel.GetInstance().Items, I => I.Item == Item.E1_Camera).gameObject.activeInHierarchy);
	}

	[Fact]
	public void NodesTakeGiveAndDropItemsOnTheBelt()
	{
		// The scene's plunger is this object's renderer. The nodes are given the name "Plunger",
		// and the loop reports the item as taken while its renderer is disabled.
		GameObject Plunger = null;
		Stage.NewGame(() =>
		{
			Plunger = new GameObject("Plunger", typeof(Renderer));
			// Mel is wired into the scene and given a 1-second clip under its IdleAnimName.
			Character Mel = new GameObject("Mel").AddComponent<Character>();
			Mel.Char = PublicConstants.Character.Mel;
			Scenes.Wire(Mel.gameObject);
			Mel.animation.AddClip(new AnimationClip { name = Mel.IdleAnimName, length = 1f }, Mel.IdleAnimName);
		});
		// The nodes pass Kyle's character as PurplePatriot, together with the Kyle animation
		// paths.
		const PublicConstants.Character Kyle = PublicConstants.Character.PurplePatriot;
		// The belt's 3D plunger renderer must be enabled on at least one frame while the nodes
		// run.
		Renderer Shown = System.Array.Find(InventoryPanel.GetInstance().Items, I => I.ItemType == Item.E1_Plunger).Item3D.renderer;
		// The chain runs in order: add the apple, Kyle takes the plunger, remove the apple, Mel
		// gives Kyle the hook, Kyle puts the plunger.
		Play(new AddItemNode(0, "E1_Apple", new TakeItemNode(0, Kyle, "Anims/Kyle/PickUp", "Plunger", "E1_Plunger", 0.5f,
			new RemoveItemNode(0, "E1_Apple", new ReceiveItemNode(0, PublicConstants.Character.Mel, "Anims/Mel/Give", Kyle, "Anims/Kyle/Take", "E1_Hook", 0.5f,
			new PutItemNode(0, Kyle, "Anims/Kyle/Put", "Plunger", "E1_Plunger", 0.5f))))));
		List<string> Seen = new List<string>();
		bool Belt3D = false;
		// Runs 300 single frames. Each state string is the held items, plus " (taken)" while the
		// scene plunger is hidden.
		for (int i = 0; i < 300; i++)
		{
			Program.Command("frames 1");
			string Now = string.Join(" ", Held()) + (Plunger.renderer.enabled ? "" : " (taken)");
			// Seen[^1] is the last recorded state, so a state repeated on following frames is kept
			// only once.
			if (Seen.Count == 0 || Seen[^1] != Now) Seen.Add(Now);
			Belt3D |= Shown.enabled;
		}
		// Traced: empty, the apple added, the plunger taken and hidden, the apple removed, the
		// hook received, then the plunger put back, leaving the inventory and showing in the scene
		// again.
		Assert.Equal(new[] { "", "E1_Apple", "E1_Apple E1_Plunger (taken)", "E1_Plunger (taken)", "E1_Plunger E1_Hook (taken)", "E1_Hook" }, Seen);
		Assert.True(Belt3D);
	}

	// Gives an item of the inventory screen (in the UI prefab, as the prefab file would) an action playing a graph.
	static void Act(Item On, System.Type Script, HotspotAction.ActionType Type, string Graph, Item With = Item.None)
	{
		// Passing true to GetComponentsInChildren includes inactive children, so the inventory
		// screen panel inside the prefab is found even while it is hidden.
		GameObject UI = ((UIManager)Object.FindObjectOfType(typeof(UIManager))).UIPrefab;
		InventoryScreenItem I = System.Array.Find(UI.GetComponentsInChildren<InventoryScreenPanel>(true)[0].Items, S => S.Item == On);
		HotspotAction A = (HotspotAction)I.gameObject.AddComponent(Script);
		A.Action = Type;
		// ConversationText is set by reflection because the script type varies. A script without a
		// public field of that name makes GetField return null and this line throw.
		A.GetType().GetField("ConversationText").SetValue(A, Stage.Graph(Graph));
		// Only item actions take an item. With is the item to combine, and it defaults to None.
		if (A is ItemHotspotAction ItemAction) ItemAction.Item = With;
	}

	[Fact]
	public void ScreenShowsTheItemsOffersTheirVerbsAndCombinesThem()
	{
		Stage.NewGame(() =>
		{
			Act(Item.E1_Camera, typeof(SimpleConversation), HotspotAction.ActionType.Examine, "ExamineCamera.txt");
			Act(Item.E1_Camera, typeof(SimpleConversation), HotspotAction.ActionType.Use, "ExamineCamera.txt");
			// The bolt gets an item action for E1_Hook, which plays HookOnBolt.txt.
			Act(Item.E1_Bolt, typeof(ItemOnItemHotspotAction), HotspotAction.ActionType.Item, "HookOnBolt.txt", Item.E1_Hook);
		});
		foreach (Item I in new[] { Item.E1_Camera, Item.E1_Hook, Item.E1_Bolt })
			Data.AddItemToInventory(I);
		InventoryScreenPanel Screen = InventoryScreenPanel.GetInstance();
		Program.Command("key F5");
		Assert.True(Screen.IsOpen());
		// The first four slots hold the three items in the order added, then an empty slot, read
		// as None because its Item is null.
		Assert.Equal(new[] { Item.E1_Camera, Item.E1_Hook, Item.E1_Bolt, Item.None },
			System.Array.ConvertAll(Screen.Slots[..4], S => S.Item == null ? Item.None : S.Item.Item));

		Program.Command("send Slots0 OnClick");
		Program.Frames(0.5f);
		Assert.True(RadialMenuPanel.GetInstance().Panel.gameObject.activeInHierarchy);
		Program.Command("send Examine OnPress true");
		Program.Frames(3f);
		Assert.False(Screen.IsOpen());
		Assert.Equal(new[] { "Still has film in it." }, Reader.Lines);

		Program.Command("key F5");
		// Dragging slot 1 (the hook) onto slot 2 (the bolt) runs the bolt's action. That closes
		// the screen and leaves the camera and a hooked bolt.
		Program.Command("send Slots1 OnDrag");
		Program.Command("send Slots2 OnDrop Slots1");
		Program.Frames(2f);
		Assert.False(Screen.IsOpen());
		Assert.Equal(new[] { Item.E1_Camera, Item.E1_HookedBolt }, Held());
	}

	// Escape over the wheel on the screen opens the pause menu, which closes the screen; opened again, its items answer.
	[Fact]
	public void TheScreenClosedByThePauseMenuUnderTheWheelAnswersWhenOpenedAgain()
	{
		Stage.NewGame(() =>
		{
			Act(Item.E1_Camera, typeof(SimpleConversation), HotspotAction.ActionType.Examine, "ExamineCamera.txt");
			Act(Item.E1_Camera, typeof(SimpleConversation), HotspotAction.ActionType.Use, "ExamineCamera.txt");
		});
		Data.AddItemToInventory(Item.E1_Camera);
		Program.Command("key F5");
		Program.Command("send Slots0 OnClick");
		Program.Frames(1f);
		// The first Escape, with the wheel up, closes the screen. The second Escape comes before
		// F5 reopens it.
		Program.Command("key Escape");
		Assert.False(InventoryScreenPanel.GetInstance().IsOpen());
		Program.Command("key Escape");
		Program.Command("key F5");
		Assert.True(InventoryScreenPanel.GetInstance().IsOpen());
		Program.Command("send Slots0 OnClick");
		Program.Frames(1f);
		Program.Command("send Examine OnPress true");
		Program.Frames(3f);
		Assert.Equal(new[] { "Still has film in it." }, Reader.Lines);
	}
}
