/// <summary>
/// Items comparable to T that also carry a readable, writable integer HeapIndex.
/// </summary>
public interface IHeapItem<T> : System.IComparable<T> {
    int HeapIndex { get; set; }
}
