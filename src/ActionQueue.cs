using System.Collections.Generic;

/// <summary>
/// Events that ActionQueueManager runs one after another, in the order they were added.
/// </summary>
public class ActionQueue
{
	protected List<ActionQueueEvent> Events = new List<ActionQueueEvent>();

	public void AddEvent(ActionQueueEvent E)
	{
		Events.Add(E);
	}

	/// <summary>
	/// Takes the next event off the front, or returns null when none is left.
	/// </summary>
	public ActionQueueEvent TakeNextEvent()
	{
		if (Events.Count == 0)
		{
			return null;
		}
		ActionQueueEvent E = Events[0];
		Events.RemoveAt(0);
		return E;
	}
}
