/*
 * Conversation step that switches on a named scene object. The object is looked up by name when
 * the node is built, and again in Preload if that first lookup found nothing. Begin announces the
 * name through Messenger, then enables the object. The step finishes instantly and continues to
 * NextNode.
 */
using UnityEngine;

public class EnableObjectNode : ConversationNode
{
    public string ObjectName;
    public bool Recursive;
    protected GameObject Obj;

	public EnableObjectNode(float D,string ON, bool Recursive) : base()
	{
        Delay = D;
        ObjectName = ON;
        this.Recursive = Recursive;
        // This lookup can find nothing, because GameObject.Find skips inactive objects and objects
        // not yet in the scene. In that case Preload tries again.
        Obj = GameObject.Find(ObjectName);
	}

    public EnableObjectNode(float D, string ON, bool Recursive,ConversationNode N): base()
	{
        Delay = D;
        ObjectName = ON;
        this.Recursive = Recursive;
        NextNode = N;
        Obj = GameObject.Find(ObjectName);
	}

    public override void SetNextNode(ConversationNode N)
	{
        NextNode = N;
	}

    public override void Unload()
    {
        bPreloaded = false;
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes,bool bFF)
    {
        if (Obj == null)
            Obj = GameObject.Find(ObjectName);
        if (Obj == null)
            Debug.LogWarning("Could not find GameObject:" + ObjectName);
        PreloadingCompletes(bFF);
    }

    public override void Begin()
    {
        // The broadcast is sent before the object is touched, so listeners hear the name on every
        // path.
        Messenger<string>.Broadcast(MessengerMessageType.GameObjectEnabled, ObjectName);
        // If the object has a renderer, only that renderer is enabled, and Recursive is ignored.
        // Without a renderer, Recursive chooses SetActiveRecursively over SetActive.
        if (Obj.renderer == null)
        {
            if (Recursive)
            {
                Obj.SetActiveRecursively(true);
            }
            else
            {
                Obj.SetActive(true);
            }
        }
        else
        {
            Obj.renderer.enabled = true;
        }
    }
    public override bool CanFinishInstantly()
    {
        return true;
    }

    public override bool IsFinishedPreloading()
    {
        return true;
    }

    public override void Finish()
    {

    }

    /// <summary>
    /// Returns false because no work remains once Begin has run.
    /// </summary>
    public override bool Update()
    {
        return false;
    }
    public override ConversationNode GetNextNode()
    {
        return NextNode;
    }
}
