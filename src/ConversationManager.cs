/*
 * Runs one conversation or dialogue cutscene event at a time through the conversation panel, as a
 * single instance in the scene. Open sets the first node and lets the panel open and call
 * BeginNode. From then on, Update ticks the current node every frame. When a node's Update returns
 * false, the manager either advances at once or asks the panel to close after the node's delay and
 * advances then. Advancing finishes the node, queues nodes no longer needed to unload half a
 * second later, and starts the next node once it is preloaded. If there is no next node, it ends
 * the conversation and runs any queued level load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConversationManager : MonoBehaviour
{
    /// <summary>
    /// Records which Open overload was used last.
    /// </summary>
    public enum ModeType { Conversation, CutsceneEvent };

    private static ConversationManager Instance;

    protected DialogueCutsceneEvent CurrentEvent;
    protected bool CurrentEventBegun;

    protected Conversation CurrentConversation;
    protected ConversationNode CurrentNode;
    protected bool CurrentNodeBegun;
    protected ConversationNode NextNode;

    /// <summary>
    /// Each pending unload batch is kept here so Preloaded can rescue a node before its batch runs.
    /// </summary>
    protected List<List<ConversationNode>> ActiveUnloadLists;

    /// <summary>
    /// The node finished before the current one. On the next advance, its children are weighed
    /// against the next node's protected list.
    /// </summary>
    protected ConversationNode LastNode;

    protected ConversationPanel Panel;

    protected bool bActive;

    protected string OnFinishLevelToLoad;
    protected bool bOnFinishLevelLoad;

    protected ModeType Mode;

    /// <summary>
    /// Finds the manager in the scene on first use and runs Awake by hand, so the unload list
    /// exists even if Unity has not yet called Awake. If the scene has no manager, it logs a
    /// warning and returns null.
    /// </summary>
    public static ConversationManager GetInstance()
    {
        if (Instance == null)
        {
            Instance = GameObject.FindObjectOfType(typeof(ConversationManager)) as ConversationManager;
            if(Instance != null)
            {
                Instance.Awake();
            }
            else
            {
                Debug.LogWarning("No ConversationManager in scene.");
            }
        }
        return Instance;
    }

    public void Open(Conversation C)
    {
        Messenger<bool>.Broadcast(MessengerMessageType.OpenConversation, true);
        if (Panel == null)
        {
            Panel = UIManager.GetInstance().GetConversationPanel();
        }
        CurrentConversation = C;
        CurrentNode = C.GetFirstNode();
        // Nodes that do not preload instantly have their children preloaded now, using the
        // conversation's fixed-flags setting.
        if (!CurrentNode.PreloadsInstantly())
        {
            CurrentNode.PreloadChildren(null, CurrentConversation.bFlagsFixed);
        }
        LastNode = null;
        CurrentNodeBegun = false;
        CurrentNode.SetConversationPanel(Panel);
        // The node is not begun here. The panel calls BeginNode once it has opened.
        Panel.OpenByNodeType(CurrentNode, BeginNode);
        bActive = true;
        Mode = ModeType.Conversation;
    }

    public void Open(DialogueCutsceneEvent DCE)
    {
        if (Panel == null)
        {
            Panel = UIManager.GetInstance().GetConversationPanel();
        }
        CurrentEvent = DCE;
        CurrentEvent.SetConversationPanel(Panel);
        // The panel calls BeginEvent, which only records that the event has begun.
        Panel.OpenByEvent(CurrentEvent, BeginEvent);
        bActive = true;
        Mode = ModeType.CutsceneEvent;
    }

    public void PreloadAudio(PublicConstants.SimpleCallback CB)
    {
        StartCoroutine(PreloadAudio(CB, true));
    }

    /// <summary>
    /// The coroutine calls the callback at once and ends. The bool parameter only sets it apart
    /// from the public method of the same name.
    /// </summary>
    private IEnumerator PreloadAudio(PublicConstants.SimpleCallback CB, bool b)
    {
        CB();
        yield break;
    }

    public void PreloadLipsync(PublicConstants.SimpleCallback CB)
    {
        StartCoroutine(PreloadLipsync(CB, true));
    }

    private IEnumerator PreloadLipsync(PublicConstants.SimpleCallback CB, bool b)
    {
        CB();
        yield break;
    }

    private void BeginEvent()
    {
        CurrentEventBegun = true;
    }

    private void BeginNode()
    {
        // The flag is set before Begin, so Update ticks the node from then on.
        CurrentNodeBegun = true;
        CurrentNode.Begin();
    }

    private void Awake()
    {
        Instance = this;
        ActiveUnloadLists = new List<List<ConversationNode>>();
    }

    private void Update()
    {
        if (bActive)
        {
            // The loop lets several nodes that finish instantly run in one frame. It repeats only
            // when the next node has already been begun by the time MoveToNextNode returns.
            // Otherwise that node is picked up on a later frame.
            bool bCanLoop = true;
            while (bCanLoop)
            {
                bCanLoop = false;
                if (CurrentNodeBegun && !CurrentNode.Update())
                {
                    if (!CurrentNode.CanFinishInstantly())
                    {
                        // bFinishPending stops later frames from asking for a second close while
                        // the panel waits out the node's delay.
                        if (!bFinishPending)
                        {
                            bFinishPending = true;
                            Panel.CloseAutomatically(MoveToNextNode_Later, CurrentNode.GetDelay());
                        }
                    }
                    else
                    {
                        MoveToNextNode();
                        if (bActive)
                        {
                            bCanLoop = true;
                        }
                    }
                }
            }
        }
    }

    private bool bFinishPending;
    /// <summary>
    /// Reads the next node before Finish. On the first advance it queues the finished node itself
    /// for unloading. After that, it queues the previous node and its unload children, except those
    /// the next node protects, and only when a next node exists.
    /// </summary>
    private void MoveToNextNode()
    {
        bFinishPending = false;
        NextNode = CurrentNode.GetNextNode();
        CurrentNode.Finish();
        if (LastNode == null)
        {
            StartCoroutine(UnloadNode(CurrentNode));
        }
        else
        {
            if (NextNode != null)
            {
				List<ConversationNode> NotTheseNodes = new List<ConversationNode>();

                NextNode.GetProtectedNodeList(NotTheseNodes);
                StartCoroutine(UnloadNodeChildren(LastNode, NotTheseNodes));
            }
        }
        LastNode = CurrentNode;

        if (NextNode != null)
        {
            StartNextNode();
        }
        else
        {
            Messenger<bool>.Broadcast(MessengerMessageType.EndConversation, true);

            // The queued level load runs only here, when the conversation ends, and is cleared so
            // it fires only once.
            if (bOnFinishLevelLoad)
            {
                LoadingScreen.GetInstance().LoadLevel(OnFinishLevelToLoad);
                bOnFinishLevelLoad = false;
                OnFinishLevelToLoad = string.Empty;
            }

            CurrentNode = null;
            CurrentNodeBegun = false;
            bActive = false;
        }
    }

    /// <summary>
    /// Queues a level to load when the current conversation ends. A second call before then
    /// replaces the first.
    /// </summary>
    public void LoadLevel(string LevelName)
    {
        OnFinishLevelToLoad = LevelName;
        bOnFinishLevelLoad = true;
    }

    private void UnloadTheUnloadList(List<ConversationNode> UnloadList)
    {
        foreach (ConversationNode N in UnloadList)
        {
            // Nodes already unloaded are skipped. The batch is then emptied and removed so
            // Preloaded stops searching it.
            if (N.IsPreloaded())
            {
                N.Unload();
            }
        }
        UnloadList.Clear();
        ActiveUnloadLists.Remove(UnloadList);
    }

    /// <summary>
    /// Called when a node preloads. It removes every copy of the node from all pending batches, so
    /// an older batch does not unload a node that is needed again.
    /// </summary>
    public void Preloaded(ConversationNode N)
    {
        foreach (List<ConversationNode> L in ActiveUnloadLists)
        {
            while (L.Contains(N))
            {
                L.Remove(N);
            }
        }
    }

    private IEnumerator UnloadNode(ConversationNode N)
    {
        List<ConversationNode> UnloadList = new List<ConversationNode>();
        ActiveUnloadLists.Add(UnloadList);

        UnloadList.Add(N);

        // The half-second wait gives preloads started meanwhile a chance to claim nodes through
        // Preloaded.
        yield return new WaitForSeconds(0.5f);

        UnloadTheUnloadList(UnloadList);

        // After the unload, the current node's children are preloaded again if the conversation is
        // still running, since the batch may have released some of them.
        if (bActive && (!CurrentNode.PreloadsInstantly()))
        {
            CurrentNode.PreloadChildren(null, CurrentConversation.bFlagsFixed);
        }
    }

    private IEnumerator UnloadNodeChildren(ConversationNode LastNode, List<ConversationNode> NotTheseNodes)
    {
        List<ConversationNode> UnloadList = new List<ConversationNode>();
        ActiveUnloadLists.Add(UnloadList);

        // The previous node is kept if the next node protects it. GetUnloadChildren then adds its
        // other children, given the protected list.
        if (!NotTheseNodes.Contains(LastNode))
        {
            UnloadList.Add(LastNode);
        }
        LastNode.GetUnloadChildren(NotTheseNodes, UnloadList);

        yield return new WaitForSeconds(0.5f);

        UnloadTheUnloadList(UnloadList);

        if (bActive && (!CurrentNode.PreloadsInstantly()))
        {
            CurrentNode.PreloadChildren(null, CurrentConversation.bFlagsFixed);
        }
    }

    /// <summary>
    /// Panel callback after the automatic close. It advances as MoveToNextNode does, then runs the
    /// same tick loop as Update, so nodes after it that finish instantly do not wait for the next
    /// frame.
    /// </summary>
    private void MoveToNextNode_Later()
    {
        bFinishPending = false;
        NextNode = CurrentNode.GetNextNode();
        CurrentNode.Finish();
        if (LastNode == null)
        {
            StartCoroutine(UnloadNode(CurrentNode));
        }
        else
        {
            if (NextNode != null)
            {
                List<ConversationNode> NotTheseNodes = new List<ConversationNode>();

                NextNode.GetProtectedNodeList(NotTheseNodes);
                StartCoroutine(UnloadNodeChildren(LastNode, NotTheseNodes));
            }
        }
        LastNode = CurrentNode;

        if (NextNode != null)
        {
            StartNextNode();
        }
        else
        {
            Messenger<bool>.Broadcast(MessengerMessageType.EndConversation, true);

            if (bOnFinishLevelLoad)
            {
                LoadingScreen.GetInstance().LoadLevel(OnFinishLevelToLoad);
                bOnFinishLevelLoad = false;
                OnFinishLevelToLoad = string.Empty;
            }

            CurrentNode = null;
            CurrentNodeBegun = false;
            bActive = false;
        }

        bool bCanLoop = false;
        if (bActive)
        {
            bCanLoop = true;
        }
        while (bCanLoop)
        {
            bCanLoop = false;
            if (CurrentNodeBegun && !CurrentNode.Update())
            {
                if (!CurrentNode.CanFinishInstantly())
                {
                    if (!bFinishPending)
                    {
                        bFinishPending = true;
                        Panel.CloseAutomatically(MoveToNextNode_Later, CurrentNode.GetDelay());
                    }
                }
                else
                {
                    MoveToNextNode();
                    if (bActive)
                    {
                        bCanLoop = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The new node is not begun here. StartNodeWhenPreloaded waits until it reports preloaded.
    /// </summary>
    protected void StartNextNode()
    {
        CurrentNode = NextNode;
        CurrentNodeBegun = false;
        CurrentNode.SetConversationPanel(Panel);
        NextNode = null;
        StartCoroutine(StartNodeWhenPreloaded());
    }

    /// <summary>
    /// Checks once per frame, since yield return 1 waits one frame. When the node is preloaded, the
    /// panel opens for it and later calls BeginNode.
    /// </summary>
    private IEnumerator StartNodeWhenPreloaded()
    {
        bool bStarted = false;
        while (!bStarted)
        {
            if (CurrentNode.IsPreloaded())
            {
                Panel.OpenByNodeType(CurrentNode, BeginNode);
                bStarted = true;
            }
            yield return 1;
        }
    }
}
