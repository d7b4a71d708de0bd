/*
 * Checks that a conversation queued as an action waits for its first node to finish preloading
 * before beginning it, then lets the queue end. SlowNode keeps the preload callback until the test
 * calls EndPreloading, and the test runs each frame itself through EngineLoop after building only
 * the managers and panel it needs.
 */
using UnityEngine;
using Xunit;

public class ConversationActionEventTests
{
	// A one-node conversation whose preloading ends when the test says so.
	class SlowNode : ConversationNode
	{
		/// <summary>
		/// Stored by Preload and called by EndPreloading, so EndPreloading is only valid once
		/// Preload has run.
		/// </summary>
		PublicConstants.FixedFlagsCallback Done;
		public bool bBegun;

		/// <summary>
		/// Returning false makes the event wait for the callback instead of treating the node as
		/// ready.
		/// </summary>
		public override bool PreloadsInstantly() { return false; }
		protected override void Preload(PublicConstants.FixedFlagsCallback C, bool bFF) { Done = C; }
		public void EndPreloading() { SetPreloaded(); Done(false); }
		public override bool CanFinishInstantly() { return true; }
		public override bool IsFinishedPreloading() { return bPreloaded; }
		public override void Begin() { bBegun = true; }
		public override bool Update() { return false; }
		public override void Finish() { }
		public override void Unload() { bPreloaded = false; }
		public override ConversationNode GetNextNode() { return null; }
		public override void SetNextNode(ConversationNode N) { }
	}

	[Fact]
	public void PreloadsThenOpensAndRunsToTheEnd()
	{
		EngineLoop.Reset();
		Application.SetDataFolder(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Game.Tests"));
		new GameObject("ProfileManager", typeof(ProfileManager));
		new GameObject("ConversationManager", typeof(ConversationManager));
		new GameObject("UIManager", typeof(UIManager));
		GameObject PanelObject = new GameObject("ConversationPanel");
		// The panel is inactive while its component is added and Scenes.Wire runs, so
		// ConversationPanel wakes on SetActive(true) with its wiring already in place.
		PanelObject.SetActive(false);
		PanelObject.AddComponent<ConversationPanel>();
		Scenes.Wire(PanelObject);
		PanelObject.SetActive(true);

		SlowNode Node = new SlowNode();
		Conversation Convo = new Conversation();
		Convo.SetFirstNode(Node);
		bool bEnded = false;
		// Kept in a variable so the same delegate can be removed in the finally block.
		Callback<bool> Ends = b => bEnded = true;
		Messenger<bool>.AddListener(MessengerMessageType.ActionQueueEnds, Ends);
		try
		{
			ActionQueue Q = new ActionQueue();
			Q.AddEvent(new ConversationActionEvent(Convo));
			ActionQueueManager.GetInstance().Begin(Q);
			// Two frames without EndPreloading: the node must not have begun yet.
			EngineLoop.RunFrame(0.1f);
			EngineLoop.RunFrame(0.1f);
			Assert.False(Node.bBegun);

			Node.EndPreloading();
			EngineLoop.RunFrame(0.1f);
			Assert.True(Node.bBegun);
			// Two more frames let the node finish and the queue send ActionQueueEnds.
			EngineLoop.RunFrame(0.1f);
			EngineLoop.RunFrame(0.1f);
			Assert.True(bEnded);
		}
		finally
		{
			Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueEnds, Ends);
		}
	}
}
