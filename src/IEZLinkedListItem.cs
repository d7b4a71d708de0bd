/// <summary>
/// Contract for items that hold their own prev and next neighbours of type T.
/// </summary>
public interface IEZLinkedListItem<T>
{
    T prev { get; set; }
    T next { get; set; }
}
