/// <summary>
/// Base for conversation nodes that answer a yes-or-no test through IsValid.
/// </summary>
public abstract class BaseConditionNode : ConversationNode
{
    public abstract bool IsValid();
}
