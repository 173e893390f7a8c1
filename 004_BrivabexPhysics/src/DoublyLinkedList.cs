namespace Brivabex.Physics
{
    /// <summary>
    /// An intrusive doubly linked list. Add appends at the end; an item belongs to one list at a
    /// time.
    /// </summary>
    public class DoublyLinkedList<T> where T : DoublyLinkedNode<T>
    {
        private T m_head;
        private T m_tail;

        public T Head
        {
            get { return m_head; }
        }
        public virtual void Add(T item)
        {
            item.Prev = m_tail;
            item.Next = null;
            if (m_tail != null) m_tail.Next = item;
            else m_head = item;
            m_tail = item;
        }
        public virtual void Remove(T item)
        {
            if (item.Prev != null) item.Prev.Next = item.Next;
            else if (m_head == item) m_head = item.Next;
            else return;
            if (item.Next != null) item.Next.Prev = item.Prev;
            else m_tail = item.Prev;
            item.Next = item.Prev = null;
        }
    }
}
