namespace Brivabex.Physics
{
    /// <summary>
    /// A node of an intrusive doubly linked list: the item itself holds its links.
    /// </summary>
    public class DoublyLinkedNode<T> where T : DoublyLinkedNode<T>
    {
        public T Next;
        public T Prev;
    }
}
