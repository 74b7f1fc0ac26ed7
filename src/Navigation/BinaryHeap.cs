/*
 * Keeps items in a List laid out as an implicit binary min-heap: index 0 holds the smallest item,
 * and the children of index i sit at 2i+1 and 2i+2. Add sifts a new item up, and Remove moves the
 * last item to the root and sifts it down; both take O(log n) steps.
 */
using System;
using System.Collections.Generic;

namespace Navigation
{
    /// <summary>
    /// Min-heap: Front gives the smallest item, Remove drops it.
    /// </summary>
    public class BinaryHeap<T> where T : IComparable<T>
    {
        private List<T> m_items = new List<T>();

        public int Capacity
        {
            // Never set below Count, which List would reject: setting 0 on a 5-item heap leaves
            // the capacity at 5.
            set { m_items.Capacity = Math.Max(value, m_items.Count); }
        }

        public void Clear()
        {
            m_items.Clear();
        }

        public bool Front(ref T item)
        {
            if (m_items.Count == 0)
                return false;
            item = m_items[0];
            return true;
        }

        public void Add(ref T item)
        {
            m_items.Add(item);
            int i = m_items.Count - 1;
            while (i > 0)
            {
                int parent = (i - 1) / 2;
                // Stops on equal keys, so equal items are not swapped. Adding at index 5 compares
                // first with index 2, then with index 0.
                if (m_items[i].CompareTo(m_items[parent]) >= 0)
                    break;
                Swap(i, parent);
                i = parent;
            }
        }

        public void Remove()
        {
            int last = m_items.Count - 1;
            if (last < 0)
                return;
            // With one item, last is 0: the item is copied onto itself and removed, and the loop
            // then ends at once on the empty list.
            m_items[0] = m_items[last];
            m_items.RemoveAt(last);
            int i = 0;
            while (true)
            {
                int l = i * 2 + 1, r = l + 1, min = i;
                if (l < m_items.Count && m_items[l].CompareTo(m_items[min]) < 0) min = l;
                if (r < m_items.Count && m_items[r].CompareTo(m_items[min]) < 0) min = r;
                if (min == i)
                    break;
                Swap(i, min);
                i = min;
            }
        }

        private void Swap(int a, int b)
        {
            T t = m_items[a];
            m_items[a] = m_items[b];
            m_items[b] = t;
        }
    }
}
