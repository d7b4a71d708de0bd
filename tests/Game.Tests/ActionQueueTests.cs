/*
 * Checks that ActionQueueManager runs a queue's events one after another between its
 * ActionQueueBegins and ActionQueueEnds messages. StepEvent logs its Begin and Finish to a shared
 * list, and Run logs both queue messages to the same list, so each assert reads the whole order.
 * Begin only starts the queue as frames run, while BeginInstantly gets through a queue of
 * one-frame events at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ActionQueueTests
{
	class StepEvent : ActionQueueEvent
	{
		string Name;
		int Frames;
		List<string> Log;

		public StepEvent(string N, int F, List<string> L) { Name = N; Frames = F; Log = L; }
		public override void Begin() { Log.Add(Name + " begins"); }
		/// <summary>
		/// Returns true while frames remain, so a count of N finishes on the Nth call: 3 gives
		/// true, true, then false.
		/// </summary>
		public override bool Update() { return --Frames > 0; }
		public override void Finish() { Log.Add(Name + " ends"); }
	}

	/// <summary>
	/// The listeners come off in finally, so a failing assert leaves none behind on Messenger to
	/// log into a later test's list.
	/// </summary>
	static void Run(List<string> Log, System.Action Act)
	{
		Callback<bool> Begins = b => Log.Add("queue begins");
		Callback<bool> Ends = b => Log.Add("queue ends");
		Messenger<bool>.AddListener(MessengerMessageType.ActionQueueBegins, Begins);
		Messenger<bool>.AddListener(MessengerMessageType.ActionQueueEnds, Ends);
		try { Act(); }
		finally
		{
			Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueBegins, Begins);
			Messenger<bool>.RemoveListener(MessengerMessageType.ActionQueueEnds, Ends);
		}
	}

	[Fact]
	public void EventsRunInOrderBetweenBeginsAndEnds()
	{
		EngineLoop.Reset();
		List<string> Log = new List<string>();
		Run(Log, () =>
		{
			ActionQueue Q = new ActionQueue();
			Q.AddEvent(new StepEvent("walk", 3, Log));
			Q.AddEvent(new StepEvent("talk", 1, Log));
			ActionQueueManager.GetInstance().Begin(Q);
			// Begin itself runs nothing; the queue only starts once frames run.
			Assert.Empty(Log);

			EngineLoop.RunFrame(0.1f);
			EngineLoop.RunFrame(0.1f);
			Assert.Equal(new[] { "queue begins", "walk begins" }, Log);

			// The third frame spends walk's count, so walk ends; talk's count of 1 is spent on its
			// first Update, so it begins and ends in that same frame, and the queue ends after it.
			EngineLoop.RunFrame(0.1f);
			Assert.Equal(new[] { "queue begins", "walk begins", "walk ends", "talk begins", "talk ends", "queue ends" }, Log);
		});
	}

	[Fact]
	public void BeginInstantlyRunsInTheSameFrame()
	{
		EngineLoop.Reset();
		List<string> Log = new List<string>();
		Run(Log, () =>
		{
			ActionQueue Q = new ActionQueue();
			Q.AddEvent(new StepEvent("talk", 1, Log));
			// No RunFrame call: the whole queue, both messages included, has run before
			// BeginInstantly returns.
			ActionQueueManager.GetInstance().BeginInstantly(Q);
			Assert.Equal(new[] { "queue begins", "talk begins", "talk ends", "queue ends" }, Log);
		});
	}
}
