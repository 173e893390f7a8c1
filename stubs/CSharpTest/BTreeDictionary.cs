// Stand-in for CSharpTest.Net.Collections.BTreeDictionary, which no package registry serves.
// It keeps the pairs in a SortedDictionary ordered by the given comparer; the B+tree order is
// accepted and ignored. Written as C# 7.3 because it is compiled into Brivabex.Protocol.
using System;
using System.Collections;
using System.Collections.Generic;

namespace CSharpTest.Net.Collections
{
    public class BTreeDictionary<TKey, TValue> : IDictionaryEx<TKey, TValue>
    {
        private readonly SortedDictionary<TKey, TValue> m_items;
        private readonly IComparer<TKey> m_comparer;

        public BTreeDictionary() : this(Comparer<TKey>.Default) { }

        public BTreeDictionary(IComparer<TKey> comparer) : this(16, comparer) { }

        public BTreeDictionary(int order, IComparer<TKey> comparer)
        {
            if (order < 4) throw new ArgumentOutOfRangeException("order");
            m_comparer = comparer ?? Comparer<TKey>.Default;
            m_items = new SortedDictionary<TKey, TValue>(m_comparer);
        }

        public IComparer<TKey> Comparer { get { return m_comparer; } }

        /// <summary>
        /// The pairs whose keys lie between start and end, both included, in key order.
        /// </summary>
        public IEnumerable<KeyValuePair<TKey, TValue>> EnumerateRange(TKey start, TKey end)
        {
            // Unlike a B+tree, which seeks to start, this stub walks from the smallest key and
            // skips everything below start. The cost therefore grows with the keys before the
            // range, though the pairs returned are the same.
            foreach (var pair in m_items)
            {
                if (m_comparer.Compare(pair.Key, start) < 0) continue;
                if (m_comparer.Compare(pair.Key, end) > 0) yield break;
                yield return pair;
            }
        }

        public TValue this[TKey key]
        {
            get { return m_items[key]; }
            set { m_items[key] = value; }
        }

        public ICollection<TKey> Keys { get { return m_items.Keys; } }

        public ICollection<TValue> Values { get { return m_items.Values; } }

        public int Count { get { return m_items.Count; } }

        public bool IsReadOnly { get { return false; } }

        public void Add(TKey key, TValue value) { m_items.Add(key, value); }

        public void Add(KeyValuePair<TKey, TValue> item) { m_items.Add(item.Key, item.Value); }

        public bool ContainsKey(TKey key) { return m_items.ContainsKey(key); }

        public bool Remove(TKey key) { return m_items.Remove(key); }

        public bool TryGetValue(TKey key, out TValue value) { return m_items.TryGetValue(key, out value); }

        public void Clear() { m_items.Clear(); }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)m_items).Contains(item);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { m_items.CopyTo(array, arrayIndex); }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)m_items).Remove(item);
        }

        public TValue GetOrAdd(TKey key, TValue value)
        {
            TValue existing;
            if (m_items.TryGetValue(key, out existing)) return existing;
            m_items.Add(key, value);
            return value;
        }

        public bool TryAdd(TKey key, TValue value)
        {
            if (m_items.ContainsKey(key)) return false;
            m_items.Add(key, value);
            return true;
        }

        public bool TryUpdate(TKey key, TValue value)
        {
            if (!m_items.ContainsKey(key)) return false;
            m_items[key] = value;
            return true;
        }

        public bool TryUpdate(TKey key, TValue value, TValue comparisonValue)
        {
            TValue existing;
            if (!m_items.TryGetValue(key, out existing) || !EqualityComparer<TValue>.Default.Equals(existing, comparisonValue)) return false;
            m_items[key] = value;
            return true;
        }

        public bool TryRemove(TKey key, out TValue value)
        {
            return m_items.TryGetValue(key, out value) && m_items.Remove(key);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return m_items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void Dispose() { }
    }
}
