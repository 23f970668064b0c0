// Common.PriorityQueue<T>: binary min-heap for SpatialAStar's open set (missing project type).
// Each item's Index is kept equal to its slot, so Update can re-sift it in place.
using System.Collections.Generic;

namespace Common
{
    public class PriorityQueue<T> where T : IIndexedObject
    {
        private readonly List<T> _heap = new List<T>();
        private readonly IComparer<T> _comparer;

        public PriorityQueue(IComparer<T> comparer)
        {
            _comparer = comparer;
        }

        public void Push(T item)
        {
            item.Index = _heap.Count;
            _heap.Add(item);
            SiftUp(item.Index);
        }

        /// <summary>
        /// Removes and returns the smallest item; throws when the queue is empty.
        /// </summary>
        public T Pop()
        {
            T top = _heap[0];
            int last = _heap.Count - 1;
            Swap(0, last);
            _heap.RemoveAt(last);
            if (_heap.Count > 0)
            {
                SiftDown(0);
            }
            return top;
        }

        /// <summary>
        /// Restores the order after the priority of an item already in the queue changed.
        /// </summary>
        public void Update(T item)
        {
            SiftDown(SiftUp(item.Index));
        }

        public void Clear()
        {
            _heap.Clear();
        }

        private int SiftUp(int i)
        {
            while (i > 0)
            {
                int parent = (i - 1) / 2;
                if (_comparer.Compare(_heap[i], _heap[parent]) >= 0)
                {
                    break;
                }
                Swap(i, parent);
                i = parent;
            }
            return i;
        }

        private void SiftDown(int i)
        {
            while (true)
            {
                int smallest = i;
                int left = 2 * i + 1;
                int right = left + 1;
                if (left < _heap.Count && _comparer.Compare(_heap[left], _heap[smallest]) < 0)
                {
                    smallest = left;
                }
                if (right < _heap.Count && _comparer.Compare(_heap[right], _heap[smallest]) < 0)
                {
                    smallest = right;
                }
                if (smallest == i)
                {
                    return;
                }
                Swap(i, smallest);
                i = smallest;
            }
        }

        private void Swap(int a, int b)
        {
            T atA = _heap[b];
            T atB = _heap[a];
            atA.Index = a;
            atB.Index = b;
            _heap[a] = atA;
            _heap[b] = atB;
        }
    }
}
