/// <summary>
/// One step of an ActionQueue: Begin when its turn comes, Update each frame while it returns true,
/// then Finish.
/// </summary>
public abstract class ActionQueueEvent
{
	public abstract void Begin();

	public abstract bool Update();

	public abstract void Finish();
}
