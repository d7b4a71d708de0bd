/// <summary>
/// Conversation step that broadcasts one named message carrying a bool, float, int or string
/// payload. The constructor overload chosen sets which payload type is used. Preload parses the
/// message name into a MessengerMessageType. Begin sends the payload through the Messenger of the
/// matching type. The node then ends on its first Update and can finish instantly.
/// </summary>
public class BroadcastMessageNode : ConversationNode
{
    public string MessageName;
    /// <summary>
    /// Each constructor sets this from its payload's type, and Begin switches on it to pick the one
    /// payload field to send.
    /// </summary>
    private PublicConstants.MessageType MessageType;
    public string MessageString;
    public float MessageFloat;
    public int MessageInt;
    public bool MessageBool;

    /// <summary>
    /// Filled by Preload and used as the broadcast key in Begin. It keeps its default until the
    /// node has been preloaded.
    /// </summary>
    protected MessengerMessageType Message;

    public BroadcastMessageNode(float D, string MN, string MS)
    {
        Delay = D;
        MessageName = MN;
        MessageString = MS;
        MessageType = PublicConstants.MessageType.String;
    }

    public BroadcastMessageNode(float D, string MN, string MS, ConversationNode N)
    {
        Delay = D;
        MessageName = MN;
        MessageString = MS;
        MessageType = PublicConstants.MessageType.String;
        NextNode = N;
    }

    /// <summary>
    /// C# chooses the overload by the argument's compile-time type. A literal 2 binds the int
    /// constructor and 2f binds this float one, so the same number reaches different Messenger
    /// types.
    /// </summary>
    public BroadcastMessageNode(float D, string MN, float MF)
    {
        Delay = D;
        MessageName = MN;
        MessageFloat = MF;
        MessageType = PublicConstants.MessageType.Float;
    }

    public BroadcastMessageNode(float D, string MN, float MF, ConversationNode N)
    {
        Delay = D;
        MessageName = MN;
        MessageFloat = MF;
        MessageType = PublicConstants.MessageType.Float;
        NextNode = N;
    }

    public BroadcastMessageNode(float D, string MN, int MI)
    {
        Delay = D;
        MessageName = MN;
        MessageInt = MI;
        MessageType = PublicConstants.MessageType.Int;
    }

    public BroadcastMessageNode(float D, string MN, int MI, ConversationNode N)
    {
        Delay = D;
        MessageName = MN;
        MessageInt = MI;
        MessageType = PublicConstants.MessageType.Int;
        NextNode = N;
    }

    public BroadcastMessageNode(float D, string MN, bool MB)
    {
        Delay = D;
        MessageName = MN;
        MessageBool = MB;
        MessageType = PublicConstants.MessageType.Bool;
    }

    public BroadcastMessageNode(float D, string MN, bool MB, ConversationNode N)
    {
        Delay = D;
        MessageName = MN;
        MessageBool = MB;
        MessageType = PublicConstants.MessageType.Bool;
        NextNode = N;
    }

    public override void SetNextNode(ConversationNode N)
    {
        NextNode = N;
    }

    public override void Unload()
    {
        bPreloaded = false;
    }

    protected override void Preload(PublicConstants.FixedFlagsCallback PreloadingCompletes, bool bFF)
    {
        // Enum.Parse is reached through the enum type. The name must match a member exactly,
        // including case, and an unknown name throws ArgumentException during preload.
        Message = (MessengerMessageType)MessengerMessageType.Parse(typeof(MessengerMessageType), MessageName);
        PreloadingCompletes(bFF);
    }

    public override void Begin()
    {
        // All four payload types the constructors can set have a case. The payload fields that are
        // not chosen keep their defaults and are not sent.
        switch (MessageType)
        {
            case PublicConstants.MessageType.Bool:
                {
                    Messenger<bool>.Broadcast(Message, MessageBool);
                    break;
                }
            case PublicConstants.MessageType.Float:
                {
                    Messenger<float>.Broadcast(Message, MessageFloat);
                    break;
                }
            case PublicConstants.MessageType.Int:
                {
                    Messenger<int>.Broadcast(Message, MessageInt);
                    break;
                }
            case PublicConstants.MessageType.String:
                {
                    Messenger<string>.Broadcast(Message, MessageString);
                    break;
                }
        }
    }

    /// <summary>
    /// Broadcasting is finished within Begin, so the manager may move on in the same frame.
    /// </summary>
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

    public override bool Update()
    {
        return false;
    }

    public override ConversationNode GetNextNode()
    {
        return NextNode;
    }
}
