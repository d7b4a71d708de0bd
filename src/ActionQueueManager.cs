using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs action queues one at a time, each event to its end before the next begins, and
/// broadcasts ActionQueueBegins and ActionQueueEnds around each queue. Queues begun while one
/// runs wait their turn.
/// </summary>
public class ActionQueueManager : MonoBehaviour
{
	private static ActionQueueManager Instance;

	protected List<ActionQueue> Queues = new List<ActionQueue>();
	protected ActionQueueEvent CurrentEvent;
	protected bool bQueueRunning;

	protected bool bMapPending;
	protected bool bForceMap;

	public static ActionQueueManager GetInstance()
	{
		if (Instance == null)
		{
			Instance = GameObject.FindObjectOfType(typeof(ActionQueueManager)) as ActionQueueManager;
			if (Instance == null)
			{
				Instance = new GameObject("ActionQueueManager").AddComponent<ActionQueueManager>();
			}
		}
		return Instance;
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The queue starts on the next Update, or after the queues already waiting.
	/// </summary>
	public void Begin(ActionQueue Q)
	{
		Queues.Add(Q);
	}

	/// <summary>
	/// The queue starts at once in this frame when no other queue is running.
	/// </summary>
	public void BeginInstantly(ActionQueue Q)
	{
		Queues.Add(Q);
		if (Queues.Count == 1)
		{
			RunQueues();
		}
	}

	/// <summary>
	/// Opens the map once the running queue has ended, or at once when none runs.
	/// </summary>
	public void TriggerMap(bool bForce)
	{
		bForceMap = bForce;
		if (bQueueRunning)
		{
			bMapPending = true;
		}
		else
		{
			MapUIPanel.GetInstance().Open(bForce);
		}
	}

	private void Update()
	{
		RunQueues();
	}

	/// <summary>
	/// Updates the current event; each event that ends is finished and the next begins in the same
	/// frame, until one is still running or no queue is left.
	/// </summary>
	protected void RunQueues()
	{
		while (Queues.Count > 0)
		{
			if (CurrentEvent == null)
			{
				if (!bQueueRunning)
				{
					bQueueRunning = true;
					Messenger<bool>.Broadcast(MessengerMessageType.ActionQueueBegins, true);
				}
				// Current only once begun: an event whose Begin throws is dropped.
				ActionQueueEvent E = Queues[0].TakeNextEvent();
				if (E == null)
				{
					EndQueue();
					continue;
				}
				E.Begin();
				CurrentEvent = E;
			}

			if (CurrentEvent.Update())
			{
				return;
			}
			ActionQueueEvent Done = CurrentEvent;
			CurrentEvent = null;
			Done.Finish();
		}
	}

	protected void EndQueue()
	{
		Queues.RemoveAt(0);
		bQueueRunning = false;
		Messenger<bool>.Broadcast(MessengerMessageType.ActionQueueEnds, true);
		if (bMapPending)
		{
			bMapPending = false;
			MapUIPanel.GetInstance().Open(bForceMap);
		}
	}
}
