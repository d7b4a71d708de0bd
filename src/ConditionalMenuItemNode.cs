/// <summary>
/// GetFlagNode that also acts as a menu item with heading H. It reports itself valid on every call.
/// </summary>
public class ConditionalMenuItemNode : GetFlagNode, MenuItem
{
    public ConditionalMenuItemNode(float D, string FN, string H) : base(D, FN)
    {
        Delay = D;
        FlagName = FN;
        Heading = H;
    }

    public bool IsValid()
    {
        return true;
    }
}
